/*
 * Plays the solo game and the tutorial end to end through Play and EngineHooks, then checks the
 * static state on Memory and on the player's FPSParams. The helpers at the top cover the steps
 * tests share: StartSolo and ClickPlay reach a game, Press and Hold feed a bound key and then let
 * time run, Dummy places a still enemy in front of the player, and Ammo reads a munition counter.
 * Every check reads state only after frames have run, so the order of inputs and waits in each
 * test is part of what it checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tutorial and solo game: start, moving, weapons, pause and leaving, through the Host's scene.</summary>
public class SoloTests
{
    /// <summary>
    /// Re-read from Memory.PlayerOrigine on every access, never cached, so it follows the new
    /// player after a restart and is null while no player exists, which is what Play.Until(() =&gt;
    /// Me) waits on.
    /// </summary>
    static FPSParams Me => Memory.PlayerOrigine ? Memory.PlayerOrigine.GetComponent<FPSParams>() : null;

    /// <summary>
    /// Lets 0.6 s of game time run after Play.Solo before handing back the player, so the game has
    /// advanced some frames before the test acts on it.
    /// </summary>
    static FPSParams StartSolo(bool tutorial, string login = "sakura", string password = "cerisier")
    {
        Play.Solo(tutorial, login, password);
        Play.Wait(0.6f);
        return Me;
    }

    /// <summary>
    /// Reaches the game by clicking through the menus as a user would: text 261, then text 266 for
    /// the tutorial or text 267 for a solo game.
    /// </summary>
    static void ClickPlay(bool tutorial, string login, string password)
    {
        Play.Start();
        Play.ToMainMenu(login, password);
        Play.Click(Memory._TEXTES[261]);
        Play.Click(Memory._TEXTES[tutorial ? 266 : 267]);
    }

    /// <summary>
    /// Tests go through the player's bindings in Memory.Inputs rather than fixed keys, so they
    /// follow whatever key each action is bound to.
    /// </summary>
    static KeyCode K(string action) => Memory.Inputs[action].keycode;

    static void Steps(int frames)
    {
        // Runs exactly that many engine frames, and none for zero or a negative count.
        for (int i = 0; i < frames; i++) EngineHooks.Step();
    }

    /// <summary>Presses the bound key for one frame, then lets the game run for that long.</summary>
    static void Press(string action, float after = 0.1f)
    {
        EngineHooks.Key(K(action));
        // Converts seconds to frames at 0.02 s a frame, rounding up: the default 0.1 gives 5
        // frames, 0.06 gives 3 and 0.3 gives 15.
        Steps(Mathf.CeilToInt(after / 0.02f));
    }

    static void Hold(string action, float seconds)
    {
        // Unlike Press, keeps the key down for a span of game time, so movement, charging and
        // jumps build up while it is held.
        EngineHooks.KeyDown(K(action));
        Play.Wait(seconds);
        EngineHooks.KeyUp(K(action));
        // Runs 0.04 s after the release so the game sees the key go up before the caller checks
        // anything.
        Play.Wait(0.04f);
    }

    static int Ammo(string munition) => (int)Cure.deObfuscate(munition);

    /// <summary>The enemy IA0 without its brain, standing still at that distance in front of the player,
    /// once its 3 s of invincibility after spawning are over.</summary>
    static FPSParams Dummy(float distance)
    {
        FPSParams ia = Play.StillEnemy();
        // A negative distance puts the enemy behind the player: Dummy(-50) places it 50 units
        // back.
        ia.DoMove(Me.transform.position + Me.transform.forward * distance);
        // Clears any speed the rigidbody had, so the enemy stays where it was put.
        ia.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Waits out the 3 s after TimeRespawn, then 5 more frames, so the test's hits land on an
        // enemy that can be hurt.
        Play.Until(() => ia.TimeRespawn + 3 < Time.time);
        Steps(5);
        return ia;
    }

    [Fact]
    public void TutorialSignsShowTheirTextsLightTheNextAndTheLastSendsBackToTheMenu()
    {
        // hanzo: an enemy one level below him fires at any angle.
        FPSParams me = StartSolo(true, "hanzo", "shuriken");
        // The tutorial runs as a solo game on map 4.
        Assert.True(Memory.isSolo);
        Assert.Equal(4, Memory.carte);
        // The map's own enemy ninja, which the last sign speaks of, ready to fight.
        FPSParams ia = Assert.Single(GameObject.FindGameObjectsWithTag("Ennemy")).GetComponent<FPSParams>();
        Play.Until(() => ia.isInstantiate, 2);
        // Kept to check that the enemy of the second tutorial starts with this same health.
        int life = ia.vieActuelle;
        Assert.False(Memory.Menu.activeSelf);
        // Sorting by Numero makes the array index follow the signs' order.
        Panneau[] signs = Object.FindObjectsOfType<Panneau>().OrderBy(p => p.Numero).ToArray();
        Assert.Equal(6, signs.Length);

        me.DoMove(signs[0].transform.position);
        Play.Wait(0.1f);
        // The first sign shows text 306 with its four movement placeholders replaced by the keys
        // bound here: Z, S, Q and D.
        Assert.Equal(Memory._TEXTES[306].Replace("##TOUCHEAVANCER##", "Z").Replace("##TOUCHERECULER##", "S").Replace("##TOUCHEGAUCHE##", "Q").Replace("##TOUCHEDROITE##", "D"), Memory.MissionIndication);
        Assert.True(signs[1].indicateur.gameObject.activeSelf);
        Assert.True(signs[0].isActuel);

        me.DoMove(signs[2].transform.position);
        Play.Wait(0.1f);
        // Reaching sign 2 sets the first respawn point 5 units in front of it, switches its own
        // indicator off and lights sign 3.
        Assert.Equal(signs[2].transform.position + signs[2].transform.forward * 5, Memory.Respawns[0]);
        Assert.False(signs[2].indicateur.gameObject.activeSelf);
        Assert.True(signs[3].indicateur.gameObject.activeSelf);

        me.boule = Cure.obfuscate(0); // his own stock used up
        me.DoMove(signs[4].transform.position);
        Play.Wait(0.5f);
        // Sign 4 refills an empty stock to 5 and puts Boule in hand.
        Assert.Equal(5, Cure.deObfuscate(me.boule));
        Assert.Equal("Boule", me.ArmeActuelle);
        // The enemy beyond the last sign fires at the player here: its weapons, passing through the last sign, set no sign off.
        Play.Until(() => Object.FindObjectsOfType<Arme>().Any(a => a.transform.position.z < signs[5].transform.position.z - 4), 30);
        Play.Wait(1);
        Assert.False(Memory.Menu.activeSelf);
        Assert.Same(me.gameObject, GameObject.FindWithTag("Player"));
        // Stops the enemy so it fires nothing more while the player walks onto the last sign.
        Play.StillEnemy();

        me.DoMove(signs[4].transform.position + Vector3.right * 10);
        Play.Wait(0.1f);
        me.DoMove(signs[5].transform.position);
        Play.Wait(0.1f);
        Assert.Equal(Memory._TEXTES[311], Memory.MissionIndication);
        me.DoMove(signs[5].transform.position + Vector3.back * 10);
        Play.Wait(0.2f);
        // Leaving sign 5 backwards ends the tutorial: main menu shown, player and the Game
        // GUIElement removed.
        Assert.Equal(Page.MainMenu, Memory.CurrentPage);
        Assert.True(Memory.Menu.activeSelf);
        Assert.Null(GameObject.FindWithTag("Player"));
        Assert.Null(GameObject.Find("/Game/GUIElement"));

        // A second tutorial is played on its map as newly loaded: a new enemy, unhurt, after the new player.
        Play.Click(Memory._TEXTES[261]);
        Play.Click(Memory._TEXTES[266]);
        // Waits for the new player to finish instantiating before looking for the new enemy.
        Play.Until(() => Me && Me.isInstantiate);
        FPSParams ia2 = Assert.Single(GameObject.FindGameObjectsWithTag("Ennemy")).GetComponent<FPSParams>();
        Assert.NotSame(ia, ia2);
        Assert.Equal(life, ia2.vieActuelle);
        // The new enemy's AI must take the new player's Run child as its target, with a limit of
        // 5.
        Play.Until(() => ia2.GetComponent<AI>().target == Me.transform.Find("Run"), 5);
        Assert.Equal(6, Object.FindObjectsOfType<Panneau>().Length);
    }

    [Fact]
    public void SoloGameSpawnsTheControllablePlayerAtARespawnPointAndTheEnemyIA0()
    {
        ClickPlay(false, "sakura", "cerisier");
        Play.Until(() => Me);
        // The spawn position must equal one of Memory.Respawns exactly.
        Assert.Contains(Me.transform.position, Memory.Respawns);
        Play.Until(() => Me.isControllable && Memory.Interface2 && Memory.Interface2.isInterfaceOk);
        FPSParams me = Me;
        Assert.True(Memory.isSolo);
        // A solo game uses map 0, with Memory.Map pointing at MapSolo.
        Assert.Equal(0, Memory.carte);
        Assert.Same(Memory.MapSolo, Memory.Map);
        Assert.Equal("Ennemy", GameObject.Find("IA0").tag);
        Assert.Equal(Page.None, Memory.CurrentPage);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.NotNull(Memory.MainCamera);
        Assert.False(Memory.Menu.activeSelf);
        Assert.True(me.isControllable);
        Assert.Equal("Kunai", me.ArmeActuelle);
        Assert.Equal(me.vieFinal, me.vieActuelle);
    }

    [Fact]
    public void BoundKeysWalkStrafeAndJumpTwiceAndTheMouseTurns()
    {
        FPSParams me = StartSolo(false);
        Dummy(-50);
        Vector3 start = me.transform.position;
        Hold("avancer", 1);
        Vector3 walked = me.transform.position - start;
        // One second held forward covers 0.8 to 1.2 times vitesseFinal; with a speed of 10 that is
        // 8 to 12 units. Sideways drift must round to 0.00.
        Assert.InRange(Vector3.Dot(walked, me.transform.forward), 0.8f * me.vitesseFinal, 1.2f * me.vitesseFinal);
        Assert.Equal(0, Vector3.Dot(walked, me.transform.right), 2);

        start = me.transform.position;
        Hold("droite", 0.5f);
        // Half a second of strafing allows 0.3 to 0.6 times the speed, roughly half the forward
        // range.
        Assert.InRange(Vector3.Dot(me.transform.position - start, me.transform.right), 0.3f * me.vitesseFinal, 0.6f * me.vitesseFinal);

        // Walking back plays the backward clip.
        EngineHooks.KeyDown(K("reculer"));
        Play.Wait(0.3f);
        Assert.True(me.ani.IsPlaying("arriere"));
        EngineHooks.KeyUp(K("reculer"));
        Play.Wait(0.04f);

        float yaw = me.transform.eulerAngles.y;
        EngineHooks.MouseMove(10, 0);
        Play.Wait(0.3f);
        // Yaw turns by 10 × Sensitivity, wrapped at 360: from 355 with a sensitivity of 1, it
        // reads 5.
        Assert.Equal((yaw + 10 * Memory.Sensitivity) % 360, me.transform.eulerAngles.y, 1);

        float ground = me.transform.position.y;
        Hold("sauter", 0.1f);
        // The first press counts one jump and lifts the player more than a unit; the second counts
        // the double jump.
        Assert.Equal(1, me.jump);
        float high = me.transform.position.y;
        Assert.True(high > ground + 1);
        Hold("sauter", 0.1f);
        Assert.Equal(2, me.jump);
        Assert.True(me.doubleSautFinal.saut2 > 0);
        Play.Wait(3);
        // After 3 s the player is back at ground height and the jump counter is reset.
        Assert.Equal(ground, me.transform.position.y, 1);
        Assert.Equal(0, me.jump);

        // A fall from 60 units up must leave exactly one active ground-impact effect when the
        // player lands.
        me.DoMove(me.transform.position + Vector3.up * 60);
        Play.Until(() => me.transform.position.y < ground + 0.1f, 5);
        Play.Wait(0.1f);
        Assert.Equal(1, Memory.GroundImpact.GetActiveCount());
    }

    [Fact]
    public void WallWalkCostsChakraAndHoldsThePlayerOnWaterWhereOthersSwimUnderIt()
    {
        FPSParams me = StartSolo(false, "hanzo", "shuriken");
        Dummy(-50);
        UnderwaterEffects effects = me.GetComponentInChildren<UnderwaterEffects>();
        int chakra = me.chakraActuel;
        Press("wallwalk");
        Assert.True(me.marcherMurActif);
        // Switching on takes between 1 and marcherMurFinal.chakra of chakra.
        Assert.InRange(me.chakraActuel, chakra - me.marcherMurFinal.chakra, chakra - 1);
        // At (140, 0, 140) the player is over water: wall walking holds the feet between
        // WaterLevel and WaterLevel + decalageWater, and the fog starts at 150.
        me.DoMove(new Vector3(140, 0, 140));
        Play.Wait(0.6f);
        Assert.True(me.Grounded);
        Assert.InRange(me.posJambe.position.y, Memory.WaterLevel, Memory.WaterLevel + Memory.decalageWater);
        Assert.Equal(150, RenderSettings.fogStartDistance);

        Press("wallwalk");
        Assert.False(me.marcherMurActif);
        Assert.Equal(0, Cure.deObfuscate(me.marcherMur));
        Play.Wait(1.5f);
        // Switched off, the player sinks more than 4 below the water, the fog closes to 10, and
        // underwater effect clones appear under UnderwaterEffects.
        Assert.True(me.posJambe.position.y < Memory.WaterLevel - 4);
        Assert.Equal(10, RenderSettings.fogStartDistance);
        Assert.Contains(effects.transform.Cast<Transform>(), c => c.name.EndsWith("(Clone)"));

        // Out of the water, the fog and clones return to normal and marcherMur reads above zero
        // again.
        me.DoMove(new Vector3(140, 5, 60));
        Play.Wait(2);
        Assert.Equal(150, RenderSettings.fogStartDistance);
        Assert.DoesNotContain(effects.transform.Cast<Transform>(), c => c.name.EndsWith("(Clone)"));
        Assert.True(Cure.deObfuscate(me.marcherMur) > 0);

        // Refused for want of chakra, it stays off and free to use once chakra is back.
        me.RemoveChakra(me.chakraActuel - 5);
        // With only 5 chakra the press is refused; after 75 more, one press turns it on, so the
        // refusal did not leave it half on.
        Press("wallwalk");
        me.AddChakra(75);
        Press("wallwalk");
        Assert.True(me.marcherMurActif);
    }

    [Fact]
    public void WeaponsAreSelectedByTheirKeysAndTheWheelSkipsWhatCannotBeUsed()
    {
        FPSParams me = StartSolo(false);
        Press("epee", 0.3f);
        Assert.Equal("Epee", me.ArmeActuelle);
        Press("shurikenombre", 0.3f);
        Assert.Equal("ShurikenOmbre", me.ArmeActuelle);
        // munition6 is the makibishi counter, emptied here.
        me.munition6 = Cure.obfuscate(0);
        // One wheel notch: the axis is held at 0.1 for 0.04 s, then returned to 0.
        EngineHooks.SetAxis("Mouse ScrollWheel", 0.1f);
        Play.Wait(0.04f);
        EngineHooks.SetAxis("Mouse ScrollWheel", 0);
        Play.Wait(0.3f);
        Assert.Equal("Fumigene", me.ArmeActuelle);
        EngineHooks.SetAxis("Mouse ScrollWheel", 0.1f);
        Play.Wait(0.04f);
        EngineHooks.SetAxis("Mouse ScrollWheel", 0);
        Play.Wait(0.3f);
        Assert.Equal("Epee", me.ArmeActuelle);
        Press("makibishi", 0.3f);
        // With no makibishi left, their key leaves the sword in hand.
        Assert.Equal("Epee", me.ArmeActuelle);
    }

    [Fact]
    public void SwordStrikeHurtsTheEnemyItHits()
    {
        FPSParams me = StartSolo(false);
        FPSParams ia = Dummy(2);
        Press("epee", 0.3f);
        int vie = ia.vieActuelle, damage = (int)(me.forceFinal * 6);
        // The player's position in the enemy's local space has a negative forward component when
        // the player stands behind it.
        bool fromBehind = Vector3.Dot(Vector3.forward, ia.transform.InverseTransformPoint(me.transform.position)) < 0;
        Hold("tirer", 0.3f);
        // Damage is forceFinal × 6, plus half again from behind by integer division: a force of 10
        // gives 60, or 90 from behind.
        Assert.Equal(vie - (fromBehind ? damage + damage / 2 : damage), ia.vieActuelle);
        Assert.Equal(me.vieFinal, me.vieActuelle);
    }

    [Fact]
    public void AKunaiIsThrownFromItsPoolHurtsTheEnemyAndGoesBack()
    {
        FPSParams me = StartSolo(false);
        FPSParams ia = Dummy(8);
        int vie = ia.vieActuelle, active = Memory.KunaiPool.GetActiveCount();
        Press("tirer", 0.06f);
        // One throw takes a kunai from 50 to 49 and makes one more pooled kunai active.
        Assert.Equal(49, Ammo(me.munition1));
        Assert.Equal(active + 1, Memory.KunaiPool.GetActiveCount());
        Play.Wait(0.5f);
        // The hit removes forceFinal × 2.5, truncated: a force of 3 gives 7. The kunai then
        // returns to the pool.
        Assert.Equal(vie - (int)(me.forceFinal * 2.5f), ia.vieActuelle);
        Assert.Equal(active, Memory.KunaiPool.GetActiveCount());
    }

    [Fact]
    public void AChargedVolleyThrowsOneShurikenPerChargeAndExplosiveKunaiAndSmokeBombDoTheirWork()
    {
        FPSParams me = StartSolo(false);
        FPSParams ia = Dummy(30);
        Press("shuriken", 0.3f);
        EngineHooks.KeyDown(K("tirersecondaire"));
        Play.Wait(2);
        // Checked while the key is still down: 2 s builds 5 charges, and the count already reads
        // 75.
        Assert.Equal(5, Cure.deObfuscate(me.tirSecondaire));
        Assert.Equal(75, Ammo(me.munition3));
        int active = Memory.ShurikenPool.GetActiveCount();
        EngineHooks.KeyUp(K("tirersecondaire"));
        Play.Wait(0.06f);
        // The release throws one shuriken per charge and resets the charge to 0.
        Assert.Equal(active + 5, Memory.ShurikenPool.GetActiveCount());
        Assert.Equal(0, Cure.deObfuscate(me.tirSecondaire));

        ia = Dummy(12);
        int vie = ia.vieActuelle;
        Press("kunaiexplosif", 0.3f);
        Press("tirer", 2);
        Assert.Equal(19, Ammo(me.munition2));
        Assert.True(ia.vieActuelle < vie);
        // Two seconds after the throw the explosive kunai has hurt the enemy and none is still
        // active.
        Assert.Equal(0, Memory.KunaiExplosifPool.GetActiveCount());

        Press("fumigene", 0.3f);
        int smoke = Memory.FumeePool.GetActiveCount();
        Press("tirer", 2);
        Assert.Equal(4, Ammo(me.munition5));
        Assert.Equal(smoke + 1, Memory.FumeePool.GetActiveCount());
    }

    [Fact]
    public void SecondaryFireWithNoAmmunitionLeftThrowsNothingAndSaysSo()
    {
        FPSParams me = StartSolo(false);
        me.munition1 = Cure.obfuscate(0);
        Hold("tirersecondaire", 0.5f);
        // With no kunai, secondary fire shows text 9 and throws nothing of the player's.
        Assert.Equal(Memory._TEXTES[9], Memory.MissionIndication);
        Assert.DoesNotContain(Memory.KunaiPool.GetActive(), k => k.GetComponent<Arme>().FPSParams == me);
        Assert.Equal(0, Cure.deObfuscate(me.tirSecondaire));
        Assert.Equal(0, Ammo(me.munition1));
    }

    [Fact]
    public void TheFuumaLocksOnTheEnemyInViewAndHomesOntoIt()
    {
        FPSParams me = StartSolo(false);
        FPSParams ia = Dummy(40);
        Press("shurikenombre", 0.3f);
        // Selecting the Fuuma locks onto the dummy in view before anything is thrown.
        Assert.Same(ia.gameObject, me.cibleActu);
        int vie = ia.vieActuelle;
        Press("tirer", 0.06f);
        Assert.Equal(0, Ammo(me.munition4));
        // The target steps 3 units aside after the throw, yet still takes forceFinal × 7, so the
        // shuriken follows it.
        ia.DoMove(ia.transform.position + me.transform.right * 3);
        Play.Wait(1);
        Assert.Equal(vie - (int)(me.forceFinal * 7), ia.vieActuelle);
        Assert.Equal(0, Memory.ShurikenOmbrePool.GetActiveCount());
    }

    [Fact]
    public void MakibishiAreLaidUpToTheMapLimitAndHurtWhoeverStepsOnThem()
    {
        FPSParams me = StartSolo(false);
        FPSParams ia = Dummy(-50);
        me.munition6 = Cure.obfuscate(5);
        Press("makibishi", 0.3f);
        for (int i = 0; i < 3; i++)
        {
            // Each caltrop is laid and followed by 0.7 s of strafing, so the three lie in
            // different places.
            Press("tirer", 1.2f);
            Hold("droite", 0.7f);
        }
        Assert.Equal(3, Memory.MakibishiPool.GetActiveCount());
        Press("tirer", 0.3f);
        // A fourth is refused with text 469, leaving 5 − 3 = 2 in stock.
        Assert.Equal(Memory._TEXTES[469], Memory.MissionIndication);
        Assert.Equal(2, Ammo(me.munition6));

        GameObject caltrop = Memory.MakibishiPool.GetActive()[0];
        int vie = ia.vieActuelle;
        ia.DoMove(caltrop.transform.position + Vector3.up);
        Play.Wait(0.2f);
        // Stepping on one hurts by forceFinal × 5, marks the enemy, and takes that caltrop out of
        // play, leaving 2.
        Assert.Equal(vie - (int)(me.forceFinal * 5), ia.vieActuelle);
        Assert.True(ia.makibishiActif);
        Assert.Equal(2, Memory.MakibishiPool.GetActiveCount());
        Assert.Equal(2, Cure.deObfuscate(Memory.CurrentMakibishi));
    }

    [Fact]
    public void PauseFreezesTheGameAndQuittingLeadsBackToTheMainMenu()
    {
        FPSParams me = StartSolo(false);
        Press("menu");
        Assert.Equal(Page.GameMenu, Memory.CurrentPage);
        // Pausing stops time, so held keys neither move the player nor register.
        Assert.Equal(0, Time.timeScale);
        Vector3 at = me.transform.position;
        Hold("avancer", 0.3f);
        Assert.Equal(at, me.transform.position);
        Assert.Equal(0, me.keyFront);

        Play.Click(Memory._TEXTES[291]);
        Assert.Equal(Page.None, Memory.CurrentPage);
        Assert.Equal(1, Time.timeScale);

        // Quitting while dead: the death camera goes too.
        Play.Until(() => Time.time > me.TimeRespawn + 3);
        me.RemovePtsVie(1000, me.gameObject, "Tonneau");
        Press("menu");
        Play.Click(Memory._TEXTES[292]);
        Play.Wait(0.1f);
        Assert.Equal(Page.MainMenu, Memory.CurrentPage);
        Assert.True(Memory.Menu.activeSelf);
        Assert.Null(GameObject.FindWithTag("Player"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ennemy"));
        // After quitting, the player, the enemies and every SmoothFollow are gone, and the menu
        // offers a solo game again.
        Assert.Empty(Object.FindObjectsOfType<SmoothFollow>());
        Play.Click(Memory._TEXTES[261]);
        Assert.True(Play.Has(Memory._TEXTES[267]));
    }
}
