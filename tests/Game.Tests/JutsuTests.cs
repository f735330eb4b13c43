/*
 * Casts each technique by its key in a solo game, or once online against a second player process,
 * and checks its cost, its object, its effect and its end. Chakra and health are read through
 * Chakra and Vie, which decode cas and vas. Paid allows up to 5 chakra of regeneration, and Count
 * finds the live objects of a component type. Enemy and AimAtEnemy place the solo enemy, and each
 * theory runs one body over the class accounts with each class's technique row.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

/// <summary>The jutsus: each cast by its key in a solo game, paid in chakra, its object appearing, doing its effect and ending.</summary>
public class JutsuTests
{
    /// <summary>A solo game with an account of the game server's data (hanzo: Raiton with every common skill; kaen, mizu, iwao,
    /// kaze: Katon, Suiton, Doton, Futon with their class skills); returns the player once it is grounded and can be hurt.</summary>
    static FPSParams Solo(string login = "hanzo", string password = "shuriken")
    {
        FPSParams me = Play.Solo(false, login, password);
        // The enemy stands still, its AI off, until a test places it.
        Play.StillEnemy();
        Play.Wait(3.5f);
        return me;
    }

    /// <summary>The solo enemy standing that far in front of the player.</summary>
    static FPSParams Enemy(FPSParams p, float ahead)
    {
        FPSParams f = GameObject.Find("IA0").GetComponent<FPSParams>();
        // DoMove along the player's facing, so the enemy stands in the path of a thrown technique.
        f.DoMove(p.transform.position + p.transform.forward * ahead);
        return f;
    }

    static int Chakra(FPSParams p) => (int)Cure.deObfuscate(p.cas);
    static float Vie(FPSParams p) => Cure.deObfuscate(p.vas);

    /// <summary>The chakra went down by the cost (the +5 a second may have come back since).</summary>
    static void Paid(FPSParams p, int before, int cost) => Assert.InRange(before - Chakra(p), cost - 5, cost);

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so a pooled object that has gone back no longer
    /// counts.
    /// </summary>
    static int Count<T>() where T : Component => Object.FindObjectsOfType<T>().Length;

    /// <summary>Selects the technique by its key and fires it once.</summary>
    static void Cast(string key)
    {
        Play.Run("key " + key);
        // The pause lets the selection settle before Mouse0 fires.
        Play.Wait(0.3f);
        Play.Run("key Mouse0");
    }

    [Fact]
    public void BouleIsPaidFliesAndHurtsTheFighterItHits()
    {
        FPSParams p = Solo(), ia = Enemy(p, 12);
        int chakra = Chakra(p);
        float vie = Vie(ia);
        Cast("A");
        Paid(p, chakra, p.bouleFinal.chakra);
        // The hit must land within 2 s, and the boule must be gone within 6 more.
        Play.Until(() => Vie(ia) < vie, 2);
        Play.Until(() => Count<Boule>() == 0, 6);
    }

    [Fact]
    public void OnlineBouleHurtsTheFighterItsEdgeMeets()
    {
        Play.Start();
        Play.ToMainMenu("hanzo", "shuriken");
        Play.Click(Memory._TEXTES[261]);
        Play.Click(Memory._TEXTES[268]);
        // Waits for the Photon lobby and menu text 238 before choosing.
        Play.Until(() => PhotonNetwork.NetworkClientState == Photon.Realtime.ClientState.JoinedLobby && Play.Has(Memory._TEXTES[238]));
        Play.Click(Memory._TEXTES[238]);
        Play.Click(Memory._TEXTES[234]);
        Play.Until(() => PhotonNetwork.InRoom && Memory.PlayerOrigine);
        FPSParams p = Memory.PlayerOrigine.GetComponent<FPSParams>(), sakura = null;
        // The using statement disposes the SecondPlayer when the test ends.
        using var second = new SecondPlayer();
        // The second client logs in as sakura and joins the room.
        second.Send("wait 2", "type #0 sakura", "type #1 cerisier", "click Connexion", "wait 3", "click Passer", "wait 2", "click Jouer", "click Partie en ligne", "wait 3", "click Rejoindre", "wait 4");
        // Allows up to 60 s for her fighter to appear, be instantiated and pass its respawn time
        // by 3 s.
        second.Until(() => (sakura = Object.FindObjectsOfType<FPSParams>().FirstOrDefault(f => f != p)) && sakura.isInstantiate && Time.time > sakura.TimeRespawn + 3, 60);
        // hanzo 12 behind her and half the boule's size aside: its centre passes her by, its edge meets her.
        p.DoTeleport(sakura.transform.position - p.transform.forward * 12 + p.transform.right * p.bouleFinal.rayon / 2);
        Play.Wait(0.3f);
        float vie = Vie(sakura);
        Cast("A");
        Play.Until(() => Vie(sakura) < vie, 2);
    }

    [Fact]
    public void CastingWithoutEnoughChakraIsRefusedWithAMessage()
    {
        FPSParams p = Solo();
        Play.Run("key A");
        Play.Wait(0.3f);
        // The chakra must be strictly above the cost.
        p.cas = Cure.obfuscate(p.bouleFinal.chakra);
        // Equal chakra is refused: no boule appears, text 10 is shown and nothing is charged.
        Play.Run("key Mouse0");
        Assert.Equal(0, Count<Boule>());
        Assert.Equal(Memory._TEXTES[10], Memory.MissionIndication);
        Assert.Equal(p.bouleFinal.chakra, Chakra(p));
    }

    [Fact]
    public void BouclierShieldsThePlayerForItsTimeThenEnds()
    {
        // 30 ahead keeps the enemy out of the fight; it serves only as the attacker.
        FPSParams p = Solo(), ia = Enemy(p, 30);
        int chakra = Chakra(p);
        Cast("E");
        Paid(p, chakra, p.bouclierFinal.chakra);
        Bouclier shield = Object.FindObjectsOfType<Bouclier>().Single();
        Play.Until(() => p.bouclierActif, 1);
        Assert.Equal(p.transform, shield.transform.parent);
        // Only the others see the shield's mesh.
        Assert.Null(shield.transform.Find("shields"));
        float vie = Vie(p);
        // The same 100-point hit is dealt with the shield and again after it.
        p.RemovePtsVie(100, ia.gameObject, "Kunai");
        float shielded = vie - Vie(p);
        Play.Until(() => !p.bouclierActif, p.bouclierFinal.last + 1);
        Play.Until(() => Count<Bouclier>() == 0, 1);
        vie = Vie(p);
        p.RemovePtsVie(100, ia.gameObject, "Kunai");
        // Shielded damage equals the unshielded damage times (1 − reduc), truncated; for example,
        // 120 taken without the shield and a reduc of 0.25 expect 90 with it.
        Assert.Equal(shielded, (int)((vie - Vie(p)) * (1 - p.bouclierFinal.reduc)), 0);
    }

    [Fact]
    public void DeflagrationHurtsAndPushesTheFightersAroundThenShrinksAway()
    {
        // 4 ahead puts the enemy inside the blast.
        FPSParams p = Solo(), ia = Enemy(p, 4);
        int chakra = Chakra(p);
        float vie = Vie(ia), own = Vie(p);
        Vector3 at = ia.transform.position;
        Cast("R");
        Paid(p, chakra, p.deflagrationFinal.chakra);
        // Its seal spins on the ground, growing with its speed.
        Projector seal = Object.FindObjectsOfType<Deflagration>().Single().GetComponentInChildren<sceau>().GetComponent<Projector>();
        Play.Until(() => Vie(ia) < vie, 2);
        // The seal's orthographicSize has grown past 0.1 by the time of the hit.
        Assert.True(seal.orthographicSize > 0.1f);
        Play.Wait(0.3f);
        // The blast pushes the enemy more than 1 from where it stood.
        Assert.True(Vector3.Distance(at, ia.transform.position) > 1);
        Play.Until(() => Count<Deflagration>() == 0, 5);
        // The caster takes no damage from its own blast.
        Assert.Equal(own, Vie(p));
    }

    [Fact]
    public void DeflagrationNeedsTheGround()
    {
        FPSParams p = Solo();
        Play.Run("key R");
        Play.Wait(0.3f);
        // Lifted 30 off the ground after selecting, so the cast finds no ground.
        p.transform.position += Vector3.up * 30;
        int chakra = Chakra(p);
        Play.Run("key Mouse0");
        Assert.Equal(0, Count<Deflagration>());
        // Chakra is at least what it was, since only regeneration could have changed it.
        Assert.True(Chakra(p) >= chakra);
    }

    [Fact]
    public void AcierRenforceAddsToTheBladesForItsTimeThenEnds()
    {
        FPSParams p = Solo(), ia = Enemy(p, 30);
        int chakra = Chakra(p);
        Cast("C");
        Paid(p, chakra, p.acierRenforceFinal.chakra);
        Play.Until(() => p.acierRenforceActif, 1);
        Assert.Equal(1, Count<AcierRenforce>());
        // The player hurts the enemy with a kunai: +rayon of the damage, where a Boule gets nothing more.
        float vie = Vie(ia);
        ia.RemovePtsVie(10, p.gameObject, "Kunai");
        float kunai = vie - Vie(ia);
        vie = Vie(ia);
        ia.RemovePtsVie(10, p.gameObject, "Boule");
        // The Kunai hit hurts more than the equal Boule hit while the effect lasts.
        Assert.True(kunai > vie - Vie(ia));
        Play.Until(() => !p.acierRenforceActif && Count<AcierRenforce>() == 0, p.acierRenforceFinal.last + 1);
    }

    [Fact]
    public void ChakraVieTakesTheHitsOnChakraUntilCastAgain()
    {
        FPSParams p = Solo(), ia = Enemy(p, 30);
        int chakra = Chakra(p);
        Cast("V");
        Paid(p, chakra, p.chakraVieFinal.chakra);
        Play.Until(() => p.chakraVieActif, 1);
        Assert.True(p.Coeur.isPlaying);
        float vie = Vie(p);
        chakra = Chakra(p);
        p.RemovePtsVie(10, ia.gameObject, "Kunai");
        // The hit leaves health untouched and takes at least 20 chakra.
        Assert.Equal(vie, Vie(p));
        Assert.True(Chakra(p) <= chakra - 20);
        // Cast again: it turns off at no cost.
        Play.Wait(0.5f);
        chakra = Chakra(p);
        Play.Run("key Mouse0");
        Assert.False(p.chakraVieActif);
        Assert.Equal(chakra, Chakra(p));
        Play.Until(() => Count<ChakraVie>() == 0, 1);
    }

    [Fact]
    public void ChakraVieGivenItsOwnerAFrameLateStillStartsAndLasts()
    {
        FPSParams p = Solo();
        // The effect is spawned with no owner and gets timeLast and FPSParams 0.1 s later; it must
        // wait for them rather than end early.
        ChakraVie effect = Object.Instantiate(Memory.ChakraViePrefab, p.transform.position, p.transform.rotation).GetComponent<ChakraVie>();
        Play.Wait(0.1f);
        effect.timeLast = p.chakraVieFinal.last;
        effect.FPSParams = p;
        Play.Until(() => p.chakraVieActif, 1);
        Play.Wait(0.5f);
        // 0.5 s after starting, it still exists and is active.
        Assert.True(effect);
        Assert.True(p.chakraVieActif);
    }

    [Fact]
    public void KusanagiWaveCutsThroughTheEnemyThenGoesBackToItsPool()
    {
        FPSParams p = Solo(), ia = Enemy(p, 12);
        int chakra = Chakra(p);
        float vie = Vie(ia);
        Cast("F");
        Paid(p, chakra, p.kusanagiFinal.chakra);
        // One wave object exists right after the cast.
        Assert.Equal(1, Count<Kusanagi>());
        Play.Until(() => Vie(ia) < vie, 2);
        // The count drops to 0 once the wave is back in its inactive pool.
        Play.Until(() => Count<Kusanagi>() == 0, p.kusanagiFinal.last + 3);
        // The blade glows in the class colour.
        Assert.Equal(Calculate.GetCouleur("358"), ia.GetComponentInChildren<KusanagiEffect>().GetComponent<Renderer>().material.GetColor("_TintColor"));
    }

    [Theory]
    [InlineData("hanzo", "shuriken", "MultiShoot")]
    [InlineData("kaen", "flamme", "Resistance")]
    [InlineData("mizu", "vague", "MarcherEau")]
    [InlineData("iwao", "rocher", "ChangerObjet")]
    [InlineData("kaze", "tornade", "Invisibilite")]
    public void ClassTechniqueWorksForItsTimeThenRests(string login, string password, string type)
    {
        FPSParams p = Solo(login, password), ia = Enemy(p, 30);
        // Maps the technique type to the FPSParams row that holds its chakra and last.
        Jutsu j = type switch
        {
            "MultiShoot" => p.multiShootFinal, "Resistance" => p.resistanceExplosionFinal, "MarcherEau" => p.transformationAqueuseFinal,
            "ChangerObjet" => p.changerObjetFinal, _ => p.invisibleManFinal
        };
        int chakra = Chakra(p);
        float vie = Vie(p);
        Play.Run("key X");
        // X starts the class technique at once; J1ETime is its end time, now plus last, within 0.1
        // s.
        Assert.True(p.J1EActif);
        Assert.Equal(type, p.J1EType);
        Assert.Equal(Time.time + j.last, p.J1ETime, 0.1f);
        // What each class gets: chakra spent for MultiShoot, less damage from explosions or blades, a heal, the see-through body.
        switch (type)
        {
            case "MultiShoot": Paid(p, chakra, p.multiShootFinal.chakra); break;
            case "Resistance": p.RemovePtsVie(50, ia.gameObject, "Boule"); break;
            case "MarcherEau": p.RemovePtsVie(50, ia.gameObject, "Kunai"); break;
            // Health is cut by 100 through vas; 1.1 s later it has risen.
            case "ChangerObjet": p.vas = Cure.obfuscate(vie - 100); Play.Wait(1.1f); Assert.True(Vie(p) > vie - 100); break;
            case "Invisibilite": Assert.Equal(Memory.shaderTransparent, p.myNinja.material.shader); break;
        }
        // Used below only for Resistance and MarcherEau, where it holds the reduced damage.
        float shielded = vie - Vie(p);
        Play.Until(() => !p.J1EActif, j.last + 1);
        if (type == "Resistance" || type == "MarcherEau")
        {
            vie = Vie(p);
            // The same 50 hit after the effect ends must hurt more.
            p.RemovePtsVie(50, ia.gameObject, type == "Resistance" ? "Boule" : "Kunai");
            Assert.True(shielded < vie - Vie(p));
        }
        // Then it rests 3 s: the key does nothing.
        Play.Run("key X");
        Assert.False(p.J1EActif);
        Play.Wait(3);
        Play.Run("key X");
        Assert.True(p.J1EActif);
    }

    [Fact]
    public void MultiShootTurnsOffWithLessChakraThanItsCost()
    {
        FPSParams p = Solo();
        Play.Run("key X");
        Assert.True(p.J1EActif);
        // With chakra at 0, the second X ends MultiShoot without the text 10 refusal message.
        p.cas = Cure.obfuscate(0);
        Play.Run("key X");
        Assert.False(p.J1EActif);
        Assert.NotEqual(Memory._TEXTES[10], Memory.MissionIndication);
    }

    [Fact]
    public void StoneFormEndsWhenThePlayerMoves()
    {
        FPSParams p = Solo("iwao", "rocher");
        Play.Run("key X");
        Assert.True(p.J1EActif);
        // Holding Z for 0.3 s moves the player, which ends the stone form.
        Play.Run("hold Z 0.3");
        Assert.False(p.J1EActif);
    }

    [Fact]
    public void RaitonDashCostsChakraAndHealthAndMovesForward()
    {
        FPSParams p = Solo();
        int chakra = Chakra(p);
        float vie = Vie(p);
        Vector3 from = p.transform.position;
        Play.Run("key W");
        Assert.Single(Object.FindObjectsOfType<Teleportation>());
        Paid(p, chakra, p.teleportationFinal.chakra);
        // The dash also takes val1 health.
        Assert.Equal(vie - p.teleportationFinal.val1, Vie(p));
        Play.Until(() => !p.teleportationActif, 2);
        // The distance is measured along z and must fall within 0.8 to 1.5 times the dash
        // distance.
        Assert.InRange(p.transform.position.z - from.z, p.teleportationFinal.distance * 0.8f, p.teleportationFinal.distance * 1.5f);
        Play.Until(() => Object.FindObjectsOfType<Teleportation>().Length == 0, 3);
        // Refused when the health would not stay above the cost.
        p.vas = Cure.obfuscate(p.teleportationFinal.val1);
        from = p.transform.position;
        Play.Run("key W");
        Assert.Equal(Memory._TEXTES[14], Memory.MissionIndication);
        Play.Wait(0.5f);
        Assert.Equal(from, p.transform.position);
    }

    [Fact]
    public void WalkingIntoEitherPortalsFrontComesOutOfTheOtherOnceWalkingAwayFromIt()
    {
        FPSParams p = Solo();
        Transform map = GameObject.Find("MapSolo").transform;
        Portal a = map.Find("Portals/A").GetComponent<Portal>(), b = map.Find("Portals/B").GetComponent<Portal>();
        // Both directions: A to B, then B to A.
        foreach (var (from, to) in new[] { (a, b), (b, a) })
        {
            // From 3 in front of one portal, facing it, forward held for a second.
            p.DoMove(from.transform.position + from.transform.forward * 3);
            Play.Wait(0.1f);
            // Turns the player by the shortest angle to face the portal, whose front lies along
            // its own forward.
            p.GetComponent<FPSWalker>().DoRotation(Mathf.DeltaAngle(p.transform.eulerAngles.y, from.transform.eulerAngles.y + 180));
            EngineHooks.KeyDown(KeyCode.Z);
            Play.Until(() => Vector3.Distance(p.transform.position, to.transform.position) < 10, 3);
            // The player comes out at the exit's positionFinal, within 0.5 (rounded to 0
            // decimals).
            Assert.Equal(0, Vector3.Distance(to.positionFinal, p.transform.position), 0);
            Play.Wait(1);
            EngineHooks.KeyUp(KeyCode.Z);
            // After a second of walking, the player is more than 4 in front of the exit, so it is
            // not sent straight back.
            Assert.True(Vector3.Dot(p.transform.position - to.positionFinal, to.transform.forward) > 4, $"{p.transform.position} after leaving {to.name}");
        }
    }

    /// <summary>Selects the technique of that key, then stands the enemy where the aim marker falls (plus offsets ahead and aside).</summary>
    static FPSParams AimAtEnemy(FPSParams p, string key, float beyond = 0, float aside = 0)
    {
        FPSParams ia = Enemy(p, 30);
        Play.Run("key " + key);
        Play.Wait(0.3f);
        // Selecting a technique sets cibleFind, the aim marker's point.
        Assert.NotEqual(Vector3.zero, p.cibleFind);
        // 0.8 up from the marker, the same height that the Kami test uses for inside.
        ia.DoMove(p.cibleFind + Vector3.up * 0.8f + p.transform.forward * beyond + p.transform.right * aside);
        Play.Wait(0.1f);
        return ia;
    }

    [Theory]
    [InlineData("kaen", "flamme", "Phoenix", 0f, 4f)]
    [InlineData("mizu", "vague", "Vague", 3f, 3f)]
    [InlineData("iwao", "rocher", "Pieux", 5f, 2f)]
    [InlineData("kaze", "tornade", "Tornade", 0f, 2f)]
    public void UltimateSpendsTheFullRageGaugeAndStrikesAtTheAimPoint(string login, string password, string ultimate, float beyond, float aside)
    {
        FPSParams p = Solo(login, password), ia = AimAtEnemy(p, "W", beyond, aside);
        // W selects each class's ultimate.
        Assert.Equal(ultimate, p.ArmeActuelle);
        // Without a full rage gauge it is refused.
        Play.Run("key Mouse0");
        Assert.Equal(Memory._TEXTES[6], Memory.MissionIndication);
        Assert.Equal(0, GameObject.FindObjectsOfType<Transform>().Count(t => t.name == ultimate + "(Clone)"));

        // Filled to the maximum, the gauge lets the cast go through, and the cast empties it.
        p.jaugeRage = p.jaugeRageMax;
        int chakra = Chakra(p);
        float vie = Vie(ia);
        Play.Run("key Mouse0");
        Jutsu j = ultimate switch { "Phoenix" => p.phoenixFinal, "Vague" => p.vagueFinal, "Pieux" => p.pieuxFinal, _ => p.tornadeFinal };
        Paid(p, chakra, j.chakra);
        Assert.Equal(0, p.jaugeRage);
        Assert.Single(GameObject.FindObjectsOfType<Transform>(), t => t.name == ultimate + "(Clone)");
        Play.Until(() => Vie(ia) < vie, 10);
        // Waits up to 20 s for the clone and any Pic(Clone) pieces to be gone.
        Play.Until(() => !GameObject.FindObjectsOfType<Transform>().Any(t => t.name == ultimate + "(Clone)" || t.name == "Pic(Clone)"), 20);
    }

    [Theory]
    [InlineData("hanzo", "shuriken", "Raijin")]
    [InlineData("iwao", "rocher", "Sarutahiko")]
    [InlineData("mizu", "vague", "Susanoo")]
    [InlineData("kaen", "flamme", "Kagutsuchi")]
    public void KamiZoneGivesItsEffectToWhoEntersAndTakesItBackOnLeaving(string login, string password, string kami)
    {
        // Sarutahiko slows the enemies inside; the others help the caster and allies.
        FPSParams p = Solo(login, password), ia = kami == "Sarutahiko" ? AimAtEnemy(p, "B", 2) : Enemy(p, 30), who = kami == "Sarutahiko" ? ia : p;
        // B is pressed here only when the zone acts on the caster; AimAtEnemy has already selected
        // B for Sarutahiko.
        if (who == p) Play.Run("key B");
        Play.Wait(0.3f);
        Assert.Equal(kami, p.ArmeActuelle);
        // 5 to the player's right, taken as outside the zone.
        Vector3 home = p.transform.position + p.transform.right * 5;
        int chakra = Chakra(p);
        Play.Run("key Mouse0");
        Jutsu j = kami switch { "Raijin" => p.kamiRaijinFinal, "Sarutahiko" => p.kamiSarutahikoFinal, "Susanoo" => p.kamiSusanooFinal, _ => p.kamiKagutsuchiFinal };
        Paid(p, chakra, j.chakra);
        Kami zone = Object.FindObjectsOfType<Kami>().Single();
        // inside is 2 ahead of the zone centre and 0.8 up.
        Vector3 at = zone.transform.position, inside = at + Vector3.up * 0.8f + p.transform.forward * 2;
        Assert.True(Vector3.Distance(at, p.cibleFind) < 1);
        // Field builds the name from the kami; for example, Raijin with the end Actif gives
        // kamiRaijinActif.
        System.Reflection.FieldInfo Field(string end) => typeof(FPSParams).GetField("kami" + kami + end);
        bool Has(FPSParams f = null) => (bool)Field("Actif").GetValue(f ?? who);
        if (who == p) { Assert.False(ia.kamiRaijinActif || ia.kamiSusanooActif || ia.kamiKagutsuchiActif); p.DoMove(inside); }
        else Assert.False(p.kamiSarutahikoActif);
        // The zone grows for 0.9 s.
        Play.Until(() => Has(), 1);
        // Leaving takes the effect away within 0.2 s, and coming back gives it again.
        who.DoMove(home);
        Play.Wait(0.2f);
        Assert.False(Has());
        who.DoMove(inside);
        Play.Wait(0.2f);
        Assert.True(Has());
        // Whom it leaves alone keeps the effect that a zone of the enemy's side gave them, through and out of it.
        FPSParams other = who == p ? ia : p;
        // other is given the effect as if from the enemy's zone, with Origine set to ia's Final
        // row.
        Field("Actif").SetValue(other, true);
        Field("Origine").SetValue(other, Field("Final").GetValue(ia));
        other.DoMove(inside);
        Play.Wait(0.2f);
        other.DoMove(home);
        Play.Wait(0.2f);
        Assert.True(Has(other));
        // It ends at its time and takes the effect back.
        Play.Until(() => !zone, 10);
        Assert.False(Has());
        // Its HUD timer is put away.
        Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Image>(true), i => i.name == kami + "TimeEmpty");
        Assert.DoesNotContain(Object.FindObjectsOfType<UnityEngine.UI.Image>(), i => i.name == kami + "TimeEmpty" && i.enabled);
    }

    [Fact]
    public void FujinFogsTheZoneForEnemiesOnly()
    {
        FPSParams p = Solo("kaze", "tornade");
        Play.Run("key B");
        Play.Wait(0.3f);
        int chakra = Chakra(p);
        Play.Run("key Mouse0");
        Paid(p, chakra, p.kamiFujinFinal.chakra);
        KamiFujin zone = Object.FindObjectsOfType<KamiFujin>().Single();
        Play.Wait(1);
        // The caster sees the ally fog, not the thick one.
        Assert.False(zone.transform.Find("fog").gameObject.activeSelf);
        Assert.True(zone.transform.Find("fog1").gameObject.activeSelf);
        // Waits until the zone is destroyed, within its last plus 3 s.
        Play.Until(() => !zone, p.kamiFujinFinal.last + 3);
    }
}
