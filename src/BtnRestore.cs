/*
 * Button whose click asks IapManager to restore earlier purchases; the click subscription ends
 * with the component.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnRestore : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().OnClickAsObservable()
            .Subscribe(_ =>
            {
                OnClick();
            }).AddTo(this);
    }

    void OnClick()
    {
        Singleton<IapManager>.Instance.Restore();
    }
}
