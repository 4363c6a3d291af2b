// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, the API with RewardBasedVideoAd), an ad
// service here: a load reports loaded on the next frame; showing a loaded ad opens it, rewards it (reward ads) and
// closes it on the next frame, raising the events the game listens to. Only a test's own call (FailLoads) makes loads
// fail.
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

    // What both kinds of ad share: loaded (or, while FailLoads counts down, failed) on the next frame after a load;
    // shown (its events raised) on the next frame.
    public abstract class StandInAd
    {
        public static int FailLoads;

        bool loaded;

        public string MediationAdapterClassName() => "AdMobAdapter";

        public bool IsLoaded() => loaded;

        protected void Load(Action raiseLoaded, Action<AdFailedToLoadEventArgs> raiseFailed)
        {
            Observable.NextFrame().Subscribe(_ =>
            {
                if (FailLoads > 0)
                {
                    FailLoads--;
                    raiseFailed(new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                raiseLoaded();
            });
        }

        protected void Present(string description, Action raiseShown)
        {
            if (!loaded)
                return;
            loaded = false;
            Observable.NextFrame().Subscribe(_ =>
            {
                Console.WriteLine("[AdMob] " + description);
                raiseShown();
            });
        }
    }

    public class InterstitialAd : StandInAd
    {
        readonly string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) =>
            Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty), args => OnAdFailedToLoad?.Invoke(this, args));

        // A destroyed ad raises no more events.
        public void Destroy()
        {
            OnAdLoaded = null;
            OnAdFailedToLoad = null;
            OnAdOpening = null;
            OnAdClosed = null;
        }

        public void Show() => Present("interstitial shown " + adUnitId, () =>
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        });
    }

    public class RewardBasedVideoAd : StandInAd
    {
        string adUnitId;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty), args => OnAdFailedToLoad?.Invoke(this, args));
        }

        public void Show() => Present("reward ad shown " + adUnitId, () =>
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        });
    }
}
