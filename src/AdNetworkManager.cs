/*
 * Holds the ad networks (here a single AdAdmob), merges their loaded states and sends each show
 * request to the first network with an ad ready. RuntimeInit calls Init through Unity's
 * RuntimeInitializeOnLoadMethod. Init builds the combined IsLoaded properties and initializes each
 * network with callbacks that pause and resume the music. It also turns interstitials off once
 * no-ads is bought and arms an interstitial counter that RemoteSettings can retune. Interstitials
 * fire after a set number of ConditionInterstitial messages arrive through MessageBroker.Default.
 */
using Advertisement.Msg;
using AdImpl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using ToastPlugin;
using UniRx;
using UnityEngine;

public class AdNetworkManager : Singleton<AdNetworkManager>
{
    public readonly BoolReactiveProperty EnableInterstitial = new BoolReactiveProperty(true);
    /// <summary>
    /// List order is the priority order: both Show methods pick the first network that has the
    /// needed ad loaded.
    /// </summary>
    private List<IAdNetwork> listAdNetworks = new List<IAdNetwork>();
    private CompositeDisposable compositeDisposableInterstitialCount = new CompositeDisposable();

    public IReadOnlyReactiveProperty<Boolean> IsLoadedInterstitial { get; private set; }
    public IReadOnlyReactiveProperty<Boolean> IsLoadedReward { get; private set; }

    public Boolean EnableAds
    {
        get { return listAdNetworks.Count > 0; }
    }


    [RuntimeInitializeOnLoadMethod]
    static void RuntimeInit()
    {
        Instance.Init();
    }

    private void Init()
    {
        var adAdmob = new AdAdmob();
        listAdNetworks.Add(adAdmob);

        // Networks must be in the list before this point, since the combined properties subscribe
        // to the list as it is now. CombineLatest waits until every network has emitted once, then
        // yields true while any of them has an ad loaded.
        IsLoadedInterstitial = listAdNetworks
                .Select(ads => ads.IsLoadedInterstitial)
                .CombineLatest()
                .Select(ads => ads.Any(x => x))
                .ToReadOnlyReactiveProperty();
        IsLoadedReward = listAdNetworks
            .Select(ads => ads.IsLoadedReward)
            .CombineLatest()
            .Select(ads => ads.Any(x => x))
            .ToReadOnlyReactiveProperty();
        listAdNetworks.ForEach(ad =>
        {
            ad.Init(() => AudioController.PauseMusic(), () => 
                AudioController.UnpauseMusic());
        });
        

        // Only a true value acts here, so a later false never turns interstitials back on.
        Singleton<UserDataManager>.Instance.PurchaseNoads
            .Where(value => value)
            .Subscribe(_ => { EnableInterstitial.Value = false; });

        RegisterMsg();
        // First applies any remote values already cached, then reapplies them on every Updated
        // event. A remote count replaces the default of 2 set by RegisterMsg.
        RemoteSettingsUpdated();
        RemoteSettings.Updated += RemoteSettingsUpdated;
        IsLoadedInterstitial.Subscribe(load => Debug.Log($"Interstitial ready : {load}"));
        IsLoadedReward.Subscribe(load => Debug.Log($"Reward ready : {load}"));
    }

    private void RemoteSettingsUpdated()
    {
        if (RemoteSettings.HasKey("interstitial_count"))
        {
            var value = RemoteSettings.GetInt("interstitial_count");
            InterstitialCount(value);
        }
        if (RemoteSettings.HasKey("ad_cfg"))
        {
            var strConfig = RemoteSettings.GetString("ad_cfg");
            // A malformed ad_cfg string is logged as a warning and otherwise ignored; the
            // interstitial count read above still takes effect.
            try
            {
                Debug.Log("ad_cfg : " + strConfig);
                var configs = JsonConvert.DeserializeObject<object[]>(strConfig);
                foreach (var config in configs)
                {
                    listAdNetworks.ForEach(ad => { ad.Setting(configs); });
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("ad_cfg : " + ex);
            }
        }
    }

    private void RegisterMsg()
    {
        InterstitialCount(2);
    }

    private void InterstitialCount(int pcount)
    {
        // Clearing disposes the previous counter, so only one is ever active. A count of 0 or less
        // leaves messages with no effect at all.
        compositeDisposableInterstitialCount.Clear();
        if (0 >= pcount)
        {
            return;
        }
        // Example with pcount 2 at level 4 or higher: Scan counts the messages 1, 2, and the
        // second one shows an interstitial. First then completes the sequence, and Repeat
        // resubscribes with the count back at zero, so every second message fires. The count
        // resets even when ShowInterstitialAD returns false. Messages received below level 4 still
        // add to the count.
        MessageBroker.Default.Receive<ConditionInterstitial>()
            .Select(_ => 1)
            .Scan((acc, current) => acc + current)
            .Where(count => Singleton<LocalGameMng>.Instance.CurrentLevel >= 4 && count >= pcount)
            .First()
            .Repeat()
            .Subscribe(_ => ShowInterstitialAD()).AddTo(compositeDisposableInterstitialCount);
    }

    /// <summary>
    /// When no network has a reward ad loaded, this shows a toast and returns false, and the
    /// callback is never called.
    /// </summary>
    public bool ShowRewardAd(Action _rewardCallBack)
    {
        foreach (var adNetwork in listAdNetworks)
        {
            if (adNetwork.IsLoadedReward.Value)
            {
                adNetwork.ShowRewardAd(_rewardCallBack);
                return true;
            }
        }
        ShowNotReadyReward();
        return false;
    }

    public bool ShowInterstitialAD()
    {
        Debug.Log("show InterstitialAD");
        // Checked before any network is asked, so buying no-ads blocks both counted and direct
        // interstitial calls.
        if (false == EnableInterstitial.Value)
        {
            return false;
        }
        foreach (var adNetwork in listAdNetworks)
        {
            if (adNetwork.IsLoadedInterstitial.Value)
            {
                adNetwork.ShowInterstitialAD();
                return true;
            }
        }
        return false;
    }

    public void ShowNotReadyReward()
    {
        ToastHelper.ShowToast("Ad not available. Please try again later.", false);
    }
}
