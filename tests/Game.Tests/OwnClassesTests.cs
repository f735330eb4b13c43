using System;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using Xunit;

/// <summary>The rules the game's own missing classes (Memory, Cure, JoueurCompteur, Tick, InputKey) hold, through their callers.</summary>
public class OwnClassesTests
{
    /// <summary>A fighter with its scoreboard row, as FPSParams.OnInstantiate makes it.</summary>
    static FPSParams Fighter(string login, string clan)
    {
        var go = new GameObject(login) { layer = 16 };
        go.AddComponent<CapsuleCollider>();
        FPSParams f = go.AddComponent<FPSParams>();
        f.login = Cure.toBase64(login);
        f.clan = clan;
        f.thisJoueurCompteur = new JoueurCompteur(f.login, clan, go.transform, "356", 0, f, Cure.obfuscate(7));
        return f;
    }

    [Fact]
    public void SkillPointsObfuscatedOneByOneAsTheTrainingPageAddsThemStayExactAndAlike()
    {
        // Interface1: each "+" adds 1 to the pending points, Save adds them to Memory's level.
        string pending = Cure.obfuscate(0);
        for (int i = 0; i < 25; i++)
            pending = Cure.obfuscate(Cure.deObfuscate(pending) + 1);
        string force = Cure.obfuscate(2);
        force = Cure.obfuscate(Cure.deObfuscate(force) + Cure.deObfuscate(pending));

        Assert.Equal(27f, Cure.deObfuscate(force));
        Assert.Equal(Cure.obfuscate(27f), force);
        Assert.Equal(0.05f, Cure.deObfuscate(Cure.obfuscate(0.05f)));
        Assert.Equal(0f, Cure.deObfuscate(""));
    }

    [Fact]
    public void AKillCountsForTheKillerAgainstTheVictimAndTopsTheKillFeedWithClanNames()
    {
        EngineHooks.Reset();
        Memory.NumKill = 0;
        Memory.ListKill = new Kill[5];
        FPSParams victim = Fighter("sakura", "Kiri"), killer = Fighter("hanzo", "");
        for (int i = 0; i < 6; i++)
            victim.SendKillMessage(killer.thisJoueurCompteur, i == 5 ? "Shuriken" : "Kunai");
        victim.SendKillMessage(null, "Kunai");

        Assert.Equal(6, killer.thisJoueurCompteur.score);
        Assert.Equal(0, killer.thisJoueurCompteur.mort);
        Assert.Equal(6, victim.thisJoueurCompteur.mort);
        Assert.Equal(4, Memory.NumKill);
        Kill last = Memory.ListKill[0];
        Assert.Equal(("[Kiri] sakura", "hanzo", "Shuriken"), (last.k1, last.k2, last.a));
        Assert.Equal("Kunai", Memory.ListKill[4].a);
    }

    [Fact]
    public void AKeyBoundAsTheOptionsSaveItIsTheOneReadAtTheNextStart()
    {
        Play.Start();
        // Interface1.ShowInput, once the new key is pressed.
        Memory.Inputs["sauter"].setKeyCode(KeyCode.Alpha9);
        PlayerPrefs.SetInt("nt_sauter", (int)KeyCode.Alpha9);
        EngineHooks.Quit();
        Play.Restart();

        Assert.Equal(KeyCode.Alpha9, Memory.Inputs["sauter"].keycode);
        Assert.Equal("9", Memory.Inputs["sauter"].description);
        Assert.Equal(KeyCode.Z, Memory.Inputs["avancer"].keycode);
        Memory.Inputs["sauter"].setKeyCode(KeyCode.Space);
        PlayerPrefs.DeleteKey("nt_sauter");
    }

    [Fact]
    public void LoadLevelShowsOnlyTheOnlineMapOfCarteAndKeepsLoadingUntilGameInitializeEnds()
    {
        Play.Start();
        Play.Login("sakura", "cerisier");
        Play.Until(() => Memory.CurrentPage == Page.Intro);
        GameObject map02 = Array.Find(UnityEngine.Object.FindObjectsOfType<Game>(true), g => g.name == "Map02").gameObject;
        Memory.isSolo = false;
        Memory.partie = 0;
        Memory.carte = Array.FindIndex(Memory.mapS, s => s.EndsWith("Map02"));
        Memory.DoCoroutine(Memory.LoadLevel());
        Assert.True(Memory.LoadingLevel);
        EngineHooks.Step();
        Assert.True(Memory.LoadingLevel);
        Assert.True(Memory.LevelLoading < 1);

        Play.Until(() => !Memory.LoadingLevel);
        EngineHooks.Step();
        Assert.Same(map02, Memory.Map);
        Assert.True(map02.activeSelf);
        Assert.False(Memory.MapSolo.activeSelf);
        Assert.Equal("Game", map02.name);
        Assert.Equal(1f, Memory.LevelLoading);
        Assert.Equal(-5f, Memory.WaterLevel);
        Assert.Equal(2, Memory.Respawns.Length);
        Assert.True(Memory.Terrain);
    }

    [Fact]
    public void WeaponNamesTravelAsShortsAndComeBackTheSame()
    {
        foreach (string arme in new[] { "Epee", "Kunai", "KunaiExplosif", "Shuriken", "ShurikenOmbre", "Fumigene", "Makibishi", "Boule", "Deflagration", "Kusanagi",
            "Phoenix", "Vague", "Pieux", "Tornade", "Feu", "Poison", "Bonus", "Tonneau" })
        {
            short code = Memory.GetArme(arme);
            Assert.True(code > 0, arme);
            Assert.Equal(arme, Memory.GetArme(code));
        }
        Assert.Equal(0, Memory.GetArme(""));
        Assert.Equal("", Memory.GetArme(Memory.GetArme("unknown")));
    }

    [Fact]
    public void ClampAngleWrapsTurnsPastAFullCircleAndClampsTheLookUpAndDown()
    {
        // FPSWalker's mouse look keeps turning past 360; the fly camera's pitch stops at 85.
        Assert.Equal(10f, Memory.ClampAngle(370, -360, 360));
        Assert.Equal(-10f, Memory.ClampAngle(-370, -360, 360));
        Assert.Equal(85f, Memory.ClampAngle(100, -85, 85));
        Assert.Equal(-85f, Memory.ClampAngle(-300, -85, 85));
    }

    static PhotonStream Stream(bool writing, params object[] values) => (PhotonStream)Activator.CreateInstance(typeof(PhotonStream),
        BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { writing, values }, null);

    [Fact]
    public void ATickIsSentOnlyWhenTheAnglesOrPlaceChangeAndReadTicksMeasureTheClockOffset()
    {
        EngineHooks.Reset();
        FPSParams f = Fighter("sakura", "");
        NetworkInit n = f.gameObject.AddComponent<NetworkInit>();
        int Sent()
        {
            PhotonStream s = Stream(true);
            n.OnPhotonSerializeView(s, default);
            return s.Count;
        }
        Assert.Equal(0, Sent());
        f.AddTick(10, 20, 30, 40, 50, 1.0);
        Assert.Equal(1, Sent());
        f.AddTick(10, 20, 30, 40, 50, 1.1);
        Assert.Equal(0, Sent());
        f.AddTick(10, 21, 30, 40, 50, 1.2);
        Assert.Equal(1, Sent());

        JoueurCompteur row = f.thisJoueurCompteur;
        Assert.Equal(-1f, row.getDecalage());
        foreach (double late in new[] { 0.1, 0.3 })
            n.OnPhotonSerializeView(Stream(false, new short[] { 1, 2, 3, 4, 5 }), new PhotonMessageInfo(null, PhotonNetwork.Time - late, null));
        Assert.Equal(0.2f, row.getDecalage(), 3);
        Assert.Equal(new Tick(1, 2, 3, 4, 5, 0), f.FirstTick());
    }
}
