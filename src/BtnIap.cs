/*
 * Button that buys its serialized store item through IapManager. On success it plays BuyEffect
 * from _iconFrom to _iconTo and, when effects are on, a sound.
 */
using System;
using MelneVik.Iap;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnIap : MonoBehaviour
{
    [SerializeField]
    private eStoreType type;
    [SerializeField] 
    Transform _iconFrom;
    [SerializeField] 
    Transform _iconTo;
    private void Start()
    {
        // AddTo(this) disposes the click subscription when this component is destroyed.
        GetComponent<Button>().OnClickAsObservable()
            .Subscribe(_ =>
            {
                Singleton<IapManager>.Instance.Purchase(type, (bool result) =>
                {
                    // A failed purchase shows no effect and plays no sound.
                    if (!result) return;
                    BuyEffect.Effect(_iconFrom, _iconTo, null);
                    if (game.define.GLOBAL_SM.EFF_ON)
                        AudioController.Play(SOUND_TYPE.COMMON_EFF6);
                });
            }).AddTo(this);
    }
}
