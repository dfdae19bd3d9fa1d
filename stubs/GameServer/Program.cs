// Stand-in for the game's server (not the server): serves on 127.0.0.1 at the port given, until stopped.
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new GameServer();
            server.Start(int.Parse(args[0]));
            Console.WriteLine("game server stand-in on http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
