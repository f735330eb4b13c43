using System;
using System.IO;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

/// <summary>The online game modes (free-for-all, teams, timed round, relic, flags) and the boss, sakura hosting and hanzo (a second game) joining.</summary>
public class ModesTests
{
    static string T(int i) => Memory._TEXTES[i];
    static FPSParams Me => Memory.PlayerOrigine.GetComponent<FPSParams>();
    static FPSParams Other => UnityEngine.Object.FindObjectsOfType<FPSParams>().Single(p => p.gameObject != Memory.PlayerOrigine && !p.AISpecial);
    static int Id(FPSParams p) => Mathf.RoundToInt(Cure.deObfuscate(p.id));
    static double Xp => Convert.ToDouble(Cure.decryptAES(Memory.xp));
    static bool Chat(string text) => Memory.ListChat.Any(c => c != null && c.texte.Contains(text));

    /// <summary>sakura creates a room of the game type labelled T[type] (after the form's extra clicks); hanzo joins it.</summary>
    static SecondPlayer Room(int type, params string[] form) => Room(null, type, form);

    /// <summary>The same after an earlier room of both (its second game given), which both leave first.</summary>
    static SecondPlayer Room(SecondPlayer earlier, int type, params string[] form)
    {
        if (earlier == null)
        {
            Play.ToMainMenu();
            Play.Click(T(261));
            Play.Click(T(268));
        }
        else
        {
            Play.Run("key Escape");
            Play.Click(T(292));
        }
        Play.Until(() => PhotonNetwork.NetworkClientState == Photon.Realtime.ClientState.JoinedLobby && Play.Has(T(238)));
        Play.Click(T(238));
        Play.Until(() => Play.Has(T(234)));
        if (!Play.Has(T(type)))
        {
            Play.Click(T(217));
            Play.Click(T(type));
        }
        foreach (string click in form) Play.Click(click);
        Play.Click(T(234));
        Play.Until(() => PhotonNetwork.InRoom && Memory.PlayerOrigine && Me.isInstantiate);
        var second = earlier ?? new SecondPlayer();
        if (earlier == null)
            second.Send("wait 2", "type #0 hanzo", "type #1 shuriken", "click Connexion", "wait 3", "click Skip", "wait 2", "click Play", "click Online game");
        else
            second.Send("key Escape", "click Quit to the menu");
        second.Send("wait 3", "click Join", "wait 4", "screen");
        second.Expect("ninja ");
        Play.Until(() => Memory.NumJoueur >= 2 && Other.isInstantiate && Time.time > Math.Max(Me.TimeRespawn, Other.TimeRespawn) + 3);
        return second;
    }

    static void GoTo(FPSParams p, Vector3 at)
    {
        p.DoTeleport(at);
        Play.Wait(0.3f);
    }

    /// <summary>Comes into a trigger at that point from afar, so it is entered even if the player stood in it.</summary>
    static void Touch(FPSParams p, Vector3 at)
    {
        GoTo(p, new Vector3(0, 1, -150));
        GoTo(p, at);
    }

    /// <summary>The lines of a fresh screen of the second game.</summary>
    static string[] Screen(SecondPlayer second)
    {
        int from = second.Lines.Length;
        second.Send("wait 0.3", "screen", "end");
        second.Expect("commands:");
        return second.Lines.Skip(from).ToArray();
    }

    /// <summary>Asks the second game for its screen until a line holds the text (or passes the test).</summary>
    static void Sees(SecondPlayer second, string text, Func<string, bool> line = null)
    {
        string[] last = null;
        for (int i = 0; i < 40; i++)
            if ((last = Screen(second)).Any(line ?? (l => l.Contains(text)))) return;
        Assert.Fail($"the second game does not show {text}:\n" + string.Join("\n", last));
    }

    /// <summary>The position in a screen line "... at (x, y, z), ...".</summary>
    static Vector3 At(string line)
    {
        float[] v = line.Substring(line.IndexOf(" at (") + 5).Split(')')[0].Split(", ").Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    [Fact]
    public void FreeForAllHasNoTeamsSoEveryHitCounts()
    {
        Play.Start();
        using var second = Room(217);
        FPSParams me = Me, hanzo = Other;
        Assert.Equal(0, Memory.groupe);
        Assert.Equal(0, hanzo.groupe);
        Assert.False(hanzo.IsSameTeam(me));
        hanzo.RemovePtsVie(10, me.gameObject, "Kunai");
        Assert.True(hanzo.vieActuelle < hanzo.vieFinal);
        Sees(second, "TexteVie \"3");
    }

    [Fact]
    public void TeamsAreSetOnJoiningColouredAndSwitchedAndTeammatesCannotHurt()
    {
        Play.Start();
        using var first = Room(217);
        var second = Room(first, 218);
        FPSParams me = Me, hanzo = Other;
        // The first in is team 2 (blue), the second team 1 (red): enemies, whose hits count; so also after an earlier room.
        Assert.Equal(2, Memory.groupe);
        Assert.Equal(2, me.groupe);
        Play.Until(() => hanzo.groupe == 1);
        Assert.Equal(Color.red, hanzo.LoginMesh.GetComponent<Renderer>().material.color);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == T(285).Replace("##TEAM##", T(281).ToLower()));
        Sees(second, "You are in the red team.");
        hanzo.RemovePtsVie(10, me.gameObject, "Kunai");
        int life = hanzo.vieActuelle;
        Assert.True(life < hanzo.vieFinal);

        // hanzo switches from the options: now a blue teammate, outlined and on the minimap; his hits are dropped.
        second.Send("key Escape", "click Options", "click Change team", "click Join the other team", "wait 1");
        Play.Until(() => hanzo.groupe == 2);
        Sees(second, "You are in the blue team.");
        Play.Until(() => hanzo.LoginMesh.GetComponent<Renderer>().material.color == Color.blue);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Curseur>(), c => c.perso == hanzo.transform);
        Assert.Equal(2, Convert.ToInt32(PhotonNetwork.PlayerList.Single(p => p != PhotonNetwork.LocalPlayer).CustomProperties["groupe"]));
        hanzo.RemovePtsVie(10, me.gameObject, "Kunai");
        Assert.Equal(life, hanzo.vieActuelle);
        // One's own blast still hurts.
        me.RemovePtsVie(10, me.gameObject, "Tonneau");
        Assert.True(me.vieActuelle < me.vieFinal);
    }

    [Fact]
    public void TimedRoundEndsForBothShowsTheScoresThenStartsAgain()
    {
        Play.Start();
        using var second = Room(219);
        Sees(second, " /05:00");
        // Five minutes pass: the master moves its start back and sends it, as it does to newcomers.
        Memory.chronoTimer = PhotonNetwork.Time - Memory.chronoTimerDuration - 1;
        UnityEngine.Object.FindObjectOfType<NetworkGlobal>().SetTimer(PhotonNetwork.PlayerList.Single(p => p != PhotonNetwork.LocalPlayer));
        Me.thisJoueurCompteur.addFrag();

        Play.Until(() => Memory.CurrentPage == Page.ScoreBoard);
        Assert.False(Me.isControllable);
        Play.Until(() => Chat(T(295)));
        Sees(second, T(295));

        Play.Until(() => Memory.CurrentPage == Page.None && Me.isControllable && PhotonNetwork.Time - Memory.chronoTimer < 10, 600);
        Assert.Equal(0, Me.thisJoueurCompteur.score);
        Sees(second, "Temps \"00:");
    }

    [Fact]
    public void RelicIsTakenHeldInItsZoneWinsAndDropsOnDeath()
    {
        Play.Start();
        using var second = Room(220);
        FPSParams me = Me;
        Assert.Equal(0, Memory.parcheminOwner);
        Sees(second, "The relic is free: take it!");

        // Taken: the master names the holder, lights a sign zone and tells the others.
        Touch(me, Memory.ParcheminOrigine.transform.position + Vector3.right);
        Play.Until(() => Memory.parcheminOwner == Id(me));
        Assert.True(Memory.ParcheminOrigine.transform.IsChildOf(me.transform));
        Assert.True(Memory.parcheminPancarte.activeSelf);
        Assert.True(PhotonNetwork.Time - Memory.parcheminTimer < 5);
        Sees(second, "An enemy holds the relic!");

        // Held inside the zone: the stay timer runs, damage is halved.
        Touch(me, Memory.parcheminPancarte.transform.position + Vector3.up);
        Play.Until(() => Memory.parcheminStayTimer > 0);
        me.RemovePtsVie(20, me.gameObject, "Tonneau");
        Assert.True(me.vieActuelle >= me.vieFinal - 15);

        // 45 s in the zone (moved back and sent as the master does): sakura wins 250 xp, the round restarts with a new relic.
        double xp = Xp;
        Memory.parcheminStayTimer = PhotonNetwork.Time - Cure.deObfuscate(Memory.parcheminStayDuration) - 1;
        NetworkGlobal.ScenePhotonView.RPC("ParcheminStay", RpcTarget.Others, Memory.parcheminStayTimer);
        Play.Until(() => Chat(T(296).Replace("##GAGNANT##", "sakura").Replace("##XP##", "250")));
        Assert.Equal(xp + 250, Xp);
        Assert.Equal(Page.ScoreBoard, Memory.CurrentPage);
        Sees(second, T(296).Replace("##GAGNANT##", "sakura").Replace("##XP##", "250"));
        Play.Until(() => Memory.CurrentPage == Page.None && Memory.parcheminOwner == 0 && me.isControllable, 600);
        Sees(second, "The relic is free: take it!");

        // Taken again, carried off the map, where the holder dies: it drops, is brought 100 inside the edge (the map spans
        // -500 to 500) and is free for everyone.
        Play.Until(() => Time.time > me.TimeRespawn + 3);
        Touch(me, Memory.ParcheminOrigine.transform.position + Vector3.right);
        Play.Until(() => Memory.parcheminOwner == Id(me));
        Sees(second, "An enemy holds the relic!");
        GoTo(me, new Vector3(-100, 1, 520));
        Play.Until(() => Memory.parcheminOwner == 0);
        Assert.False(Memory.ParcheminOrigine.transform.IsChildOf(me.transform));
        Play.Wait(0.1f);
        Vector3 dropped = Memory.ParcheminOrigine.transform.position;
        Assert.Equal(400, dropped.z, 1);
        Sees(second, "The relic is free: take it!");

        // A later room on the same map has only its own relic: nothing lies where the last one dropped.
        Room(second, 220);
        me = Me;
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Parchemin>());
        Touch(me, dropped);
        Play.Wait(1);
        Assert.Equal(0, Memory.parcheminOwner);

        // Left while its holder stays in the zone: the next room starts with the relic free, its stay timer not running.
        Touch(me, Memory.ParcheminOrigine.transform.position + Vector3.right);
        Play.Until(() => Memory.parcheminOwner == Id(me));
        Touch(me, Memory.parcheminPancarte.transform.position + Vector3.up);
        Play.Until(() => Memory.parcheminStayTimer > 0);
        Room(second, 220);
        Assert.Equal(-1, Memory.parcheminStayTimer);
        Assert.NotEqual(Page.ScoreBoard, Memory.CurrentPage);
    }

    [Fact]
    public void FlagsAreTakenDroppedReturnedAndCapturedUntilTheEnd()
    {
        Play.Start();
        using var second = Room(396, "3");
        FPSParams me = Me, hanzo = Other;
        CTFBase mine = Memory.Base02, theirs = Memory.Base01;
        Play.Until(() => mine.drapeauTransform && theirs.drapeauTransform && hanzo.groupe == 1);
        Assert.Equal(2, Memory.groupe);
        Assert.Equal(3, Memory.TotalCapture);

        // Taken, then dropped with the flag key onto hanzo, 15 ahead: his own flag, so he returns it.
        Touch(me, theirs.drapeauTransform.position + Vector3.up);
        Play.Until(() => theirs.drapeauJoueur == me.thisJoueurCompteur);
        Assert.True(theirs.drapeauTransform.IsChildOf(me.transform));
        Sees(second, "The flag of the red team was taken!");
        GoTo(me, hanzo.transform.position - me.transform.forward * 15);
        EngineHooks.KeyDown(Memory.Inputs["flag"].keycode);
        Play.Wait(0.1f);
        EngineHooks.KeyUp(Memory.Inputs["flag"].keycode);
        Play.Until(() => theirs.drapeauIn && theirs.drapeauJoueur == null);
        Sees(second, "The flag of the red team is back at its base.");

        // Taken again, then dropped where its carrier dies.
        Touch(me, theirs.drapeauTransform.position + Vector3.up);
        Play.Until(() => theirs.drapeauJoueur == me.thisJoueurCompteur);
        me.RemovePtsVie(1000, me.gameObject, "Poison");
        Play.Until(() => !theirs.drapeauIn && theirs.drapeauJoueur == null && !theirs.drapeauTransform.IsChildOf(me.transform));
        Sees(second, "The flag of the red team was dropped.");

        // Respawned at the base after 11 s and a click, then three captures end the game.
        EngineHooks.KeyDown(KeyCode.Mouse0);
        Play.Until(() => me.isControllable && !me.alreadyDied);
        EngineHooks.KeyUp(KeyCode.Mouse0);
        Play.Until(() => Time.time > me.TimeRespawn + 3);
        double xp = Xp;
        for (int n = 1; n <= 3; n++)
        {
            Touch(me, theirs.drapeauTransform.position + Vector3.up);
            Play.Until(() => theirs.drapeauJoueur == me.thisJoueurCompteur);
            Touch(me, mine.drapeauTransform.position + Vector3.up);
            Play.Until(() => Memory.NumCapture02 == n && theirs.drapeauIn);
        }
        Play.Until(() => Chat(T(413).Replace("##TEAM##", T(281).ToLower()).Replace("##XP##", "530")));
        Assert.Equal(xp + 530, Xp);
        Play.Until(() => !me.isControllable);
        Sees(second, "The blue team wins");
        Play.Until(() => Memory.CurrentPage == Page.None && Memory.NumCapture02 == 0, 600);

        // The red team winning (twice) ends the game for sakura each time: her own player is stopped and reset.
        NetworkInit mine0 = me.GetComponent<NetworkInit>();
        for (int n = 0; n < 2; n++)
        {
            theirs.EndGame();
            Play.Until(() => !mine0.restart);
            Play.Until(() => Memory.CurrentPage == Page.None && mine0.restart, 600);
        }

        // Next, a room on another map: it has its own bases and flags, and a capture counts there.
        Room(second, 396, T(479), T(481));
        me = Me;
        mine = Memory.Base02;
        theirs = Memory.Base01;
        Play.Until(() => mine.drapeauTransform && theirs.drapeauTransform);
        Touch(me, theirs.drapeauTransform.position + Vector3.up);
        Play.Until(() => theirs.drapeauJoueur == me.thisJoueurCompteur);
        Touch(me, mine.drapeauTransform.position + Vector3.up);
        Play.Until(() => Memory.NumCapture02 == 1);
    }

    [Fact]
    public void BossSpawnsFightsBothDiesGivesItsRewardAndIsRemoved()
    {
        Play.Start();
        // A game server whose data spawns the boss every 8 s.
        string data = Path.Combine(Path.GetTempPath(), "modes-boss-data");
        foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "data"), f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to, true);
        }
        File.WriteAllLines(Path.Combine(data, "server.txt"), File.ReadAllLines(Path.Combine(data, "server.txt")).Select(l => l.StartsWith("special=") ? "special=8" : l));
        var server = new GameServer();
        int port = Play.FreePort();
        server.Start(port, data);
        try
        {
            Request.AbsolutUrl = "http://127.0.0.1:" + port;
            using var second = Room(217);
            Play.Until(() => UnityEngine.Object.FindObjectsOfType<AISpecial>().Length == 1, 20);
            FPSParams boss = UnityEngine.Object.FindObjectsOfType<AISpecial>()[0].GetComponent<FPSParams>(), me = Me;
            Play.Until(() => boss.isInstantiate && Memory.NumJoueur == 3);
            Assert.True(boss.GetComponent<PhotonView>().IsMine);
            Sees(second, "boss ");

            // Brought near hanzo (where his game shows it too), sakura far away, it attacks hanzo; beside it, sakura is
            // hurt too, and killed by it, which gives her nothing.
            GoTo(me, new Vector3(300, 1, 300));
            GoTo(boss, Other.transform.position + new Vector3(10, 0, 0));
            Sees(second, "the boss where it is here", l => l.Contains("boss ") && Vector3.Distance(At(l), boss.transform.position) < 2);
            Sees(second, "a life below 400", l => l.Contains("TexteVie") && !l.Contains("\"400/400\""));
            GoTo(me, boss.transform.position + new Vector3(5, 0, 0));
            Play.Until(() => me.vieActuelle < me.vieFinal, 20);
            double xp = Xp;
            Play.Until(() => { me.RemovePtsVie(50, boss.gameObject, "Kunai"); return me.alreadyDied; }, 20);
            Play.Wait(2);
            Assert.Equal(xp, Xp);

            // A hit leaves it one life on both games.
            boss.RemovePtsVie(30, me.gameObject, "Kunai");
            Sees(second, "the boss's life here", l => l.Contains("boss ") && l.EndsWith(", life " + boss.vieActuelle));

            // Killed by sakura: 1500 xp, gone from every game, the next one scheduled.
            xp = Xp;
            boss.RemovePtsVie(100000, me.gameObject, "Kunai");
            Play.Until(() => Chat("Aaaaargh"));
            Assert.Equal(xp + 1500, Xp);
            Play.Until(() => !boss && NetworkGlobal.TimeToSpawnSpecial > Time.time);
            Assert.DoesNotContain(Screen(second), l => l.Contains("boss "));
        }
        finally
        {
            server.Stop();
        }
    }
}
