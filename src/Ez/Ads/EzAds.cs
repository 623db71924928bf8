/*
 * Gives game code a single entry point for ads by forwarding every call to the EzHeyZapSupport
 * component on the same GameObject. Initialization, fetching, availability checks, banner
 * placement and showing all pass straight through, so this class keeps no ad state of its own
 * beyond a few inspector flags. Listener registration maps each callback enum value to one
 * UnityEvent on that component, and adding is refused while the matching callback flag is off.
 * Calls go through Instance rather than this, so they reach the one surviving copy. When
 * autoInitialization is set, Start runs Initialize once the component is live.
 */
using UnityEngine;
using UnityEngine.Events;
using Ez.Ads.Internal;

namespace Ez.Ads
{
    /// <summary>
    /// Unity refuses to add a second EzAds to the same GameObject, which keeps GetComponent lookups
    /// from the support classes unambiguous.
    /// </summary>
    [DisallowMultipleComponent]
    public class EzAds : Singleton<EzAds>
    {
        /// <summary>
        /// Only the choice is stored here; every call below goes to the Heyzap component whatever
        /// value is selected.
        /// </summary>
        public enum SupportedAdPlatforms
        {
            Disabled,
            UnityAds,
            HeyZap,
            AmazonMobileAds,
        }

        /// <summary>
        /// Each value selects exactly one UnityEvent on EzHeyZapSupport in the add and remove
        /// methods below.
        /// </summary>
        public enum BannerAdCallback
        {
            BannerAdLoaded,
            BannerAdError,
            BannerAdClick,
        }

        public enum InterstitialAdCallback
        {
            InterstitialShow,
            InterstitialHide,
            InterstitialFailed,
            InterstitialAvailable,
            InterstitialFetchFailed,
            InterstitialAudioStarting,
            InterstitialAudioFinished,
        }

        public enum IncentivizedAdCallback
        {
            IncentivizedShow,
            IncentivizedHide,
            IncentivizedFailed,
            IncentivizedAvailable,
            IncentivizedFetchFailed,
            IncentivizedAudioStarting,
            IncentivizedAudioFinished,
            IncentivizedResultComplete,
            IncentivizedResultIncomplete,
        }

        /// <summary>
        /// Turned into the "top" or "bottom" string in PrepareBannerAdOptions; any value other than
        /// Bottom becomes "top".
        /// </summary>
        public enum BannerAdPosition
        {
            Top,
            Bottom,
        }

        /// <summary>
        /// Unused leaves the AdMob size unset on the banner options, so the banner keeps whatever
        /// default the options object carries.
        /// </summary>
        public enum AdMobBannerSize
        {
            Unused,
            SmartBanner,
            Banner,
            FullBanner,
            LargeBanner,
            MediumRectangle,
            Leaderboard,
            WideSkyscraper,
        }

        /// <summary>
        /// As with AdMobBannerSize, Unused leaves the Facebook size unset when banner options are
        /// built.
        /// </summary>
        public enum FacebookBannerSize
        {
            Unused,
            Banner_350x50,
            BannerHeight_50,
            BannerHeight_90,
            BannerRectangle_250,
        }

        #region Behaviour parameters

        /// <summary>
        /// Gates DebugMessage; when false, every debug line from EzAds and EzHeyZapSupport is
        /// dropped.
        /// </summary>
        public bool debugThis;
        /// <summary>
        /// When true, Start calls Initialize; when false, game code must call Initialize itself
        /// before fetching or showing ads.
        /// </summary>
        public bool autoInitialization = true;

        #endregion

        #region Public API

        /// <summary>
        /// Kept for the inspector and callers; none of the methods here read it.
        /// </summary>
        public SupportedAdPlatforms selectedPlatform;

        #endregion

        /// <summary>
        /// Protected so the class cannot be built with new from outside its hierarchy.
        /// </summary>
        protected EzAds()
        { }

        /// <summary>
        /// EzHeyZapSupport routes all of its logging through this method.
        /// </summary>
        public void DebugMessage(string message)
        {
            if (debugThis)
            {
                Debug.Log("[EzAds] " + message);
            }
        }

        #region Internal classes reference

        /// <summary>
        /// Cache for the support component; filled in Awake and again lazily by the property below.
        /// </summary>
        EzHeyZapSupport _ezHeyZap = null;
        /// <summary>
        /// Returns the cached component at once when set; otherwise it looks it up and throws a
        /// UnityException if none is attached, so every forwarding method fails loudly instead of
        /// hitting a null reference.
        /// </summary>
        EzHeyZapSupport EzHeyZap
        {
            get
            {
                // Only a cache miss falls through to the lookup and the check below; a hit returns
                // straight away.
                if (_ezHeyZap == null)
                {
                    _ezHeyZap = GetComponent<EzHeyZapSupport>();
                }
                else
                {
                    return _ezHeyZap;
                }

                // Reached only after a lookup, so an empty result means EzHeyZapSupport is absent
                // from this GameObject.
                if (_ezHeyZap == null)
                {
                    throw new UnityException("[EzAds] Fatal exception. Please re-import the Ez Ads prefab by going to the top toolbar -> Ez -> Ads.");
                }

                return _ezHeyZap;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// A copy that is not the singleton instance destroys its own GameObject, keeping one EzAds
        /// alive.
        /// </summary>
        private void Awake()
        {
            if (Instance != this)
            {
                Destroy(gameObject);
            }

            // Fills the cache early so the first forwarded call skips the lookup.
            _ezHeyZap = GetComponent<EzHeyZapSupport>();
        }

        /// <summary>
        /// Start runs after Awake, so the cache is already set when Initialize forwards to
        /// EzHeyZapSupport.
        /// </summary>
        private void Start()
        {
            if (autoInitialization)
            {
                Initialize();
            }
        }

        #endregion

        #region Ad SDK callbacks

        /// <summary>
        /// Checks enableBannerAdCallbacks first: with it off, a warning is logged and the listener
        /// is not added. The flag matters because EzHeyZapSupport only installs its banner SDK
        /// listener when the flag and enableBannerAds were both on during Initialize.
        /// </summary>
        public void AddBannerAdCallbackListener(BannerAdCallback callbackType, UnityAction listener)
        {
            if (!Instance.EzHeyZap.enableBannerAdCallbacks)
            {
                Debug.LogWarning("[EzAds] You are trying to add a callback for HeyZap Banner Ads, but these callbacks are disabled. Enable callbacks in the inspector first!");
                return;
            }

            switch (callbackType)
            {
                case BannerAdCallback.BannerAdLoaded:
                    Instance.EzHeyZap.OnBannerAdLoaded.AddListener(listener);
                    break;
                case BannerAdCallback.BannerAdError:
                    Instance.EzHeyZap.OnBannerAdError.AddListener(listener);
                    break;
                case BannerAdCallback.BannerAdClick:
                    Instance.EzHeyZap.OnBannerAdClick.AddListener(listener);
                    break;
                // Values outside the enum are ignored silently.
                default:
                    break;
            }
        }

        /// <summary>
        /// Removal does not check the enable flag, so a listener can be removed even after
        /// callbacks were turned off.
        /// </summary>
        public void RemoveBannerAdCallbackListener(BannerAdCallback callbackType, UnityAction listener)
        {
            switch (callbackType)
            {
                case BannerAdCallback.BannerAdLoaded:
                    Instance.EzHeyZap.OnBannerAdLoaded.RemoveListener(listener);
                    break;
                case BannerAdCallback.BannerAdError:
                    Instance.EzHeyZap.OnBannerAdError.RemoveListener(listener);
                    break;
                case BannerAdCallback.BannerAdClick:
                    Instance.EzHeyZap.OnBannerAdClick.RemoveListener(listener);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same rule as banners: enableInterstitialAdCallbacks must be on or the call only warns
        /// and returns.
        /// </summary>
        public void AddInterstialAdCallbackListener(InterstitialAdCallback callbackType, UnityAction listener)
        {
            if (!Instance.EzHeyZap.enableInterstitialAdCallbacks)
            {
                Debug.LogWarning("[EzAds] You are trying to add a callback for HeyZap Interstitial Ads, but these callbacks are disabled. Enable callbacks in the inspector first!");
                return;
            }

            switch (callbackType)
            {
                case InterstitialAdCallback.InterstitialShow:
                    Instance.EzHeyZap.OnInterstitialAdShow.AddListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialHide:
                    Instance.EzHeyZap.OnInterstitialAdHide.AddListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialFailed:
                    Instance.EzHeyZap.OnInterstitialAdFailed.AddListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialAvailable:
                    Instance.EzHeyZap.OnInterstitialAdAvailable.AddListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialFetchFailed:
                    Instance.EzHeyZap.OnInterstitialAdFetchFailed.AddListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialAudioStarting:
                    Instance.EzHeyZap.OnInterstitialAdAudioStarting.AddListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialAudioFinished:
                    Instance.EzHeyZap.OnInterstitialAdAudioFinished.AddListener(listener);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Like banner removal, this runs whatever the callback flag holds.
        /// </summary>
        public void RemoveInterstialAdCallbackListener(InterstitialAdCallback callbackType, UnityAction listener)
        {
            switch (callbackType)
            {
                case InterstitialAdCallback.InterstitialShow:
                    Instance.EzHeyZap.OnInterstitialAdShow.RemoveListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialHide:
                    Instance.EzHeyZap.OnInterstitialAdHide.RemoveListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialFailed:
                    Instance.EzHeyZap.OnInterstitialAdFailed.RemoveListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialAvailable:
                    Instance.EzHeyZap.OnInterstitialAdAvailable.RemoveListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialFetchFailed:
                    Instance.EzHeyZap.OnInterstitialAdFetchFailed.RemoveListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialAudioStarting:
                    Instance.EzHeyZap.OnInterstitialAdAudioStarting.RemoveListener(listener);
                    break;
                case InterstitialAdCallback.InterstitialAudioFinished:
                    Instance.EzHeyZap.OnInterstitialAdAudioFinished.RemoveListener(listener);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Requires enableIncentivizedAdCallbacks; with it on, the SDK listener raises these events
        /// and also handles automatic refetching.
        /// </summary>
        public void AddIncentivizedAdCallbackListener(IncentivizedAdCallback callbackType, UnityAction listener)
        {
            if (!Instance.EzHeyZap.enableIncentivizedAdCallbacks)
            {
                Debug.LogWarning("[EzAds] You are trying to add a callback for HeyZap Incentivized Ads, but these callbacks are disabled. Enable callbacks in the inspector first!");
                return;
            }

            switch (callbackType)
            {
                case IncentivizedAdCallback.IncentivizedShow:
                    Instance.EzHeyZap.OnIncentivizedAdShow.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedHide:
                    Instance.EzHeyZap.OnIncentivizedAdHide.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedFailed:
                    Instance.EzHeyZap.OnIncentivizedAdFailed.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedAvailable:
                    Instance.EzHeyZap.OnIncentivizedAdAvailable.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedFetchFailed:
                    Instance.EzHeyZap.OnIncentivizedAdFetchFailed.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedAudioStarting:
                    Instance.EzHeyZap.OnIncentivizedAdAudioStarting.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedAudioFinished:
                    Instance.EzHeyZap.OnIncentivizedAdAudioFinished.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedResultComplete:
                    Instance.EzHeyZap.OnIncentivizedAdResultComplete.AddListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedResultIncomplete:
                    Instance.EzHeyZap.OnIncentivizedAdResultIncomplete.AddListener(listener);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes from the same event the add method chose; a listener that was never added is a
        /// no-op for UnityEvent.
        /// </summary>
        public void RemoveIncentivizedAdCallbackListener(IncentivizedAdCallback callbackType, UnityAction listener)
        {
            switch (callbackType)
            {
                case IncentivizedAdCallback.IncentivizedShow:
                    Instance.EzHeyZap.OnIncentivizedAdShow.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedHide:
                    Instance.EzHeyZap.OnIncentivizedAdHide.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedFailed:
                    Instance.EzHeyZap.OnIncentivizedAdFailed.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedAvailable:
                    Instance.EzHeyZap.OnIncentivizedAdAvailable.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedFetchFailed:
                    Instance.EzHeyZap.OnIncentivizedAdFetchFailed.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedAudioStarting:
                    Instance.EzHeyZap.OnIncentivizedAdAudioStarting.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedAudioFinished:
                    Instance.EzHeyZap.OnIncentivizedAdAudioFinished.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedResultComplete:
                    Instance.EzHeyZap.OnIncentivizedAdResultComplete.RemoveListener(listener);
                    break;
                case IncentivizedAdCallback.IncentivizedResultIncomplete:
                    Instance.EzHeyZap.OnIncentivizedAdResultIncomplete.RemoveListener(listener);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Public API methods

        /// <summary>
        /// Safe to call repeatedly from game code: EzHeyZapSupport returns early once it has
        /// succeeded.
        /// </summary>
        public void Initialize()
        {
            Instance.EzHeyZap.Initialize();
        }

        /// <summary>
        /// Reports the support component's flag, which stays false after any early-returning
        /// validation failure.
        /// </summary>
        public bool IsInitialized()
        {
            return Instance.EzHeyZap.IsInitialized();
        }

        public void ShowHeyZapMediationTestSuite()
        {
            Instance.EzHeyZap.ShowMediationTest();
        }

        public void FetchInterstitialAd()
        {
            Instance.EzHeyZap.InterstitialFetch();
        }

        public void FetchIncentivizedAd()
        {
            Instance.EzHeyZap.IncentivizedFetch();
        }

        /// <summary>
        /// Asks the SDK directly each time; nothing is cached here.
        /// </summary>
        public bool IsInterstitialAdAvailable()
        {
            return Instance.EzHeyZap.InterstitialAdAvailable();
        }

        public bool IsIncentivizedAdAvailable()
        {
            return Instance.EzHeyZap.IncentivizedAdAvailable();
        }

        /// <summary>
        /// Only stores the position; it takes effect on the next ShowBannerAd call.
        /// </summary>
        public void SetBannerAdPosition(BannerAdPosition adPosition)
        {
            Instance.EzHeyZap.bannerAdPosition = adPosition;
        }

        /// <summary>
        /// Stored for the next show: sizes are read when banner options are built, not when this is
        /// called.
        /// </summary>
        public void SetAdMobBannerSize(AdMobBannerSize bannerSize)
        {
            Instance.EzHeyZap.adMobBannerSize = bannerSize;
        }

        public void SetFacebookBannerSize(FacebookBannerSize bannerSize)
        {
            Instance.EzHeyZap.facebookBannerSize = bannerSize;
        }

        /// <summary>
        /// Shows at the last stored position, Bottom by default, e.g. after
        /// SetBannerAdPosition(Top) the banner appears at the top.
        /// </summary>
        public void ShowBannerAd()
        {
            Instance.EzHeyZap.ShowBannerAd(Instance.EzHeyZap.bannerAdPosition);
        }

        public void HideBannerAd()
        {
            Instance.EzHeyZap.HideBannerAd();
        }

        public void DestroyBannerAd()
        {
            Instance.EzHeyZap.DestroyBannerAd();
        }

        /// <summary>
        /// Also stores the given position in EzHeyZapSupport, so a later parameterless ShowBannerAd
        /// reuses it.
        /// </summary>
        public void ShowBannerAd(BannerAdPosition bannerPosition)
        {
            Instance.EzHeyZap.ShowBannerAd(bannerPosition);
        }

        public void ShowInterstitialAd()
        {
            Instance.EzHeyZap.ShowInterstitialAd();
        }

        public void ShowIncentivizedAd()
        {
            Instance.EzHeyZap.ShowIncentivizedAd();
        }

        #endregion
    }
}
