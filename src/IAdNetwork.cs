using System;
using UniRx;

/// <summary>
/// One ad network, as AdNetworkManager uses it.
/// </summary>
public interface IAdNetwork
{
    IReadOnlyReactiveProperty<bool> IsLoadedInterstitial { get; }
    IReadOnlyReactiveProperty<bool> IsLoadedReward { get; }

    void Init(Action open, Action close);
    void Setting(object[] param);
    void ShowRewardAd(Action rewardCallBack);
    void ShowInterstitialAD();
}
