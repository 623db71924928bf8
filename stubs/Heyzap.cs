// Stand-in for the Heyzap ad SDK, which can't run here. It is not the SDK: there is no network and
// no real ad. Each call logs itself through Debug.Log; a fetch makes that ad type available at
// once, and the display listeners hear the states a real ad would report.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        /// <summary>
        /// Starts a fresh session: display listeners, fetched ads and closedEarly of an earlier start
        /// are dropped.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
            Debug.Log("[Heyzap] Started with publisher ID " + publisherId + ", options " + options + ".");
            HZBannerAd.listener = null;
            HZInterstitialAd.Reset();
            HZIncentivizedAd.Reset();
        }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("[Heyzap] Mediation test suite shown.");
        }
    }

    public class HZBannerShowOptions
    {
        public enum AdMobSize
        {
            SMART_BANNER,
            BANNER,
            FULL_BANNER,
            LARGE_BANNER,
            MEDIUM_RECTANGLE,
            LEADERBOARD,
            WIDE_SKYSCRAPER,
        }

        public enum FacebookSize
        {
            BANNER_320_50,
            BANNER_HEIGHT_50,
            BANNER_HEIGHT_90,
            BANNER_RECTANGLE_250,
        }

        public string Position;
        public AdMobSize SelectedAdMobSize = AdMobSize.SMART_BANNER;
        public FacebookSize SelectedFacebookSize = FacebookSize.BANNER_HEIGHT_50;
    }

    public static class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        internal static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Debug.Log("[Heyzap] Banner shown at " + options.Position + ", AdMob size " + options.SelectedAdMobSize + ", Facebook size " + options.SelectedFacebookSize + ".");
            listener?.Invoke("loaded", "default");
        }

        public static void Hide()
        {
            Debug.Log("[Heyzap] Banner hidden.");
        }

        public static void Destroy()
        {
            Debug.Log("[Heyzap] Banner destroyed.");
        }
    }

    public class HZInterstitialAd : FullScreenAd<HZInterstitialAd>
    { }

    public class HZIncentivizedAd : FullScreenAd<HZIncentivizedAd>
    { }

    /// <summary>
    /// What the interstitial and incentivized ad types share; each keeps its own state: whether an
    /// ad is fetched, and who hears of it.
    /// </summary>
    public abstract class FullScreenAd<TAd>
    {
        public delegate void AdDisplayListener(string state, string tag);

        static readonly string kind = typeof(TAd).Name;
        static readonly bool rewarded = typeof(TAd) == typeof(HZIncentivizedAd);
        static AdDisplayListener listener;
        static bool available;

        /// <summary>
        /// Set to have the player close the next rewarded ads before their end.
        /// </summary>
        public static bool closedEarly;

        internal static void Reset()
        {
            listener = null;
            available = false;
            closedEarly = false;
        }

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            Debug.Log("[Heyzap] " + kind + " fetched.");
            available = true;
            Report("available");
        }

        public static bool IsAvailable()
        {
            return available;
        }

        public static void Show()
        {
            if (!available)
            {
                Debug.Log("[Heyzap] " + kind + " has no ad to show.");
                Report("failed");
                return;
            }

            Debug.Log("[Heyzap] " + kind + " shown.");
            available = false;
            Report("show");
            if (rewarded)
            {
                Report(closedEarly ? "incentivized_result_incomplete" : "incentivized_result_complete");
            }
            Report("hide");
        }

        static void Report(string state)
        {
            listener?.Invoke(state, "default");
        }
    }
}
