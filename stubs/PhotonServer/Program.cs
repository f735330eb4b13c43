// Stand-in for Photon's cloud: starts the relay on 127.0.0.1:$NINJA_RELAY_PORT (default 5055).
using System;
using System.Threading;

namespace PhotonServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("NINJA_RELAY_PORT"), out var p) ? p : 5055;
            var server = new RelayServer();
            server.Start(port);
            Console.WriteLine("Photon relay listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
