/*
 * Opens the privacy policy page in the system browser when the attached Button is clicked. The
 * subscription is tied to this component's lifetime.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnPrivacy : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>()
            .OnClickAsObservable()
            .Subscribe(_ => { Application.OpenURL("https://games.example/app/policy/privacy.html"); })
            .AddTo(this);
    }
}
