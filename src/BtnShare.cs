/*
 * Each click of the attached button passes a fixed store link and a title to
 * NativeShare.ShareWithText. AddTo ends the subscription with this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[RequireComponent(typeof(Button))]
public class BtnShare : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            NativeShare.ShareWithText("https://play.google.com/store/apps/details?id=com.dorteriaplay.alicesolitaire", "Alice Tripeaks");
        }).AddTo(this);
    }
}
