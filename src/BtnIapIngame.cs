/*
 * Buys its store item through IapManager when something calls the public OnClick. On success it
 * refreshes Game.topJewelSetting and plays a sound when effects are on.
 */
using MelneVik.Iap;
using game.define;
using UnityEngine;

public class BtnIapIngame : MonoBehaviour
{
    [SerializeField]
    private eStoreType type;

    public void OnClick()
    {
        Singleton<IapManager>.Instance.Purchase(type, result =>
        {
            if (!result)
                return;
            Game.topJewelSetting();
            if (GLOBAL_SM.EFF_ON && result)
                AudioController.Play(SOUND_TYPE.COMMON_EFF6);
        });
    }
}
