// The game server stand-in's entry point: listens at GAME_SERVER_URL (by default http://localhost:18080/, as
// game.define.URL) until Ctrl-C; LATEST_VERSION sets the newest client version (115, the client's, by default), and
// EVENTS=1 runs the server's events.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new Server();
            // LATEST_VERSION: a newer version than the client's makes the server offer the update.
            if (int.TryParse(Environment.GetEnvironmentVariable("LATEST_VERSION"), out var latest))
                server.LatestVersion = latest;
            server.Events = Environment.GetEnvironmentVariable("EVENTS") == "1";
            server.Answered = (path, answer) => Console.WriteLine("[GameServer] " + path + ": " + answer);
            server.Start(game.define.URL.BASE);
            Console.WriteLine("[GameServer] listening at " + game.define.URL.BASE + " (signed key " + server.SignedKey + ")");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
        }
    }
}
