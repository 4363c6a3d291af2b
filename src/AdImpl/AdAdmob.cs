/*
 * Adapts the Google Mobile Ads SDK to the AdNetwork base by implementing its protected Ad*
 * overrides and forwarding SDK events to the base's On* callbacks. Init initializes the SDK and
 * wires the shared rewarded-video instance, passing the mediation adapter name with each reward
 * event. Each interstitial load builds a fresh InterstitialAd with its own handlers. The rewarded
 * video keeps reusing the one SDK instance. The show methods display an ad only when the SDK
 * reports it as loaded and otherwise return silently.
 */
using GoogleMobileAds.Api;

namespace AdImpl
{
    public sealed class AdAdmob : AdNetwork
    {
        private const string appId = "YOUR_ADMOB_APP_ID";
        private const string adUnitIdInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

        private const string adUnitIdReward = "YOUR_ADMOB_REWARD_UNIT_ID";


        private InterstitialAd interstitial = null;
        private RewardBasedVideoAd rewardBasedVideo = null;

        public AdAdmob()
        {
            _delayCompleted = 10;
            _delayFailed = 10;
        }

        protected override void Init()
        {
            // On iOS, this tells the SDK to pause the app while a full-screen ad is displayed.
            MobileAds.SetiOSAppPauseOnBackground(true);
            // Initialize the Google Mobile Ads SDK.
            MobileAds.Initialize(appId);
            // RewardBasedVideoAd is a singleton in this SDK, so its handlers are attached here
            // once rather than on every load.
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            
            // Each handler reads the adapter name when the event fires, so it reports whichever
            // mediation network served the current ad.
            rewardBasedVideo.OnAdLoaded += (sender, args) => OnLoadReward(rewardBasedVideo.MediationAdapterClassName());

            rewardBasedVideo.OnAdFailedToLoad += (sender, args) => 
                OnFailedLoadReward(rewardBasedVideo.MediationAdapterClassName());
            
            rewardBasedVideo.OnAdRewarded += (sender, args) => 
                OnSuccessReward(rewardBasedVideo.MediationAdapterClassName());
            
            rewardBasedVideo.OnAdClosed += (sender, args) => 
                OnCloseReward(rewardBasedVideo.MediationAdapterClassName());
            
            rewardBasedVideo.OnAdOpening += (sender, args) => 
                OnOpenReward(rewardBasedVideo.MediationAdapterClassName());
        }

        protected override void AdShowReward()
        {
            // Nothing is shown and no callback fires when Init has not set the instance or no
            // video is loaded yet.
            if (rewardBasedVideo != null)
            {
                if (rewardBasedVideo.IsLoaded())
                {
                    rewardBasedVideo.Show();
                }
            }
        }

        protected override void AdShowInterstitial()
        {
            if (null != interstitial)
            {
                if (interstitial.IsLoaded())
                {
                    interstitial.Show();
                }
            }
        }

        protected override void AdLoadReward()
        {
            AdRequest request = CreateAdRequestBuilder().Build();
            rewardBasedVideo.LoadAd(request, adUnitIdReward);
        }

        protected override void AdLoadInterstitial()
        {
            // Initialize an InterstitialAd; the previous one is destroyed first.
            interstitial?.Destroy();
            interstitial = new InterstitialAd(adUnitIdInterstitial);

            // The handlers read the interstitial field when they run, so they report on whichever
            // instance is current at that moment. OnLoadInterstitial is the one callback that gets
            // no adapter name.
            interstitial.OnAdLoaded += (sender, args) => OnLoadInterstitial();
            interstitial.OnAdClosed += (sender, args) => 
                OnCloseInterstitial(interstitial.MediationAdapterClassName());
            interstitial.OnAdOpening += (sender, args) => 
                OnOpenInterstitial(interstitial.MediationAdapterClassName());
            interstitial.OnAdFailedToLoad += (sender, args) => 
                OnFailedLoadInterstitial(interstitial.MediationAdapterClassName());

            AdRequest request = CreateAdRequestBuilder().Build();

            // Load the interstitial with the request.
            interstitial.LoadAd(request);
        }

        /// <summary>
        /// Builds a new request on every load, registering a fixed list of test device IDs; the SDK
        /// serves test ads to those devices.
        /// </summary>
        AdRequest.Builder CreateAdRequestBuilder()
        {
            return new AdRequest.Builder()
                .AddTestDevice("87202C6D7B6F325404E727A9AFD80ACD")
                .AddTestDevice("8D4A144CB92FABEC2271C77D878B74B1")
                .AddTestDevice("0356f4e8efd656225a591862fc6d4d37")
                .AddTestDevice("6fc24d15739dba1157409194f2413f4e")
                .AddTestDevice("3FF98A7594CF2FE2709FC461C10D014E");
        }
    }
}
