/*
 * Keeps the music and effect switches in PlayerPrefs as 0 or 1 ints. At startup it loads them into
 * GLOBAL_SM and DoozyUI's UIManager, and Save writes them back.
 */
using UnityEngine;

public static class SoundHelper
{
    const string sound_bg = "sound_bg";
    const string sound_eff = "sound_eff";

    [RuntimeInitializeOnLoadMethod]
    static void Load()
    {
        // A missing key defaults to 1, so sound starts on for a fresh install; any nonzero stored
        // value reads as on.
        game.define.GLOBAL_SM.BG_ON = PlayerPrefs.GetInt(sound_bg, 1) != 0;
        game.define.GLOBAL_SM.EFF_ON = PlayerPrefs.GetInt(sound_eff, 1) != 0;
        
        DoozyUI.UIManager.Instance.isMusicOn = game.define.GLOBAL_SM.BG_ON;
        DoozyUI.UIManager.Instance.isSoundOn = game.define.GLOBAL_SM.EFF_ON;
    }

    public static void Save()
    {
        PlayerPrefs.SetInt(sound_bg, game.define.GLOBAL_SM.BG_ON ? 1 : 0);
        PlayerPrefs.SetInt(sound_eff, game.define.GLOBAL_SM.EFF_ON ? 1 : 0);
        // Flushes to disk immediately rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }
}
