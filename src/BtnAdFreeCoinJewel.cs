/*
 * Drives the free coin/jewel ad button. A timer refreshes the button four times a second, and a
 * click starts the rewarded ad only once the cooldown has ended. Each refresh shows the icon of
 * the next reward, shows the countdown label while the button is disabled, and enables the shine
 * effects only while it is enabled. The reward callback plays a sound and an effect at the paid
 * currency's icon. It reads IsJewel before the manager flips it.
 */
using Coffee.UIExtensions;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnAdFreeCoinJewel : MonoBehaviour
{
    [SerializeField]
    private GameObject _goLabelBox;
    [SerializeField]
    private Text _textTime;
    [SerializeField]
    private GameObject _goCoin;
    [SerializeField]
    private GameObject _goJewel;
    [SerializeField]
    private Transform _transCoin;
    [SerializeField]
    private Transform _transJewel;
    [SerializeField]
    private ShinyEffectForUGUI[] _arrShinyEffect;

    void Start()
    {
        // StartWith triggers one refresh immediately instead of after the first quarter second.
        // AddTo ends both subscriptions when this object is destroyed.
        Observable.Interval(TimeSpan.FromSeconds(0.25))
            .StartWith(-1L)
            .Subscribe(_ => Reflash())
            .AddTo(this);
        GetComponent<Button>().OnClickAsObservable()
            .Where(_ => Singleton<AdFreeCoinJewelManager>.Instance.Enabled)
            .Subscribe(_ => OnClick())
            .AddTo(this);
    }

    private void OnClick()
    {
        Singleton<AdFreeCoinJewelManager>.Instance.Show(() =>
        {
            if (game.define.GLOBAL_SM.EFF_ON)
            {
                AudioController.Play(SOUND_TYPE.COMMON_EFF6);
            }
            var transParent = Singleton<AdFreeCoinJewelManager>.Instance.IsJewel.Value
                ? _transJewel
                : _transCoin;
            if (null != transParent)
            {
                BuyEffect.EffectSelf(transParent);
            }
        });
    }

    private void Reflash()
    {
        var enabled = Singleton<AdFreeCoinJewelManager>.Instance.Enabled;
        var isJewel = Singleton<AdFreeCoinJewelManager>.Instance.IsJewel.Value;
        // Example: 95 seconds left formats as 01:35. Hours are dropped, which fits the
        // three-minute cooldown.
        var time = Singleton<AdFreeCoinJewelManager>.Instance.NextTime.Value - DateTime.Now;
        if (null != _goCoin)
        {
            _goCoin.SetActive(!isJewel);
        }
        if (null != _goJewel)
        {
            _goJewel.SetActive(isJewel);
        }
        if (null != _goLabelBox)
        {
            _goLabelBox.SetActive(!enabled);
        }
        _textTime.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        foreach (var item in _arrShinyEffect)
        {
            item.enabled = enabled;
        }
    }
}
