/*
 * Gates a rewarded ad behind a cooldown and alternates its payout between jewels and coins. Show
 * hands a wrapped callback to AdNetworkManager. When the ad reports a reward, the caller's
 * callback runs first, while IsJewel still names the currency about to be paid. OnReward then
 * restarts the cooldown, pays, flips IsJewel and saves.
 */
using System;
using UniRx;

public class AdFreeCoinJewelManager : Singleton<AdFreeCoinJewelManager>
{
    private const int DelaySecond = 180;
    private const int RewardJewel = 5;
    private const int RewardCoin = 300;
    /// <summary>
    /// Starting at the current time makes Enabled true from the first check, before any ad has been
    /// watched.
    /// </summary>
    private readonly ReactiveProperty<DateTime> _nextTime = new ReactiveProperty<DateTime>(DateTime.Now);
    private readonly BoolReactiveProperty _isJewel = new BoolReactiveProperty(true);

    public IReadOnlyReactiveProperty<DateTime> NextTime
    {
        get { return _nextTime; }
    }

    public IReadOnlyReactiveProperty<Boolean> IsJewel
    {
        get { return _isJewel; }
    }

    public Boolean Enabled
    {
        get { return NextTime.Value <= DateTime.Now; }
    }

    public void Show(Action _rewardCallBack)
    {
        if (false == Enabled)
        {
            return;
        }

        Action action = () =>
        {
            if (_rewardCallBack != null)
            {
                _rewardCallBack();
            }
            OnReward();
        };
        Singleton<AdNetworkManager>.Instance.ShowRewardAd(action);
    }
    
    private void OnReward()
    {
        // Example: a reward at 12:00:00 sets NextTime to 12:03:00, and Enabled stays false until
        // then.
        _nextTime.Value = DateTime.Now + TimeSpan.FromSeconds(DelaySecond); 
        if (_isJewel.Value)
        {
            Singleton<UserDataManager>.Instance.Jewel += RewardJewel;
        }
        else
        {
            Singleton<UserDataManager>.Instance.Coin += RewardCoin;
        }

        _isJewel.Value = !_isJewel.Value;
        Singleton<UserDataManager>.Instance.Save();
    }
}
