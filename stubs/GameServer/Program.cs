// Stand-in for the game's web server: the console start (port from NINJA_GAMESERVER_PORT, data folder from the first argument).
using System;
using System.IO;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable("NINJA_GAMESERVER_PORT"), out int p) ? p : 8765;
        string data = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data");
        GameServer server = new GameServer();
        server.Start(port, data);
        Console.WriteLine("Game server on http://127.0.0.1:" + port + "/ (data: " + data + ")");
        ManualResetEventSlim done = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
        done.Wait();
        server.Stop();
    }
}
