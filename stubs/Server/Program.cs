// The web server (and master server) stand-in's start: `dotnet run --project stubs/Server -- [--port N] [--data FILE]`; it runs until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LaneGame", "Server.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataPath = args[i + 1];
            }
            var server = new Server(dataPath, Console.Out);
            server.Start(port);
            Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/, data in " + Path.GetFullPath(dataPath));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
