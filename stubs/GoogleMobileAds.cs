// Stand-in for the Google Mobile Ads (AdMob) plug-in: the members AdsManager calls, over AdUnit.
using System;
using AdStandIn;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// Drops the device id; the real builder adds it to the request so the device gets test
            /// ads.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>Shows itself once loaded.</summary>
    public class BannerView
    {
        readonly AdUnit unit;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            unit = new AdUnit("AdMob banner (" + position + ")", adUnitId);
        }

        public void LoadAd(AdRequest request) => unit.Load(() =>
        {
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
            unit.Show(() => { });
        }, message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
    }

    public class InterstitialAd
    {
        readonly AdUnit unit;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            unit = new AdUnit("AdMob interstitial", adUnitId);
        }

        public void LoadAd(AdRequest request) => unit.Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty),
            message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));

        public void Show() => unit.Show(() =>
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        });

        public void Destroy() => Console.WriteLine("Ad stand-in: AdMob interstitial destroyed");
    }

    /// <summary>One instance for the whole app, as in the plug-in.</summary>
    public class RewardBasedVideoAd
    {
        AdUnit unit;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unit = new AdUnit("AdMob rewarded video", adUnitId);
            unit.Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty),
                message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        /// <summary>
        /// Opening, start, reward and close all fire on one later frame here; with the real plug-in
        /// they come apart as the viewer watches and closes the ad.
        /// </summary>
        public void Show() => unit?.Show(() =>
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            if (Viewer.watchesToEnd)
                OnAdRewarded?.Invoke(this, new Reward { Type = "second chance", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        });
    }
}
