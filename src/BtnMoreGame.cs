/*
 * Each click of the attached button opens a fixed store page through Application.OpenURL. The
 * subscription ends when this component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[RequireComponent(typeof(Button))]
public class BtnMoreGame : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=DorteRia+Play");
            
        }).AddTo(this);
    }
}
