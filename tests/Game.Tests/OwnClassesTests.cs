/*
 * Checks, through FPSParams.SendKillMessage, how kills update the killer's and victim's scoreboard
 * rows and the five-slot kill feed in Memory, using fighters built the way a spawned player gets
 * its row.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the game's own missing classes (Memory, JoueurCompteur, Kill) hold, through their callers.</summary>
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
    public void AKillCountsForTheKillerAgainstTheVictimAndTopsTheKillFeedWithClanNames()
    {
        EngineHooks.Reset();
        Memory.NumKill = 0;
        // Memory is static, so the feed and its count are reset before the kills.
        Memory.ListKill = new Kill[5];
        // hanzo has no clan, so his feed name carries no bracketed tag.
        FPSParams victim = Fighter("sakura", "Kiri"), killer = Fighter("hanzo", "");
        for (int i = 0; i < 6; i++)
            victim.SendKillMessage(killer.thisJoueurCompteur, i == 5 ? "Shuriken" : "Kunai");
        // A call with no killer adds no death: seven calls leave mort at six.
        victim.SendKillMessage(null, "Kunai");

        Assert.Equal(6, killer.thisJoueurCompteur.score);
        Assert.Equal(0, killer.thisJoueurCompteur.mort);
        Assert.Equal(6, victim.thisJoueurCompteur.mort);
        Assert.Equal(4, Memory.NumKill);
        // Slot 0 holds the newest listed kill and slot 4 an older Kunai one.
        Kill last = Memory.ListKill[0];
        Assert.Equal(("[Kiri] sakura", "hanzo", "Shuriken"), (last.victime, last.tueur, last.arme));
        Assert.Equal("Kunai", Memory.ListKill[4].arme);
    }
}
