/*
 * Binds a DoozyUI toggle to the background music setting. Value changes update GLOBAL_SM.BG_ON and
 * UIManager, swap the on and off visuals, and start or stop the lobby music. User clicks persist
 * the setting through SoundHelper.
 */
using UniRx;
using UnityEngine;

[RequireComponent(typeof(DoozyUI.UIToggle))]
public class ToggleBGM : MonoBehaviour
{
    [SerializeField]
    private GameObject _goOn;
    [SerializeField]
    private GameObject _goOff;

    DoozyUI.UIToggle _toggle;
    
    void Start()
    {
        _toggle = GetComponent<DoozyUI.UIToggle>();
        
        _toggle.Toggle.onValueChanged.AsObservable()
               .Subscribe(OnToggle)
               .AddTo(this);

        // Set after the subscription so the stored value can drive OnToggle at startup.
        _toggle.IsOn = game.define.GLOBAL_SM.BG_ON;
        
        // Only click events save, so value changes made in code are not written to PlayerPrefs.
        _toggle.OnClickToggleOff.AsObservable()
               .Merge(_toggle.OnClickToggleOn.AsObservable())
               .Subscribe(_ => Save())
               .AddTo(this);
    }

    void OnToggle(bool on)
    {
        game.define.GLOBAL_SM.BG_ON = on;
        DoozyUI.UIManager.Instance.isMusicOn = on;
        
        _goOn?.SetActive(on);
        _goOff?.SetActive(!on);

        if (on)
        {
            AudioController.PlayMusic(SOUND_TYPE.LOBBY_BGM);
        }
        else
        {
            AudioController.StopMusic();
        }
    }
    
    void Save()
    {
        SoundHelper.Save();
    }
}
