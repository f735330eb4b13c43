using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A second real game (the Host in a child process) joined to the test's servers: commands on its stdin, its output lines read back.</summary>
public sealed class SecondPlayer : IDisposable
{
    readonly Process process;
    readonly List<string> lines = new();
    int read;

    /// <summary>Starts after Play.Start (it takes the servers' addresses from the fixture).</summary>
    public SecondPlayer(string name = "second")
    {
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppContext.BaseDirectory };
        string relay = Environment.GetEnvironmentVariable("NINJA_RELAY"), prefs = Path.Combine(AppContext.BaseDirectory, name + "-prefs.txt");
        File.Delete(prefs);
        info.Environment["NINJA_RELAY"] = relay;
        info.Environment["NINJA_RELAY_PORT"] = relay.Substring(relay.LastIndexOf(':') + 1);
        info.Environment["NINJA_GAMESERVER_URL"] = Request.AbsolutUrl;
        info.Environment["NINJA_GAMESERVER_PORT"] = new Uri(Request.AbsolutUrl).Port.ToString();
        info.Environment["NINJA_PREFS"] = prefs;
        process = Process.Start(info);
        DataReceivedEventHandler add = (_, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        process.OutputDataReceived += add;
        process.ErrorDataReceived += add;
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        Expect("game server");
    }

    /// <summary>Every line the second game printed so far.</summary>
    public string[] Lines { get { lock (lines) return lines.ToArray(); } }

    /// <summary>Sends Host commands (screen, click, type, key, hold, wait...).</summary>
    public void Send(params string[] commands)
    {
        foreach (string c in commands) process.StandardInput.WriteLine(c);
    }

    /// <summary>Waits for an output line after the last one expected that holds the text; returns it.</summary>
    public string Expect(string text, float seconds = 30)
    {
        string found = null;
        Until(() =>
        {
            lock (lines)
                for (; read < lines.Count; read++)
                    if (lines[read].Contains(text)) { found = lines[read++]; return true; }
            return false;
        }, seconds, $"the second game did not print \"{text}\"");
        return found;
    }

    /// <summary>Steps the test's own game at real-time pace (as the second game runs) until the condition holds.</summary>
    public void Until(Func<bool> condition, float seconds = 30, string what = "condition not met")
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds && !process.HasExited, what + "; the second game printed:\n" + string.Join("\n", Lines.TakeLast(40)));
            EngineHooks.Step();
            System.Threading.Thread.Sleep(20);
        }
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill(true);
        process.Dispose();
    }
}
