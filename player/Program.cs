// The start: stands in for the Unity player. Opens the first scene and reads one command a line.
using System;

namespace GamePlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(Console.Out);
            host.Start(args.Length > 0 ? args[0] : null);
            string line;
            while (!host.Ended && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
            return 0;
        }
    }
}
