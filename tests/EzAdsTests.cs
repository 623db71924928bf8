/*
 * Tests the EzAds manager against the Heyzap and engine stubs by checking its initialization,
 * query results, callback counts and the text the stubs log. Each test builds a prefab with
 * AdsPrefab, places a clone with Place, and drives the clone through the public EzAds calls.
 * SceneTest empties the scene after each test and captures console output from the test's start.
 * Output is never reset inside a test, so a Contains check can match text from an earlier
 * placement in the same test.
 */
using System.Text.RegularExpressions;
using Ez.Ads;
using Ez.Ads.Internal;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    [Collection("Scene")]
    public class EzAdsTests : SceneTest
    {
        /// <summary>
        /// The EzAds prefab as the editor builds it: a publisher ID, every ad type and its
        /// callbacks on.
        /// </summary>
        static EzHeyZapSupport AdsPrefab()
        {
            GameObject prefab = new GameObject("EzAds");
            prefab.AddComponent<EzAds>();
            EzHeyZapSupport heyZap = prefab.AddComponent<EzHeyZapSupport>();
            heyZap.publisherId = "pub-test";
            heyZap.enableBannerAds = heyZap.enableBannerAdCallbacks = true;
            heyZap.enableInterstitialAds = heyZap.enableInterstitialAdCallbacks = true;
            heyZap.enableIncentivizedAds = heyZap.enableIncentivizedAdCallbacks = true;
            return heyZap;
        }

        static EzAds Place(EzHeyZapSupport prefab)
        {
            // Instantiate given a component returns the clone's matching component, so the EzAds
            // read here belongs to the placed copy, not to the prefab.
            return ((Component)Object.Instantiate(prefab, new Vector3(), Quaternion.identity)).GetComponent<EzAds>();
        }

        [Fact]
        public void StartInitializesOnlyWithAutoInitialization()
        {
            EzHeyZapSupport prefab = AdsPrefab();
            prefab.GetComponent<EzAds>().autoInitialization = false;
            EzAds ads = Place(prefab);
            Assert.False(ads.IsInitialized());
            ads.Initialize();
            ads.Initialize();
            Assert.True(ads.IsInitialized());
            // The Heyzap stub logs "Started with" on every Start, so a single match shows that the
            // second Initialize did not start the SDK again.
            Assert.Single(Regex.Matches(Output, "Started with"));
            // Clearing the scene lets the next placement run alone, so Instance does not find the
            // earlier manager.
            ClearScene();

            // With autoInitialization left at its prefab value, being placed is enough to
            // initialize, since Instantiate sends Awake and then Start.
            Assert.True(Place(AdsPrefab()).IsInitialized());
        }

        [Fact]
        public void AdvancedOptionsSetOneBitEach()
        {
            EzHeyZapSupport prefab = AdsPrefab();
            prefab.enableAdvancedOptions = prefab.disableAutomaticFetching = prefab.amazonStore = true;
            Place(prefab);
            // The stub prints the options integer as given, so the test pins the exact value that
            // the three flags produce.
            Assert.Contains("[Heyzap] Started with publisher ID pub-test, options 5.", Output);
        }

        [Fact]
        public void InitializeRefusesWithoutPublisherIdOrAdType()
        {
            EzHeyZapSupport prefab = AdsPrefab();
            prefab.publisherId = string.Empty;
            Assert.False(Place(prefab).IsInitialized());
            Assert.Contains("Error: [EzAds] Please enter your HeyZap publisher ID in the Editor.", Output);
            ClearScene();

            prefab = AdsPrefab();
            prefab.enableBannerAds = prefab.enableInterstitialAds = prefab.enableIncentivizedAds = false;
            Assert.False(Place(prefab).IsInitialized());
            Assert.Contains("Error: [EzAds] Please enable at least one type of Ad", Output);
            // This covers both placements, because Output still holds the first one's log.
            Assert.DoesNotContain("[Heyzap] Started", Output);
        }

        [Fact]
        public void SecondAdManagerLeavesTheScene()
        {
            EzHeyZapSupport prefab = AdsPrefab();
            EzAds first = Place(prefab);
            Place(prefab);
            Assert.Same(first, EzAds.Instance);
            Object.Destroy(first.gameObject);
            // Nothing is found after the first manager is destroyed, which shows that the second
            // copy had already left the scene.
            Assert.Null(Object.FindObjectOfType<EzAds>());
        }

        [Fact]
        public void BannerOptionsReachTheSdk()
        {
            EzHeyZapSupport prefab = AdsPrefab();
            prefab.adMobBannerSize = EzAds.AdMobBannerSize.LargeBanner;
            prefab.facebookBannerSize = EzAds.FacebookBannerSize.Banner_350x50;
            EzAds ads = Place(prefab);

            ads.ShowBannerAd(EzAds.BannerAdPosition.Top);
            // The stub prints Position and both SDK size enums, so this pins how each EzAds value
            // is translated.
            Assert.Contains("Banner shown at top, AdMob size LARGE_BANNER, Facebook size BANNER_320_50.", Output);

            ads.SetAdMobBannerSize(EzAds.AdMobBannerSize.Unused);
            ads.SetFacebookBannerSize(EzAds.FacebookBannerSize.Unused);
            // With no position given, the banner still appears at top, and the Unused sizes fall
            // back to the stub's field defaults.
            ads.ShowBannerAd();
            Assert.Contains("Banner shown at top, AdMob size SMART_BANNER, Facebook size BANNER_HEIGHT_50.", Output);
        }

        [Fact]
        public void InterstitialIsShownOnceFetched()
        {
            EzAds ads = Place(AdsPrefab());
            int failures = 0;
            ads.AddInterstialAdCallbackListener(EzAds.InterstitialAdCallback.InterstitialFailed, () => failures++);

            ads.FetchInterstitialAd();
            Assert.True(ads.IsInterstitialAdAvailable());
            ads.ShowInterstitialAd();
            Assert.False(ads.IsInterstitialAdAvailable());
            Assert.Equal(0, failures);

            // The stub reports "failed" when nothing is fetched, and the listener is expected to
            // receive it.
            ads.ShowInterstitialAd();
            Assert.Equal(1, failures);
        }

        [Fact]
        public void IncentivizedAdIsFetchedAtStartAndAfterEachResult()
        {
            // The ad must be fetched again after each result, whether incentivized callbacks are
            // on or off.
            foreach (bool callbacks in new[] { true, false })
            {
                EzHeyZapSupport prefab = AdsPrefab();
                prefab.enableIncentivizedAdCallbacks = callbacks;
                EzAds ads = Place(prefab);
                Assert.True(ads.IsIncentivizedAdAvailable());
                ads.ShowIncentivizedAd();
                Assert.True(ads.IsIncentivizedAdAvailable());
                // This makes the stub report an incomplete result on the next show.
                Heyzap.HZIncentivizedAd.closedEarly = true;
                ads.ShowIncentivizedAd();
                Assert.True(ads.IsIncentivizedAdAvailable());
                ClearScene();
            }

            EzHeyZapSupport manual = AdsPrefab();
            // With automatic fetching off, nothing is fetched at start or after a result.
            manual.disableAutomaticFetching = true;
            EzAds manualAds = Place(manual);
            Assert.False(manualAds.IsIncentivizedAdAvailable());
            manualAds.FetchIncentivizedAd();
            manualAds.ShowIncentivizedAd();
            Assert.False(manualAds.IsIncentivizedAdAvailable());
        }

        [Fact]
        public void CallbackListenersFireUntilRemovedAndAreRefusedWhenOff()
        {
            EzHeyZapSupport prefab = AdsPrefab();
            prefab.enableInterstitialAdCallbacks = false;
            EzAds ads = Place(prefab);

            int loaded = 0;
            // The delegate is kept so that RemoveListener receives the same instance that was
            // added.
            UnityAction onLoaded = () => loaded++;
            ads.AddBannerAdCallbackListener(EzAds.BannerAdCallback.BannerAdLoaded, onLoaded);
            ads.ShowBannerAd();
            ads.RemoveBannerAdCallbackListener(EzAds.BannerAdCallback.BannerAdLoaded, onLoaded);
            ads.ShowBannerAd();
            Assert.Equal(1, loaded);

            int shown = 0;
            ads.AddInterstialAdCallbackListener(EzAds.InterstitialAdCallback.InterstitialShow, () => shown++);
            // Raising the event directly shows that a listener added while interstitial callbacks
            // were off was never attached.
            ads.GetComponent<EzHeyZapSupport>().OnInterstitialAdShow.Invoke();
            Assert.Equal(0, shown);
            Assert.Contains("Warning: [EzAds] You are trying to add a callback for HeyZap Interstitial Ads", Output);
        }

        [Fact]
        public void MediationTestSuiteNeedsTheHeyZapSupport()
        {
            Place(AdsPrefab()).ShowHeyZapMediationTestSuite();
            Assert.Contains("[Heyzap] Mediation test suite shown.", Output);
            ClearScene();

            GameObject prefab = new GameObject("EzAds");
            prefab.AddComponent<EzAds>().autoInitialization = false;
            // The manager is placed without EzHeyZapSupport, and the test suite call must then
            // throw.
            Object.Instantiate(prefab, new Vector3(), Quaternion.identity);
            Assert.Throws<UnityException>(() => EzAds.Instance.ShowHeyZapMediationTestSuite());
        }
    }
}
