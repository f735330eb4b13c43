using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Photon.Pun;
using PhotonServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the Host's scene as a person would: fresh servers, then typed commands and clicks.</summary>
public static class Play
{
    static GameServer server;
    static RelayServer relay;

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>A new game: fresh game server data, relay, PlayerPrefs and scene.</summary>
    public static void Start()
    {
        if (PhotonNetwork.IsConnected) PhotonNetwork.Disconnect();
        server?.Stop();
        relay?.Stop();
        int port = FreePort();
        (server = new GameServer()).Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
        (relay = new RelayServer()).Start(0);
        Environment.SetEnvironmentVariable("NINJA_RELAY", "127.0.0.1:" + relay.Port);
        Request.AbsolutUrl = "http://127.0.0.1:" + port;
        string prefs = Path.Combine(AppContext.BaseDirectory, "test-prefs.txt");
        Environment.SetEnvironmentVariable("NINJA_PREFS", prefs);
        File.Delete(prefs);
        EngineHooks.Reset();
        Scene.Build();
        Until(() => Memory._TEXTES != null && Has(Memory._TEXTES[24]));
    }

    /// <summary>Steps frames until the condition holds; the servers answer in real time, so each frame waits a little.</summary>
    public static void Until(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds / 0.02f; i++)
        {
            if (condition()) return;
            EngineHooks.Step();
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(condition(), "condition not met in " + seconds + " s of game time");
    }

    public static void Wait(float seconds) => Until(() => false || (seconds -= 0.02f) <= 0, seconds + 1);

    public static void Run(string command) => Assert.True(Host.Run(command));

    public static bool Has(string text) => EngineHooks.Controls.Any(c => c.Text == text);

    public static void Click(string text, int index = 0)
    {
        Until(() => EngineHooks.Controls.Any(c => c.Text == text && c.Enabled));
        Assert.True(EngineHooks.Click(text, index));
        EngineHooks.Step();
    }

    public static void Login(string login, string password)
    {
        EngineHooks.TypeInto(0, login);
        EngineHooks.Step();
        EngineHooks.TypeInto(1, password);
        EngineHooks.Step();
        Click(Memory._TEXTES[24]);
    }

    /// <summary>Logs in with an account that has a class, skips the intro and waits for the main menu.</summary>
    public static Interface1 ToMainMenu(string login = "sakura", string password = "cerisier")
    {
        Login(login, password);
        Until(() => Memory.CurrentPage == Page.Intro);
        Click(Memory._TEXTES[313]);
        Until(() => Memory.Interface1 && Memory.Interface1.isActiveAndEnabled);
        return Memory.Interface1;
    }
}
