using System;
using Ez.Ads;
using Ez.Ads.Internal;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The program's start. It does the engine's part: it builds the prefabs as the editor would and
    /// instantiates them, then makes the calls one game script would. The first argument is the
    /// Heyzap publisher ID.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            GameObject music = new GameObject("Music");
            music.tag = "MM";
            GameObject musicPlayer = new GameObject("MusicPlayer");
            musicPlayer.AddComponent<continuesound>().musicPrefab = music.transform;

            GameObject ads = new GameObject("EzAds");
            ads.AddComponent<EzAds>().debugThis = true;
            EzHeyZapSupport heyZap = ads.AddComponent<EzHeyZapSupport>();
            heyZap.publisherId = args.Length > 0 ? args[0] : string.Empty;
            heyZap.enableBannerAds = heyZap.enableBannerAdCallbacks = true;
            heyZap.enableInterstitialAds = heyZap.enableInterstitialAdCallbacks = true;
            heyZap.enableIncentivizedAds = heyZap.enableIncentivizedAdCallbacks = true;

            Object.Instantiate(musicPlayer, new Vector3(), Quaternion.identity);
            Object.Instantiate(ads, new Vector3(), Quaternion.identity);
            // A scene reload brings the music player back; it must not start a second music object.
            Object.Instantiate(musicPlayer, new Vector3(), Quaternion.identity);

            EzAds.Instance.AddIncentivizedAdCallbackListener(EzAds.IncentivizedAdCallback.IncentivizedResultComplete,
                () => Console.WriteLine("Reward granted: the incentivized ad was watched to the end."));
            EzAds.Instance.ShowBannerAd(EzAds.BannerAdPosition.Top);
            EzAds.Instance.FetchInterstitialAd();
            EzAds.Instance.ShowInterstitialAd();
            EzAds.Instance.ShowIncentivizedAd();
            EzAds.Instance.ShowHeyZapMediationTestSuite();

            Console.WriteLine("Music object found by the tag MM: " + GameObject.FindGameObjectWithTag("MM").name);
        }
    }
}
