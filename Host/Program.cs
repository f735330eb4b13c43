// The start: the servers (unless running), the scene, then typed commands that step 0.02 s frames.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using PhotonServer;
using UnityEngine;

/// <summary>
/// Runs the game headless from console commands: it starts the servers if needed, builds the scene,
/// then reads one command per input line, and most commands step a frame afterwards.
/// </summary>
public static class Host
{
    /// <summary>
    /// An unset or non-numeric environment variable gives the fallback.
    /// </summary>
    static int Port(string name, int fallback) => int.TryParse(Environment.GetEnvironmentVariable(name), out int p) ? p : fallback;

    static bool Taken(int port)
    {
        // A successful local TCP connect means something already listens on the port, so this
        // process uses that server instead of starting its own.
        try { using var c = new TcpClient("127.0.0.1", port); return true; }
        catch (SocketException) { return false; }
    }

    static void Main()
    {
        int gamePort = Port("NINJA_GAMESERVER_PORT", 8765), relayPort = Port("NINJA_RELAY_PORT", 5055);
        GameServer game = null;
        RelayServer relay = null;
        // A server is created only when its port is free. Otherwise game or relay stays null, and
        // the null-conditional Stop calls at the end then stop only the servers started here.
        if (!Taken(gamePort)) (game = new GameServer()).Start(gamePort, Path.Combine(AppContext.BaseDirectory, "data"));
        if (!Taken(relayPort)) (relay = new RelayServer()).Start(relayPort);
        Console.WriteLine($"game server :{gamePort} ({(game != null ? "started" : "joined")}), relay :{relayPort} ({(relay != null ? "started" : "joined")})");

        // The hooks are attached before the scene is built, so its log lines and opened URLs
        // already reach the console.
        EngineHooks.Log += Print;
        EngineHooks.UrlOpened += url => Console.WriteLine("open url: " + url);
        Scene.Build();
        // One frame runs before the first command is read.
        EngineHooks.Step();

        string line;
        // The loop ends when the game requests a quit, when input ends, or when Run returns false
        // for quit.
        while (!EngineHooks.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A failing command, such as an unknown key name or a missing number, prints its
            // message, and the loop goes on.
            try { if (!Run(line.Trim())) break; }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        EngineHooks.Quit();
        relay?.Stop();
        game?.Stop();
    }

    /// <summary>
    /// The last line printed, and how many identical lines have followed it without being printed.
    /// </summary>
    static string last;
    static int repeats;

    /// <summary>Prints a log line; a run of identical lines is printed once with its count.</summary>
    static void Print(string line)
    {
        if (line == last) { repeats++; return; }
        // The count for a run shows only when a different line arrives to end it.
        if (repeats > 0) Console.WriteLine($"  (the line above {repeats} more times)");
        Console.WriteLine(last = line);
        repeats = 0;
    }

    /// <summary>Steps frames for that long, paced at real time so the servers' replies arrive as they would.</summary>
    static void Steps(float seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // n is the time in 20 ms frames, at least one: 1 s gives 50 steps, and 0.001 s still gives
        // 1.
        for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / 0.02f)); i < n; i++)
        {
            EngineHooks.Step();
            // After frame i the clock should read (i+1)*20 ms. When stepping ran slower than that,
            // there is no sleep, so later frames catch up.
            int ahead = (i + 1) * 20 - (int)clock.ElapsedMilliseconds;
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    /// <summary>
    /// The match ignores case, so "space" and "Space" both give KeyCode.Space; an unknown name
    /// throws.
    /// </summary>
    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // The first word is the command and the rest is its argument; a holds the argument's words
        // for the numeric commands.
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1);
        string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (cmd)
        {
            case "quit": return false;
            // An empty line or one starting with "# " only steps a frame.
            case "": case "#": break;
            // screen steps first so the listed state is current, and it returns without the
            // trailing step.
            case "screen":
                EngineHooks.Step();
                foreach (GuiControl c in EngineHooks.Controls.Where(c => c.Kind != "Texture")) Console.WriteLine("  " + c);
                foreach (FPSParams p in UnityEngine.Object.FindObjectsOfType<FPSParams>())
                    Console.WriteLine($"  {(p.gameObject == Memory.PlayerOrigine ? "you" : (p.AISpecial ? "boss " : "ninja ") + p.name)} at {p.transform.position}, facing {p.transform.eulerAngles.y:0}°, {p.ArmeActuelle}{(p.isControllable ? "" : ", not controllable")}{(p.gameObject != Memory.PlayerOrigine ? ", life " + p.vieActuelle : "")}");
                if (RenderSettings.fog) Console.WriteLine($"  fog {RenderSettings.fogStartDistance:0}-{RenderSettings.fogEndDistance:0}{(RenderSettings.fogEndDistance < 100 ? " (under water)" : "")}");
                foreach (ExtendedFlycam f in UnityEngine.Object.FindObjectsOfType<ExtendedFlycam>())
                    Console.WriteLine($"  {(f.gameObject == Memory.PlayerOrigine ? "you" : "spectator " + f.name)} (fly camera) at {f.transform.position}, facing {f.transform.eulerAngles.y:0}°");
                if (Memory.partie == (int)GameMode.RELIQUE && Memory.ParcheminOrigine) Console.WriteLine($"  relic at {Memory.ParcheminOrigine.transform.position}{(Memory.parcheminOwner != 0 ? ", held by " + Memory.parcheminOwner : "")}");
                foreach (CTFBase b in new[] { Memory.Base01, Memory.Base02 }.Where(b => b && b.drapeauTransform && b.isActiveAndEnabled))
                    Console.WriteLine($"  flag of team {b.groupe} at {b.drapeauTransform.position}, {(b.drapeauJoueur != null ? "carried by " + b.drapeauJoueur.transform.name : b.drapeauIn ? "at its base" : "dropped")}");
                // A clone counts as a jutsu when its name without the 7-character "(Clone)" suffix
                // is a Jutsu table key, or when it is named Pic(Clone). Repeats are counted, e.g.
                // "jutsu Boule x2".
                foreach (var g in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)") && Prefabs.Table.ContainsKey("Jutsu/" + n[..^7]) || n == "Pic(Clone)").GroupBy(n => n[..^7]))
                    Console.WriteLine($"  jutsu {g.Key}{(g.Count() > 1 ? " x" + g.Count() : "")}");
                foreach (SmoothFollow f in UnityEngine.Object.FindObjectsOfType<SmoothFollow>())
                    Console.WriteLine($"  death camera following {(f.target ? f.target.name : "nothing")}");
                foreach (Bonus b in UnityEngine.Object.FindObjectsOfType<Bonus>().Where(b => b.spawnFromNMI))
                    Console.WriteLine($"  dropped crate {b.transform.Find("Armature").tag} at {b.transform.position}");
                if (Memory.Mission)
                    Console.WriteLine($"  mission {Memory.Mission.Type}: {Memory.Mission.Duration:0} s left, checkpoints {Memory.Mission.numCheckPoint}/{Memory.Mission.totalCheckPoint}");
                foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.enabled && t.text != ""))
                    Console.WriteLine($"  HUD {t.name} \"{t.text}\"");
                foreach (UnityEngine.UI.Image i in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().Where(i => i.enabled && i.name.StartsWith("Barre")))
                    Console.WriteLine($"  HUD {i.name} width {i.GetComponent<RectTransform>().sizeDelta.x:0}/96");
                foreach (UnityEngine.UI.Image i in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().Where(i => i.enabled && i.name == "Avatar" && i.sprite && i.sprite.texture))
                {
                    Texture2D t = i.sprite.texture;
                    // The avatar is reported by its middle pixel, with each channel on a 0 to 255
                    // scale.
                    Color c = t.GetPixel(t.width / 2, t.height / 2);
                    Console.WriteLine($"  HUD Avatar {t.width}x{t.height}, middle colour {c.r * 255:0},{c.g * 255:0},{c.b * 255:0}");
                }
                return true;
            case "click":
                // A trailing " #N" selects among controls with the same text: "click OK #2" passes
                // text "OK" and n = 2; without it n stays 0.
                int n = 0, hash = arg.LastIndexOf(" #");
                if (hash > 0 && int.TryParse(arg.Substring(hash + 2), out n)) arg = arg.Substring(0, hash);
                if (!EngineHooks.Click(arg, n)) Console.WriteLine($"no enabled control \"{arg}\"");
                break;
            case "type":
                // "type #3 abc" types abc into field 3; without a leading #number, the whole
                // argument is typed.
                if (a.Length > 0 && a[0].StartsWith("#") && int.TryParse(a[0].Substring(1), out int field)) EngineHooks.TypeInto(field, arg.Substring(a[0].Length).TrimStart());
                else EngineHooks.Type(arg);
                break;
            case "key":
                // The key goes down for exactly one frame and is released before the trailing
                // step.
                EngineHooks.KeyDown(Key(arg));
                EngineHooks.Step();
                EngineHooks.KeyUp(Key(arg));
                break;
            case "hold":
                EngineHooks.KeyDown(Key(a[0]));
                // hold keeps the key down for paced real time: "hold W 1" spans 50 frames.
                Steps(F(1));
                EngineHooks.KeyUp(Key(a[0]));
                break;
            case "down":
                EngineHooks.KeyDown(Key(arg));
                break;
            case "up":
                EngineHooks.KeyUp(Key(arg));
                break;
            case "mouse":
                EngineHooks.MouseMove(F(0), F(1));
                break;
            case "wheel":
                // The wheel value lasts one frame, then goes back to 0.
                EngineHooks.SetAxis("Mouse ScrollWheel", F(0));
                EngineHooks.Step();
                EngineHooks.SetAxis("Mouse ScrollWheel", 0);
                break;
            case "slider":
                // The slider number is truncated to an int.
                if (!EngineHooks.SetSlider((int)F(0), F(1))) Console.WriteLine($"no slider #{a[0]}");
                break;
            case "wait":
                // wait has already stepped every frame, so it skips the trailing step.
                Steps(F(0));
                return true;
            default:
                Console.WriteLine("commands: screen, click TEXT [#N], type [#FIELD] TEXT, key NAME, hold NAME SECONDS, down NAME, up NAME, mouse DX DY, wheel D, slider N VALUE, wait SECONDS, quit");
                break;
        }
        // Every other command ends with one more frame so that its input is processed.
        EngineHooks.Step();
        return true;
    }
}
