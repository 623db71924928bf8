/*
 * Wraps the Heyzap SDK: it holds the inspector settings, starts the SDK, and turns the SDK's
 * string ad states into UnityEvents that EzAds exposes to game code. Initialize validates the
 * settings, calls HeyzapAds.Start with a bit-flag options value, then installs one display
 * listener per ad type whose flags allow it, and finally starts the first incentivized fetch. The
 * incentivized listener also refetches after failures and finished views unless automatic fetching
 * is disabled, so a new rewarded ad is requested without game code asking. Banner settings persist
 * on the component and are read only when a banner is shown.
 */
using UnityEngine;
using UnityEngine.Events;
using Heyzap;

namespace Ez.Ads.Internal
{
    /// <summary>
    /// Unity adds EzAds automatically when this component is added, and EzAds finds this component
    /// with GetComponent on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(EzAds))]
    public class EzHeyZapSupport : MonoBehaviour
    {
        #region Private parameters

        /// <summary>
        /// Set only at the very end of a successful Initialize; it makes later calls return early.
        /// </summary>
        bool isInitialized = false;

        #endregion

        #region Initialization parameters

        /// <summary>
        /// Must be non-empty or Initialize logs an error and stops before starting the SDK.
        /// </summary>
        public string publisherId = string.Empty;
        /// <summary>
        /// The seven flags below are combined into the options bits only when enableAdvancedOptions
        /// is true; otherwise Start receives 0 and they are ignored.
        /// </summary>
        [Space(10)]
        public bool enableAdvancedOptions;
        public bool disableAutomaticFetching;
        public bool installTrackingOnly;
        public bool amazonStore;
        public bool disableMediation;
        public bool disableAutomaticIAPRecording;
        public bool nativeAdsOnly;
        public bool childDirectedAds;
        #endregion

        #region Banner Ads

        [Space(10)]
        public bool enableBannerAds;

        #region Additional banner options

        /// <summary>
        /// Read by PrepareBannerAdOptions at show time, so changes apply from the next
        /// ShowBannerAd.
        /// </summary>
        public EzAds.AdMobBannerSize adMobBannerSize;
        public EzAds.FacebookBannerSize facebookBannerSize;
        /// <summary>
        /// Overwritten by every ShowBannerAd call with the position passed in.
        /// </summary>
        public EzAds.BannerAdPosition bannerAdPosition = EzAds.BannerAdPosition.Bottom;

        #endregion

        #region Banner callbacks

        /// <summary>
        /// Checked twice: Initialize installs the banner listener only if this and enableBannerAds
        /// are on, and EzAds refuses new banner listeners while it is off.
        /// </summary>
        public bool enableBannerAdCallbacks;

        #endregion

        #endregion

        #region Interstitial Ads

        [Space(10)]
        public bool enableInterstitialAds;

        #region Interstitial callbacks

        public bool enableInterstitialAdCallbacks;

        #endregion

        #endregion

        #region Incentivized Ads

        [Space(10)]
        public bool enableIncentivizedAds;

        #region Incentivized callbacks

        public bool enableIncentivizedAdCallbacks;

        #endregion

        #endregion

        #region Ad SDK callbacks

        /// <summary>
        /// Created inline so EzAds can add listeners at any time, even before Initialize; they fire
        /// only after Initialize has installed the matching SDK listener.
        /// </summary>
        public UnityEvent OnBannerAdLoaded = new UnityEvent();
        public UnityEvent OnBannerAdError = new UnityEvent();
        public UnityEvent OnBannerAdClick = new UnityEvent();
        public UnityEvent OnInterstitialAdShow = new UnityEvent();
        public UnityEvent OnInterstitialAdHide = new UnityEvent();
        public UnityEvent OnInterstitialAdFailed = new UnityEvent();
        public UnityEvent OnInterstitialAdAvailable = new UnityEvent();
        public UnityEvent OnInterstitialAdFetchFailed = new UnityEvent();
        public UnityEvent OnInterstitialAdAudioStarting = new UnityEvent();
        public UnityEvent OnInterstitialAdAudioFinished = new UnityEvent();
        public UnityEvent OnIncentivizedAdShow = new UnityEvent();
        public UnityEvent OnIncentivizedAdHide = new UnityEvent();
        public UnityEvent OnIncentivizedAdFailed = new UnityEvent();
        public UnityEvent OnIncentivizedAdAvailable = new UnityEvent();
        public UnityEvent OnIncentivizedAdFetchFailed = new UnityEvent();
        public UnityEvent OnIncentivizedAdAudioStarting = new UnityEvent();
        public UnityEvent OnIncentivizedAdAudioFinished = new UnityEvent();
        public UnityEvent OnIncentivizedAdResultComplete = new UnityEvent();
        public UnityEvent OnIncentivizedAdResultIncomplete = new UnityEvent();

        #endregion

        #region Public methods

        /// <summary>
        /// Works without checking isInitialized; the call goes straight to the SDK.
        /// </summary>
        public void ShowMediationTest()
        {
            Singleton<EzAds>.Instance.DebugMessage("HeyZap mediation test called.");

            HeyzapAds.ShowMediationTestSuite();
        }

        public bool IsInitialized()
        {
            return isInitialized;
        }

        /// <summary>
        /// Validation order matters: an empty publisher ID or no enabled ad type returns before
        /// isInitialized is set, so the method can be called again after the settings are
        /// corrected.
        /// </summary>
        public void Initialize()
        {
            ValidatePlatform();
            if (string.IsNullOrEmpty(publisherId))
            {
                Debug.LogError("[EzAds] Please enter your HeyZap publisher ID in the Editor.");
                return;
            }

            // A second call after success does nothing, so SDK start and listener setup happen
            // once.
            if (isInitialized)
            {
                return;
            }

            // Check if there's at least one ad type enabled.
            if (!enableBannerAds && !enableInterstitialAds && !enableIncentivizedAds)
            {
                Debug.LogError("[EzAds] Please enable at least one type of Ad supplied by HeyZap (Banner, Interstitial or Incentivized).");
                return;
            }

            #region Core initialization

            // With advanced options off, every advanced flag is ignored and Start gets no option
            // bits.
            if (enableAdvancedOptions == false)
            {
                HeyzapAds.Start(publisherId, 0);
            }
            else
            {
                // Each flag ORs in its own bit, e.g. disableAutomaticFetching and amazonStore on
                // with the rest off gives 1 | 4 = 5.
                int options = 0;
                options = disableAutomaticFetching ? options | 1 : options;
                options = installTrackingOnly ? options | 2 : options;
                options = amazonStore ? options | 4 : options;
                options = disableMediation ? options | 8 : options;
                options = disableAutomaticIAPRecording ? options | 16 : options;
                options = nativeAdsOnly ? options | 32 : options;
                options = childDirectedAds ? options | 64 : options;
                HeyzapAds.Start(publisherId, options);
            }

            #endregion

            #region Callbacks

            // Both flags are needed; with either off, the SDK gets no banner listener and the
            // banner events never fire.
            if (enableBannerAds && enableBannerAdCallbacks)
            {
                var bannerAdCallback = new HZBannerAd.AdDisplayListener((string adState, string adTag) =>
                {
                    Singleton<EzAds>.Instance.DebugMessage("Banner Ad callback: " + adState);

                    // State strings other than these three are logged but raise no event.
                    if (adState == "loaded")
                    {
                        OnBannerAdLoaded.Invoke();
                    }
                    else if (adState == "error")
                    {
                        OnBannerAdError.Invoke();
                    }
                    else if (adState == "click")
                    {
                        OnBannerAdClick.Invoke();
                    }
                });

                HZBannerAd.SetDisplayListener(bannerAdCallback);
            }

            // Same rule as banners: the interstitial listener exists only when both flags were on
            // during this call.
            if (enableInterstitialAds && enableInterstitialAdCallbacks)
            {
                var interstitialAdCallback = new HZInterstitialAd.AdDisplayListener((string adState, string adTag) =>
                {
                    // The flag is read again when each callback arrives, so switching it off later
                    // silences these events without removing the SDK listener.
                    if (!enableInterstitialAdCallbacks)
                    {
                        return;
                    }

                    Singleton<EzAds>.Instance.DebugMessage("Interstitial Ad callback: " + adState);

                    if (adState.Equals("show"))
                    {
                        OnInterstitialAdShow.Invoke();
                    }
                    else if (adState.Equals("hide"))
                    {
                        OnInterstitialAdHide.Invoke();
                    }
                    else if (adState.Equals("failed"))
                    {
                        OnInterstitialAdFailed.Invoke();
                    }
                    else if (adState.Equals("available"))
                    {
                        OnInterstitialAdAvailable.Invoke();
                    }
                    else if (adState.Equals("fetch_failed"))
                    {
                        OnInterstitialAdFetchFailed.Invoke();
                    }
                    else if (adState.Equals("audio_starting"))
                    {
                        OnInterstitialAdAudioStarting.Invoke();
                    }
                    else if (adState.Equals("audio_finished"))
                    {
                        OnInterstitialAdAudioFinished.Invoke();
                    }
                });

                HZInterstitialAd.SetDisplayListener(interstitialAdCallback);
            }

            // NOTE: Re-caching and callback handle need to happen in one callback listener.
            // This is demonstrated in the code below.
            if (enableIncentivizedAds)
            {
                // The listener is installed when either events or automatic refetching need it;
                // with both off, the SDK gets no incentivized listener.
                if (enableIncentivizedAdCallbacks || !disableAutomaticFetching)
                {
                    var incentivizedAdCallback = new HZIncentivizedAd.AdDisplayListener((string adState, string adTag) =>
                    {
                        // Callbacks off: only re-fetch after failed, fetch_failed or a result,
                        // then stop.
                        if (!enableIncentivizedAdCallbacks)
                        {
                            if (!disableAutomaticFetching)
                            {
                                if ((adState.Equals("failed") ||
                                     adState.Equals("fetch_failed") ||
                                     adState.Equals("incentivized_result_complete") ||
                                     adState.Equals("incentivized_result_incomplete")))
                                {
                                    IncentivizedFetch();
                                }
                            }
                            return;
                        }

                        // From here on callbacks are enabled, so every state is logged before it
                        // is matched.
                        Singleton<EzAds>.Instance.DebugMessage("Incentivized Ad callback: " + adState);

                        if (adState.Equals("show"))
                        {
                            OnIncentivizedAdShow.Invoke();
                        }
                        else if (adState.Equals("hide"))
                        {
                            OnIncentivizedAdHide.Invoke();
                        }
                        else if (adState.Equals("failed"))
                        {
                            OnIncentivizedAdFailed.Invoke();
                            // A failed show triggers a new fetch so another rewarded ad can be
                            // ready, e.g. a "failed" state raises OnIncentivizedAdFailed and then
                            // calls IncentivizedFetch.
                            if (!disableAutomaticFetching)
                            {
                                IncentivizedFetch();
                            }
                        }
                        else if (adState.Equals("available"))
                        {
                            OnIncentivizedAdAvailable.Invoke();
                        }
                        else if (adState.Equals("fetch_failed"))
                        {
                            OnIncentivizedAdFetchFailed.Invoke();
                            if (!disableAutomaticFetching)
                            {
                                IncentivizedFetch();
                            }
                        }
                        else if (adState.Equals("audio_starting"))
                        {
                            OnIncentivizedAdAudioStarting.Invoke();
                        }
                        else if (adState.Equals("audio_finished"))
                        {
                            OnIncentivizedAdAudioFinished.Invoke();
                        }
                        else if (adState.Equals("incentivized_result_complete"))
                        {
                            OnIncentivizedAdResultComplete.Invoke();
                            if (!disableAutomaticFetching)
                            {
                                IncentivizedFetch();
                            }
                        }
                        else if (adState.Equals("incentivized_result_incomplete"))
                        {
                            OnIncentivizedAdResultIncomplete.Invoke();
                            if (!disableAutomaticFetching)
                            {
                                IncentivizedFetch();
                            }
                        }
                    });

                    HZIncentivizedAd.SetDisplayListener(incentivizedAdCallback);
                }

                // The first incentivized fetch is made here; later ones come from the listener
                // above after failures or finished views.
                if (!disableAutomaticFetching)
                {
                    IncentivizedFetch();
                }
            }

            #endregion

            // Reached only when every check passed and the SDK was started, which is what
            // IsInitialized reports afterwards.
            isInitialized = true;
            Singleton<EzAds>.Instance.DebugMessage("Initialization successful.");
        }

        /// <summary>
        /// Interstitials are never fetched automatically by this class; game code must call this
        /// before showing one.
        /// </summary>
        public void InterstitialFetch()
        {
            Singleton<EzAds>.Instance.DebugMessage("Fetching Interstitial Ad.");

            HZInterstitialAd.Fetch();
        }

        public void IncentivizedFetch()
        {
            Singleton<EzAds>.Instance.DebugMessage("Fetching Incentivized Ad.");

            HZIncentivizedAd.Fetch();
        }

        /// <summary>
        /// Asks the SDK each time; the Available events are a separate, push-based signal.
        /// </summary>
        public bool InterstitialAdAvailable()
        {
            return HZInterstitialAd.IsAvailable();
        }

        public bool IncentivizedAdAvailable()
        {
            return HZIncentivizedAd.IsAvailable();
        }

        #region Banner ads

        /// <summary>
        /// Builds a fresh options object on every show from the current position and the two size
        /// fields; a size left at Unused is not set.
        /// </summary>
        HZBannerShowOptions PrepareBannerAdOptions()
        {
            HZBannerShowOptions bannerOptions = new HZBannerShowOptions();
            // Any position other than Bottom maps to "top".
            bannerOptions.Position = bannerAdPosition == EzAds.BannerAdPosition.Bottom ? "bottom" : "top";

            switch (adMobBannerSize)
            {
                case EzAds.AdMobBannerSize.Unused:
                    break;
                case EzAds.AdMobBannerSize.SmartBanner:
                    bannerOptions.SelectedAdMobSize = HZBannerShowOptions.AdMobSize.SMART_BANNER;
                    break;
                case EzAds.AdMobBannerSize.Banner:
                    bannerOptions.SelectedAdMobSize = HZBannerShowOptions.AdMobSize.BANNER;
                    break;
                case EzAds.AdMobBannerSize.FullBanner:
                    bannerOptions.SelectedAdMobSize = HZBannerShowOptions.AdMobSize.FULL_BANNER;
                    break;
                case EzAds.AdMobBannerSize.LargeBanner:
                    bannerOptions.SelectedAdMobSize = HZBannerShowOptions.AdMobSize.LARGE_BANNER;
                    break;
                case EzAds.AdMobBannerSize.MediumRectangle:
                    bannerOptions.SelectedAdMobSize = HZBannerShowOptions.AdMobSize.MEDIUM_RECTANGLE;
                    break;
                case EzAds.AdMobBannerSize.Leaderboard:
                    bannerOptions.SelectedAdMobSize = HZBannerShowOptions.AdMobSize.LEADERBOARD;
                    break;
                case EzAds.AdMobBannerSize.WideSkyscraper:
                    bannerOptions.SelectedAdMobSize = HZBannerShowOptions.AdMobSize.WIDE_SKYSCRAPER;
                    break;
            }

            switch (facebookBannerSize)
            {
                case EzAds.FacebookBannerSize.Unused:
                    break;
                case EzAds.FacebookBannerSize.Banner_350x50:
                    bannerOptions.SelectedFacebookSize = HZBannerShowOptions.FacebookSize.BANNER_320_50;
                    break;
                case EzAds.FacebookBannerSize.BannerHeight_50:
                    bannerOptions.SelectedFacebookSize = HZBannerShowOptions.FacebookSize.BANNER_HEIGHT_50;
                    break;
                case EzAds.FacebookBannerSize.BannerHeight_90:
                    bannerOptions.SelectedFacebookSize = HZBannerShowOptions.FacebookSize.BANNER_HEIGHT_90;
                    break;
                case EzAds.FacebookBannerSize.BannerRectangle_250:
                    bannerOptions.SelectedFacebookSize = HZBannerShowOptions.FacebookSize.BANNER_RECTANGLE_250;
                    break;
            }

            return bannerOptions;
        }

        /// <summary>
        /// Stores the position first so that PrepareBannerAdOptions reads the new value when
        /// building the options.
        /// </summary>
        public void ShowBannerAd(EzAds.BannerAdPosition position)
        {
            bannerAdPosition = position;

            HZBannerAd.ShowWithOptions(PrepareBannerAdOptions());
            Singleton<EzAds>.Instance.DebugMessage("ShowBannerAd called.");
        }

        /// <summary>
        /// Hide leaves the banner to be shown again, while DestroyBannerAd below calls the SDK's
        /// Destroy.
        /// </summary>
        public void HideBannerAd()
        {
            HZBannerAd.Hide();
            Singleton<EzAds>.Instance.DebugMessage("HideBannerAd called.");
        }

        public void DestroyBannerAd()
        {
            HZBannerAd.Destroy();
            Singleton<EzAds>.Instance.DebugMessage("DestroyBannerAd called.");
        }
        #endregion

        #region Interstitial Ads

        /// <summary>
        /// No availability check is made here; callers can use InterstitialAdAvailable first.
        /// </summary>
        public void ShowInterstitialAd()
        {
            HZInterstitialAd.Show();
            Singleton<EzAds>.Instance.DebugMessage("ShowInterstitialAd called.");
        }
        #endregion

        #region Incentivized Ads

        /// <summary>
        /// Like interstitials, no availability check; the incentivized listener handles the result
        /// and any refetch.
        /// </summary>
        public void ShowIncentivizedAd()
        {
            HZIncentivizedAd.Show();
            Singleton<EzAds>.Instance.DebugMessage("ShowIncentivizedAd called.");
        }

        #endregion

        #endregion

        void ValidatePlatform()
        {
        }
    }
}
