/*
 * Keeps the coin and jewel labels in step with GLOBAL_SM. Calling Change publishes a private
 * message, and every live instance rereads both counts when it arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;


public class TextJewelCoin : MonoBehaviour
{
    [SerializeField]
    private Text _textCoin;

    [SerializeField]
    private Text _textJewel;

    public static void Change()
    {
        MessageBroker.Default.Publish(new ChangeValue());
    }

    private class ChangeValue
    {
    }

    private void Start()
    {
        MessageBroker.Default.Receive<ChangeValue>().Subscribe(_ => OnChanged()).AddTo(this);
        // Fills the labels at once, since no message may come before the first change.
        OnChanged();
    }

    private void OnChanged()
    {
        _textJewel.text = game.define.GLOBAL_SM.JewelCnt.NumToString();
        _textCoin.text = game.define.GLOBAL_SM.coinCnt.NumToString();
    }
}
