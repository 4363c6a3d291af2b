/*
 * Binds a DoozyUI toggle to the sound effect setting, updating GLOBAL_SM.EFF_ON, UIManager and the
 * on and off visuals. It changes no playback and saves through SoundHelper on user clicks.
 */
using UniRx;
using UnityEngine;

[RequireComponent(typeof(DoozyUI.UIToggle))]
public class ToggleEff : MonoBehaviour
{
    [SerializeField] private GameObject _goOn;

    [SerializeField] private GameObject _goOff;

    DoozyUI.UIToggle _toggle;

    void Start()
    {
        _toggle = GetComponent<DoozyUI.UIToggle>();

        _toggle.Toggle.onValueChanged.AsObservable()
               .Subscribe(OnToggle)
               .AddTo(this);

        // Applied after subscribing so the saved setting can update the visuals at start.
        _toggle.IsOn = game.define.GLOBAL_SM.EFF_ON;

        // Saves on a click in either direction, but not on value changes made in code.
        _toggle.OnClickToggleOff.AsObservable()
               .Merge(_toggle.OnClickToggleOn.AsObservable())
               .Subscribe(_ => Save())
               .AddTo(this);
    }

    void OnToggle(bool on)
    {
        game.define.GLOBAL_SM.EFF_ON = on;
        DoozyUI.UIManager.Instance.isSoundOn = on;

        _goOn?.SetActive(on);
        _goOff?.SetActive(!on);
    }

    void Save()
    {
        SoundHelper.Save();
    }
}
