// Plain stand-in of the game's web server, answering from memory: the command line entry.
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        // --port N (default 5080), --news TEXT, --version V, --password P; runs until killed.
        public static void Main(string[] args)
        {
            int port = 5080;
            string news = GameServer.DefaultNews, version = GameServer.DefaultVersion, password = GameServer.DefaultPassword;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--news": news = args[i + 1]; break;
                    case "--version": version = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return;
                }
            }
            GameServer server = new GameServer(port, news, version, password);
            server.Start();
            Console.WriteLine("Game server stand-in listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
