/*
 * Before the first scene loads, standalone macOS and Windows players get a 1280x800 window; other
 * platforms keep their default resolution.
 */
using UnityEngine;

public static class StandloneScreen
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void RuntimeInit()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            Screen.SetResolution(1280, 800, false);
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Screen.SetResolution(1280, 800, false);
        }
    }
}
