/*
 * Trades jewels for coins on each click of the attached button. When CommonUtil.UseJwel(_jewel,
 * true) returns true, _coin is added to the user's coins and saved. A purchase effect then runs
 * from _from to _to, and a sound plays if effects are on.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnBuyCoin : MonoBehaviour
{
    [SerializeField]
    private int _jewel;

    [SerializeField]
    private int _coin;

    [SerializeField]
    private Transform _from;

    [SerializeField]
    private Transform _to;

    void Start()
    {
        this.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            this.OnClick();

        }).AddTo(this);
    }

    private void OnClick()
    {
        if (CommonUtil.UseJwel(_jewel, true))
        {
            Singleton<UserDataManager>.Instance.Coin += _coin;
            // Saving right after the increment means the new balance is written even if the effect
            // or sound fails.
            Singleton<UserDataManager>.Instance.Save();

            BuyEffect.Effect(_from, _to, null);

            if (game.define.GLOBAL_SM.EFF_ON)
            {
                AudioController.Play(SOUND_TYPE.COMMON_EFF6);
            }
        }
    }
}
