// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, the API with RewardBasedVideoAd), an ad
// service here: a load reports loaded on the next frame; showing a loaded ad opens it, rewards it (reward ads) and
// closes it on the next frame, raising the events the game listens to.
using System;
using UniRx;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }

        public static void Initialize(string appId)
        {
            Console.WriteLine("[AdMob] initialize " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public string MediationAdapterClassName() => "AdMobAdapter";

        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request)
        {
            Observable.NextFrame().Subscribe(_ =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Observable.NextFrame().Subscribe(_ =>
            {
                Console.WriteLine("[AdMob] interstitial shown " + adUnitId);
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        string adUnitId;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public string MediationAdapterClassName() => "AdMobAdapter";

        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Observable.NextFrame().Subscribe(_ =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Observable.NextFrame().Subscribe(_ =>
            {
                Console.WriteLine("[AdMob] reward ad shown " + adUnitId);
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
