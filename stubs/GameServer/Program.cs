// The game server stand-in's entry point: listens at GAME_SERVER_URL (by default http://localhost:18080/, as
// game.define.URL) until Ctrl-C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new Server();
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
