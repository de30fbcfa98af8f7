// Stand-in for the game's server (not the real one).
// Usage: GameServer PORT   (listens on http://127.0.0.1:PORT/ until killed)
using System;
using System.Threading;

namespace GameServerStub
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer PORT");
                return 2;
            }

            var server = new GameServer(port);
            server.Start();
            Console.WriteLine("stand-in game server listening on " + server.Url);

            var quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
            quit.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
