/*
 * Runs the daily bonus popup. The close button grants 3000 coins straight away. The OK button
 * first shows a rewarded ad, and inside the ad's callback it adds 5 jewels and then grants the
 * same coins. Every grant stamps AttenDateTime with the current time, saves, plays the effect and
 * an optional sound, and hides both daily bonus popup variants. The back button is turned off
 * while the popup is enabled.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour
{
    private const int Coin = 3000;
    private const int Jewel = 5;

    [SerializeField] private Button _btnOk;
    [SerializeField] private Button _btnClose;

    [SerializeField] private Transform _effCoin;
    [SerializeField] private Transform _effJewel;

    [SerializeField] private Text _textCoin;
    [SerializeField] private Text _textJewel;

    private void Start()
    {
        if (_btnOk != null)
        {
            _btnOk.OnClickAsObservable().Subscribe(_ => { OnBonus(); }).AddTo(this);
        }

        if (_btnClose != null)
        {
            _btnClose.OnClickAsObservable().Subscribe(_ => { OnCoin(); }).AddTo(this);
        }

        if (_textCoin != null)
        {
            // NumToString groups digits, so in an English culture this shows "3,000".
            _textCoin.text = string.Format("{0}", 3000.NumToString());
        }

        if (_textJewel != null)
        {
            _textJewel.text = string.Format("X {0}", 5.NumToString());
        }
    }

    private void OnBonus()
    {
        Singleton<AdNetworkManager>.Instance.ShowRewardAd(() =>
        {
            // Jewels are only added if the ad callback runs. OnCoin then saves them together with
            // the coins.
            Singleton<UserDataManager>.Instance.Jewel += 5;

            BuyEffect.EffectSelf(this._effJewel);

            OnCoin();
        });
    }

    private void OnCoin()
    {
        // Both the close path and the ad path reach this point, so the time is recorded however
        // the bonus was taken.
        Singleton<UserDataManager>.Instance.AttenDateTime.Value = DateTime.Now;
        Singleton<UserDataManager>.Instance.Coin += 3000;
        Singleton<UserDataManager>.Instance.Save();

        if (game.define.GLOBAL_SM.EFF_ON)
        {
            AudioController.Play(SOUND_TYPE.COMMON_EFF6);
        }

        BuyEffect.EffectSelf(this._effCoin);
        // Both variants are hidden, whichever one is currently shown.
        Singleton<LobbyUIManager>.Instance.Hide(eLobbyUI.DailyBonus);
        Singleton<LobbyUIManager>.Instance.Hide(eLobbyUI.DailyBonusOsx);
    }

    private void OnEnable()
    {
        // Turning the back button off here and back on in OnDisable means it stays unavailable
        // only while this popup is active.
        DoozyUI.UIManager.DisableBackButton();
    }

    private void OnDisable()
    {
        DoozyUI.UIManager.EnableBackButton();
    }
}
