// Stand-in for AudioController (ClockStone's Audio Toolkit, a Unity asset-store package): prints what is played
// and keeps the music state (what plays, and whether it is paused).
using System;

public static class AudioController
{
    public static string CurrentMusic { get; private set; }

    public static bool IsMusicPaused { get; private set; }

    public static void Play(string audioID)
    {
        Console.WriteLine("[Audio] play " + audioID);
    }

    public static void Stop(string audioID)
    {
        if (CurrentMusic == audioID)
            CurrentMusic = null;
        Console.WriteLine("[Audio] stop " + audioID);
    }

    public static void PlayMusic(string audioID)
    {
        CurrentMusic = audioID;
        IsMusicPaused = false;
        Console.WriteLine("[Audio] music " + audioID);
    }

    public static void StopMusic()
    {
        CurrentMusic = null;
        Console.WriteLine("[Audio] music stopped");
    }

    public static void PauseMusic()
    {
        IsMusicPaused = true;
    }

    public static void UnpauseMusic()
    {
        IsMusicPaused = false;
    }
}
