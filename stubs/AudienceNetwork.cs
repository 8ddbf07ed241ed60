// Stand-in for the Audience Network plug-in: the members AdsManager calls, over AdUnit.
using System;
using AdStandIn;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }
    public enum AdPosition { TOP, BOTTOM }

    public static class AdSettings
    {
        /// <summary>
        /// Does nothing here; the real AdSettings.AddTestDevice registers the device so it is
        /// served test ads.
        /// </summary>
        public static void AddTestDevice(string deviceID) { }
    }

    public class AdView : IDisposable
    {
        readonly AdUnit unit;
        public Action AdViewDidLoad;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size)
        {
            unit = new AdUnit("Audience Network banner", placementId);
        }

        public void Register(GameObject gameObject) { }
        public void LoadAd() => unit.Load(() => AdViewDidLoad?.Invoke(), error => AdViewDidFailWithError?.Invoke(error));
        public bool Show(AdPosition position) => unit.Show(() => Console.WriteLine("Ad stand-in: banner at " + position));
        /// <summary>
        /// Only prints here; the real AdView.Dispose releases the native banner view.
        /// </summary>
        public void Dispose() => Console.WriteLine("Ad stand-in: Audience Network banner disposed");
    }

    public class InterstitialAd
    {
        readonly AdUnit unit;
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId)
        {
            unit = new AdUnit("Audience Network interstitial", placementId);
        }

        public void Register(GameObject gameObject) { }
        public void LoadAd() => unit.Load(() => InterstitialAdDidLoad?.Invoke(), error => InterstitialAdDidFailWithError?.Invoke(error));
        public bool Show() => unit.Show(() => InterstitialAdWillLogImpression?.Invoke());
    }

    public class RewardedVideoAd
    {
        readonly AdUnit unit;
        public Action RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression, RewardedVideoAdDidClick;
        public Action<string> RewardedVideoAdDidFailWithError;

        public RewardedVideoAd(string placementId)
        {
            unit = new AdUnit("Audience Network rewarded video", placementId);
        }

        public void Register(GameObject gameObject) { }
        public void LoadAd() => unit.Load(() => RewardedVideoAdDidLoad?.Invoke(), error => RewardedVideoAdDidFailWithError?.Invoke(error));
        public bool Show() => unit.Show(() => RewardedVideoAdWillLogImpression?.Invoke());
    }
}
