/*
 * Shows or hides goTarget to follow AdNetworkManager.EnableInterstitial, including its current
 * value on subscribe, and stops when the component is destroyed.
 */
using UniRx;
using UnityEngine;

public class NoadsIconVisible : MonoBehaviour
{
    [SerializeField]
    GameObject goTarget;
	
    void Start()
    {
        Singleton<AdNetworkManager>.Instance.EnableInterstitial.Subscribe(value =>
        {
            if (goTarget == null)
                return;
            goTarget.SetActive(value);
        }).AddTo(this);
    }
}
