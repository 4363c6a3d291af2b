using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Setup
    {
        // The game keeps its state in statics and PlayerPrefs: one temporary data folder, and one start of the
        // program, for the whole run, before any test sets the state it needs.
        [ModuleInitializer]
        internal static void Init()
        {
            var dir = Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYER_DATA_PATH", dir);
            Player.Host.Start();
        }
    }
}
