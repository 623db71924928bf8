/*
 * Component placeholder that requires EzAds and holds no fields or logic.
 */
using UnityEngine;

namespace Ez.Ads.Internal
{
    [RequireComponent(typeof(EzAds))]
    public class EzAmazonMobileAdsSupport : MonoBehaviour
    {
        public EzAmazonMobileAdsSupport()
        { }
    }
}
