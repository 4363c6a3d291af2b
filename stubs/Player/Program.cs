// The host's entry point (plays the Unity player's part): starts the game, then reads commands, one a line, from
// standard input until `quit` or the end of input.
using System;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Start();
            Console.WriteLine("Commands: show, click NAME, send NAME METHOD, back, drag DY [SECONDS], wait SECONDS, scene NAME, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    break;
                var output = Host.Execute(line);
                if (output.Length > 0)
                    Console.WriteLine(output);
            }
            Host.Quit();
        }
    }
}
