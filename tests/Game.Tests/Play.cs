using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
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

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static int port;
    static (FieldInfo, object)[] pristine;

    /// <summary>Keeps the game's static state as it is before any test, to start each game from it.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Keep()
    {
        string prefs = Path.Combine(AppContext.BaseDirectory, "test-prefs.txt");
        Environment.SetEnvironmentVariable("NINJA_PREFS", prefs);
        File.Delete(prefs);
        pristine = new[] { typeof(Memory), typeof(Request), typeof(NetworkGlobal) }
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToArray();
    }

    /// <summary>A deep copy of plain data; engine objects and strings are shared.</summary>
    static object Copy(object o)
    {
        if (o == null || o is string || o is UnityEngine.Object || o.GetType().IsValueType) return o;
        if (o is Array a)
        {
            var c = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i)), i);
            return c;
        }
        if (o is System.Collections.IDictionary d)
        {
            var c = (System.Collections.IDictionary)Activator.CreateInstance(o.GetType());
            foreach (System.Collections.DictionaryEntry e in d) c[e.Key] = Copy(e.Value);
            return c;
        }
        if (o is System.Collections.IList l)
        {
            var c = (System.Collections.IList)Activator.CreateInstance(o.GetType());
            foreach (object e in l) c.Add(Copy(e));
            return c;
        }
        if (o.GetType().Assembly != typeof(Memory).Assembly) return o;
        var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
        for (Type t = o.GetType(); t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                f.SetValue(copy, Copy(f.GetValue(o)));
        return copy;
    }

    /// <summary>A new game: fresh game server data, relay and PlayerPrefs, then the start.</summary>
    public static void Start()
    {
        if (PhotonNetwork.IsConnected) PhotonNetwork.Disconnect();
        server?.Stop();
        relay?.Stop();
        port = FreePort();
        (server = new GameServer()).Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
        (relay = new RelayServer()).Start(0);
        Environment.SetEnvironmentVariable("NINJA_RELAY", "127.0.0.1:" + relay.Port);
        string prefs = Path.Combine(AppContext.BaseDirectory, "test-prefs.txt");
        Environment.SetEnvironmentVariable("NINJA_PREFS", prefs);
        File.Delete(prefs);
        Restart();
    }

    /// <summary>The game started again on the same servers and PlayerPrefs file, up to the login form.</summary>
    public static void Restart()
    {
        if (PhotonNetwork.IsConnected) PhotonNetwork.Disconnect();
        EngineHooks.Quit();
        EngineHooks.Reset();
        // A new process in all but name: the game's static state starts over.
        foreach (var (field, value) in pristine) field.SetValue(null, Copy(value));
        typeof(Memory).GetMethod("Demarrage", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        Request.AbsolutUrl = "http://127.0.0.1:" + port;
        Scene.Build();
        Until(() => Memory._TEXTES != null && Has(Memory._TEXTES[24]));
    }

    /// <summary>Steps frames until the condition holds, for at least that long in game time and in real time:
    /// the servers and the Photon clock run in real time, so each frame waits a little.</summary>
    public static void Until(Func<bool> condition, float seconds = 60)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (float t = 0; t < seconds || clock.Elapsed.TotalSeconds < seconds; t += 0.02f)
        {
            if (condition()) return;
            EngineHooks.Step();
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(condition(), "condition not met in " + seconds + " s of game and real time; screen: " + string.Join(" | ", EngineHooks.Controls));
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
        // A person skips the intro after the avatar the login asked for has come (the game's HUD shows it).
        Until(() => Memory.CurrentPage == Page.Intro && Has(Memory._TEXTES[313]) && Memory.avatar);
        Click(Memory._TEXTES[313]);
        Until(() => Memory.Interface1 && Memory.Interface1.isActiveAndEnabled && Has(Memory._TEXTES[255]));
        return Memory.Interface1;
    }

    /// <summary>A new start, then Play and the solo game (or the tutorial), until the player can act.</summary>
    public static FPSParams Solo(bool tutorial = false, string login = "sakura", string password = "cerisier")
    {
        Start();
        ToMainMenu(login, password);
        Click(Memory._TEXTES[261]);
        Click(Memory._TEXTES[tutorial ? 266 : 267]);
        FPSParams me = null;
        Until(() => Memory.PlayerOrigine && (me = Memory.PlayerOrigine.GetComponent<FPSParams>()).isControllable && Memory.Interface2 && Memory.Interface2.isInterfaceOk);
        return me;
    }

    /// <summary>The solo enemy IA0 once spawned, its AI off and its keys released, for a test to place it.</summary>
    public static FPSParams StillEnemy()
    {
        Until(() => GameObject.Find("IA0") && GameObject.Find("IA0").GetComponent<FPSParams>().isInstantiate);
        FPSParams ia = GameObject.Find("IA0").GetComponent<FPSParams>();
        ia.GetComponent<AI>().enabled = false;
        ia.frontStop(); ia.backStop(); ia.leftStop(); ia.rightStop(); ia.jumpStop(); ia.fire1Stop(); ia.fire2Stop();
        return ia;
    }
}
