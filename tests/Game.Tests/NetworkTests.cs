using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;

/// <summary>Online play: lobby, rooms, a second player (a second Host process), chat, scoreboard, social, spectator, leaving.</summary>
public class NetworkTests
{
    static string T(int i) => Memory._TEXTES[i];

    /// <summary>Logs in as sakura (French) and opens the online page, connected and in the lobby.</summary>
    static void ToLobby()
    {
        Play.Start();
        Play.ToMainMenu();
        Play.Click(T(261));
        Play.Click(T(268));
        Play.Until(() => PhotonNetwork.NetworkClientState == ClientState.JoinedLobby && Play.Has(T(238)));
    }

    /// <summary>Creates a room from the form (after the given form steps) and waits for the local player to spawn in it.</summary>
    static void CreateRoom(string password = "", System.Action form = null)
    {
        ToLobby();
        Play.Click(T(238));
        EngineHooks.TypeInto(1, password);
        EngineHooks.Step();
        form?.Invoke();
        Play.Click(T(234));
        Play.Until(() => PhotonNetwork.InRoom && Memory.PlayerOrigine);
    }

    /// <summary>A second game logged in as hanzo (English) on the online page, then the given commands.</summary>
    static SecondPlayer Hanzo(params string[] then)
    {
        var second = new SecondPlayer();
        second.Send("wait 2", "type #0 hanzo", "type #1 shuriken", "click Connexion", "wait 3", "click Skip", "wait 2", "click Play", "click Online game", "wait 3");
        second.Send(then);
        return second;
    }

    /// <summary>hanzo joins the only listed room; returns once his game shows the other ninja.</summary>
    static SecondPlayer HanzoJoins(string password = "")
    {
        var second = Hanzo("click Join", "type #0 " + password, "click Join", "wait 4", "screen");
        second.Expect("ninja ");
        return second;
    }

    /// <summary>hanzo creates a room; the test then joins it from the list (as a spectator if asked).</summary>
    static SecondPlayer HanzoCreatesAndSakuraJoins(bool spectator = false)
    {
        ToLobby();
        var second = Hanzo("click Create a game", "wait 0.5", "click Create", "wait 3", "screen");
        second.Expect("you at");
        if (spectator) Tip(T(420));
        Play.Click(T(242));
        Play.Until(() => Memory.PlayerOrigine && Memory.NumJoueur == 2);
        return second;
    }

    static FPSParams Other => Object.FindObjectsOfType<FPSParams>().Single(p => p.gameObject != Memory.PlayerOrigine);

    /// <summary>Clicks a control found by its tooltip (toggles drawn without text).</summary>
    static void Tip(string tooltip)
    {
        Assert.True(EngineHooks.Click(tooltip));
        EngineHooks.Step();
    }

    static void Press(KeyCode key, float seconds = 0.02f)
    {
        EngineHooks.KeyDown(key);
        Play.Wait(seconds);
        EngineHooks.KeyUp(key);
        EngineHooks.Step();
    }

    [Fact]
    public void LobbyListsTheRoomFiltersOnFriendsAndChecksThePassword()
    {
        ToLobby();
        using var second = Hanzo("click Create a game", "wait 0.5", "type #1 kunai", "click Create", "wait 3", "screen");
        second.Expect("you at");
        second.Until(() => Play.Has("1/16"));
        Tip(T(324));
        second.Until(() => Play.Has("hanzo"));

        // The list tells only that the room is locked; an empty password is refused here, a wrong one by the room's master.
        var listed = (System.Collections.Generic.Dictionary<string, RoomInfo>)typeof(Interface1).GetField("cachedRoomList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Memory.Interface1);
        Assert.DoesNotContain(listed.Values, r => r.CustomProperties.ContainsValue("kunai"));
        Play.Click(T(242));
        Play.Click(T(242));
        Assert.True(Play.Has(T(189)));
        EngineHooks.TypeInto(0, "wrong");
        EngineHooks.Step();
        second.Send("wait 8");
        Play.Click(T(242));
        Play.Until(() => PhotonNetwork.NetworkClientState != ClientState.JoinedLobby);
        Play.Until(() => PhotonNetwork.NetworkClientState == ClientState.JoinedLobby && Play.Has("1/16"));
        Assert.False(PhotonNetwork.InRoom);
    }

    [Fact]
    public void CreatedRoomCarriesTheFormChoicesAndTheCreatorSpawns()
    {
        CreateRoom("kunai", () =>
        {
            EngineHooks.TypeInto(0, "\b\b4");
            Tip(T(461));
            Play.Click(T(217));
            Play.Click(T(396));
            Play.Click("7");
        });

        var props = PhotonNetwork.CurrentRoom.CustomProperties;
        Assert.Equal(4, PhotonNetwork.CurrentRoom.MaxPlayers);
        Assert.Equal(4, props["jeu"]);
        Assert.Equal("1", props["password"]);
        Assert.Equal("1", props["hardcorePtVie"]);
        Assert.Equal(7, System.Convert.ToInt32(props["capture"]));
        Assert.True(PhotonNetwork.IsMasterClient);
        // NetworkInit's OnPhotonInstantiate ran on the creator's copy: named after the actor, hardcore life applied.
        Play.Until(() => Memory.PlayerOrigine.GetComponent<FPSParams>().isInstantiate);
        Assert.Equal(PhotonNetwork.LocalPlayer.ActorNumber.ToString(), Memory.PlayerOrigine.name);
        Assert.True(Memory.PlayerOrigine.GetComponent<PhotonView>().IsMine);
        Assert.Equal(1, Memory.PlayerOrigine.GetComponent<FPSParams>().vieFinal);
    }

    [Fact]
    public void SecondGameJoinsSeesMovesWeaponsAndDiesByAHit()
    {
        CreateRoom("kunai");
        using var second = HanzoJoins("kunai");
        Play.Until(() => Object.FindObjectsOfType<FPSParams>().Length == 2 && Other.isInstantiate);
        FPSParams hanzo = Other;
        float z = hanzo.transform.position.z;

        second.Send("hold Z 1", "key Alpha4", "wait 1");
        second.Until(() => hanzo.transform.position.z > z + 3 && hanzo.ArmeActuelle == "Shuriken");

        FPSParams me = Memory.PlayerOrigine.GetComponent<FPSParams>();
        hanzo.RemovePtsVie(10, me.gameObject, "Shuriken");
        second.Send("wait 1", "screen");
        second.Expect("TexteVie \"390/400\"");

        // A skill: hanzo casts his shield, replayed on his copy here.
        second.Send("key E", "wait 0.5", "hold Mouse0 0.2", "wait 1");
        second.Until(() => hanzo.bouclierActif);

        // A kill counts for one and against the other on both sides.
        hanzo.RemovePtsVie(1000, me.gameObject, "Shuriken");
        second.Send("wait 2", "screen");
        second.Expect("[Kiri] sakura killed [Kumo] hanzo");
        Play.Until(() => me.thisJoueurCompteur.score == 1 && hanzo.thisJoueurCompteur.mort == 1);
    }

    [Fact]
    public void ChatHistoryAndScoreboardShowTheSecondPlayer()
    {
        CreateRoom();
        using var second = HanzoJoins();
        second.Send("key Return", "wait 0.3", "type #0 hello sakura", "key Return", "wait 1");
        second.Until(() => Memory.ListChat.Any(c => c != null && c.texte.Contains("hanzo : hello sakura")));

        Press(KeyCode.H);
        Assert.True(Memory.Interface2.showHistorique);
        Press(KeyCode.H, 0.3f);

        EngineHooks.KeyDown(KeyCode.Tab);
        Play.Wait(0.2f);
        Assert.Equal(Page.ScoreBoard, Memory.CurrentPage);
        Assert.True(Play.Has("[Kumo] hanzo"));
        EngineHooks.KeyUp(KeyCode.Tab);
        Play.Wait(0.1f);
        Assert.NotEqual(Page.ScoreBoard, Memory.CurrentPage);
    }

    [Fact]
    public void FriendAddedAndReportedPlayerIsBannedAndKicked()
    {
        CreateRoom();
        using var second = HanzoJoins();
        Memory.friends = new string[0];
        Press(KeyCode.Escape);
        Play.Click(T(320));
        Play.Click(T(321));
        Assert.Contains(Cure.toBase64("hanzo"), Memory.friends);
        Assert.True(Play.Has(T(325)));

        Play.Click(T(322));
        Play.Click(T(329));
        Play.Until(() => Memory.ListChat.Any(c => c != null && c.texte.Contains(T(331).Replace("##LOGIN1##", "[Kumo] hanzo").Replace("##LOGIN2##", "[Kiri] sakura"))));
        Play.Until(() => Memory.NumJoueur == 1 && PhotonNetwork.PlayerList.Length == 1);
        Assert.NotEqual("", PhotonNetwork.CurrentRoom.CustomProperties["banned"]);
        second.Send("wait 1", "screen");
        second.Expect("Disconnected From Photon");
        // Back in the lobby after the reconnection, the room that banned him is not listed.
        second.Send("wait 5", "screen");
        second.Expect("v.1.0");
        Assert.DoesNotContain(second.Lines.Reverse().TakeWhile(l => !l.Contains("Full screen")), l => l.Contains("Join"));
    }

    [Fact]
    public void SpectatorFliesOverTheRoomAndIsListedOnTheScoreboard()
    {
        using var second = HanzoCreatesAndSakuraJoins(spectator: true);
        var cam = Memory.PlayerOrigine.GetComponent<ExtendedFlycam>();
        Assert.NotNull(cam);
        // The spectator's HUD (no FPSParams behind it) is built and draws the chat.
        Play.Until(() => Memory.Interface2 && Memory.Interface2.isInterfaceOk && EngineHooks.Controls.Any(c => c.Text.Contains(T(301).Replace("##LOGIN##", "[Kumo] hanzo"))));
        Play.Wait(1);
        Vector3 start = cam.transform.position;
        Press(KeyCode.Z, 1);
        Press(KeyCode.PageUp, 1);
        Vector3 end = cam.transform.position;
        Assert.True(end.z > start.z + 5 && end.y > start.y + 5 && end.y <= 95, $"{start} -> {end}");

        EngineHooks.KeyDown(KeyCode.Tab);
        Play.Wait(0.2f);
        Assert.True(Play.Has(T(421)) && Play.Has("[Kiri] sakura") && Play.Has("[Kumo] hanzo"));
        EngineHooks.KeyUp(KeyCode.Tab);

        // The only player leaves: the spectator, made master, leaves the room too.
        second.Send("key Escape", "click Quit to the menu", "wait 2");
        second.Until(() => PhotonNetwork.NetworkClientState == ClientState.JoinedLobby && Memory.CurrentPage == Page.Network);
    }

    [Fact]
    public void AnotherSpectatorsFlycamIsNotMovedByTheLocalKeys()
    {
        CreateRoom();
        using var second = Hanzo("click Watch the game without playing", "click Join", "wait 4");
        Play.Until(() => Object.FindObjectsOfType<ExtendedFlycam>().Length == 1 && Memory.NumJoueur == 2);
        Transform cam = Object.FindObjectOfType<ExtendedFlycam>().transform;
        Play.Wait(1);
        Vector3 at = cam.position;
        Press(KeyCode.Z, 1);
        Assert.True(Vector3.Distance(at, cam.position) < 0.1f, $"{at} -> {cam.position}");
    }

    [Fact]
    public void LeavingAndRejoiningThenTheMasterLeavingPassesTheRoom()
    {
        using var second = HanzoCreatesAndSakuraJoins();
        // Leaving while dead: the death camera goes too.
        FPSParams me = Memory.PlayerOrigine.GetComponent<FPSParams>();
        Play.Until(() => Time.time > me.TimeRespawn + 3);
        me.RemovePtsVie(1000, me.gameObject, "Tonneau");
        Press(KeyCode.Escape);
        Play.Click(T(292));
        Play.Until(() => Memory.CurrentPage == Page.Network && PhotonNetwork.NetworkClientState == ClientState.JoinedLobby && !Memory.PlayerOrigine && Play.Has(T(299)));
        Assert.Empty(Object.FindObjectsOfType<SmoothFollow>());
        // Rejoining: the other player's copy passes the duplicate check against a fresh scoreboard.
        Play.Click(T(242));
        Play.Until(() => Memory.PlayerOrigine && Object.FindObjectsOfType<FPSParams>().Length == 2 && Other.isInstantiate && Memory.NumJoueur == 2);
        Assert.False(PhotonNetwork.IsMasterClient);

        second.Send("key Escape", "click Quit to the menu", "wait 2", "screen");
        second.Until(() => PhotonNetwork.IsMasterClient && Memory.NumJoueur == 1);
        Play.Until(() => Memory.ListChat[0]?.texte.Contains(T(302).Replace("##LOGIN##", "[Kumo] hanzo")) == true);
    }
}
