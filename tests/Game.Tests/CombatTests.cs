/*
 * Runs the game through the Play helpers into a solo training scene and checks combat rules,
 * deaths, crates, missions, experience and the HUD through FPSParams fields, Memory's shared lists
 * and scene objects. Solo is the common start: it logs in, waits for the enemy named IA0, parks it
 * unless asked not to, and waits until both fighters are past their respawn time. Ammo, level and
 * wave values are stored encoded, so tests go through Cure in both directions. Tests read
 * Memory.ListKill[0] and Memory.ListCaisse[0] as the entry just added.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Solo combat outcomes, enemies, missions, experience, ambient life and the HUD, through the Host's scene.</summary>
public class CombatTests
{
    static FPSParams Me => Memory.PlayerOrigine ? Memory.PlayerOrigine.GetComponent<FPSParams>() : null;
    static Transform Map => Memory.Map.transform;

    /// <summary>Logs in, starts the solo training, waits until the player can act and is past its spawn protection;
    /// the enemy is parked asleep unless the test wants it.</summary>
    static FPSParams Solo(string login = "sakura", string password = "cerisier", bool enemy = false)
    {
        Play.Solo(false, login, password);
        Play.Until(() => Ai && Ai.isInstantiate);
        if (!enemy) Play.StillEnemy();
        // Mathf.Max takes whichever fighter respawned later, and 3 more seconds put both past
        // their spawn protection before any hit is dealt.
        Play.Until(() => Time.time > Mathf.Max(Me.TimeRespawn, Ai.TimeRespawn) + 3);
        return Me;
    }

    /// <summary>
    /// Looked up by name on each access; null when no object named IA0 exists.
    /// </summary>
    static FPSParams Ai => GameObject.Find("IA0")?.GetComponent<FPSParams>();
    static float Ammo(string obfuscated) => Cure.deObfuscate(obfuscated);
    static KeyCode Key(string name) => Memory.Inputs[name].keycode;

    static void GoTo(FPSParams p, Vector3 at)
    {
        p.DoTeleport(at);
        // The 0.3 s pause lets triggers at the new spot, such as hazards, crates and mission
        // signs, fire before the test asserts.
        Play.Wait(0.3f);
    }

    [Fact]
    public void HazardsHurtAndTheRulesScaleTheDamage()
    {
        FPSParams me = Solo(), ai = Ai;
        GoTo(me, Map.Find("Feu").position);
        // From the full 100, the fire leaves 70.
        Assert.Equal(70, me.vieActuelle);
        // The hazard's hit is logged in the crate list with Feu as its weapon.
        Assert.Equal("Feu", Memory.ListCaisse[0].bonus[0].arme);
        // Deep water: 10 a step while more than 100 below the surface.
        GoTo(me, new Vector3(0, Memory.WaterLevel - 110, 0));
        Assert.InRange(me.vieActuelle, 1, 60);
        GoTo(me, Vector3.zero);

        // The enemy's class beats the player's: x1.2; a sword from behind: x1.5.
        me.AddPtsVie(100);
        // 10 × 1.2 = 12, so 100 − 12 = 88; AddPtsVie(100) had refilled health to the 100 cap.
        me.RemovePtsVie(10, ai.gameObject, "Kunai");
        Assert.Equal(88, me.vieActuelle);
        // Two metres behind the player, so the next hit comes from the back.
        ai.transform.position = me.transform.position - me.transform.forward * 2;
        // 10 × 1.2 × 1.5 = 18, and 88 − 18 = 70.
        me.RemovePtsVie(10, ai.gameObject, "Epee");
        Assert.Equal(70, me.vieActuelle);
        Assert.False(me.Respiration.isPlaying);

        // A level 60 attacker is capped at 30 against a level 15 player.
        ai.niveau = Cure.obfuscate(60);
        // A Kunai, so the sword-from-behind factor does not apply even though the enemy still
        // stands behind.
        me.RemovePtsVie(50, ai.gameObject, "Kunai");
        Assert.Equal(40, me.vieActuelle);
        me.RemovePtsVie(25, ai.gameObject, "Kunai");
        Assert.True(me.Respiration.isPlaying, "breathing below 20 % health");

        // Leaving the map: 1000 "Poison".
        GoTo(me, new Vector3(600, 1, 0));
        Assert.True(me.alreadyDied);
        Assert.Equal(0, me.vieActuelle);
    }

    [Fact]
    public void RageFillsFromOthersHitsUntilFull()
    {
        FPSParams me = Solo(), ai = Ai;
        // With vague at 1, the test expects jaugeRageMax to be 50.
        me.vague = Cure.obfuscate(1);
        Assert.Equal(50, me.jaugeRageMax);
        // Damage the player deals to itself adds no rage.
        me.RemovePtsVie(20, me.gameObject, "Tonneau");
        Assert.Equal(0, me.jaugeRage);
        me.RemovePtsVie(20, ai.gameObject, "Kunai");
        // The enemy's 20 counts as 20 × 1.2 = 24 with the class factor.
        Assert.Equal(24, me.jaugeRage);
        Assert.False(me.Rage.isPlaying);
        me.RemovePtsVie(30, ai.gameObject, "Kunai");
        // 24 + 30 × 1.2 = 60 is clamped to the 50 maximum, and a full gauge starts the rage sound.
        Assert.Equal(50, me.jaugeRage);
        Assert.True(me.Rage.isPlaying);
    }

    [Fact]
    public void DeathShowsTheKillerDropsABonusThenRespawnsOnTheFireKey()
    {
        FPSParams me = Solo(), ai = Ai;
        // Spends 10 kunai so that the respawn's reset to the starting count shows.
        me.ChangeMunition1(-10);
        me.RemovePtsVie(1000, ai.gameObject, "Kunai");

        Assert.True(me.alreadyDied);
        Assert.False(me.isControllable);
        // Memory.getLogin builds the killer's name from clan and login; the victim's name carries
        // its clan in brackets.
        Assert.Equal(Memory.getLogin(ai.clan, ai.login), Memory.ListKill[0].tueur);
        Assert.Equal("[Kiri] sakura", Memory.ListKill[0].victime);
        Assert.Equal(1, ai.thisJoueurCompteur.score);
        Assert.Equal(1, me.thisJoueurCompteur.mort);
        GameObject ragdoll = GameObject.Find("ninjaRagdollF(Clone)");
        Assert.NotNull(ragdoll);
        SmoothFollow cam = Object.FindObjectsOfType<SmoothFollow>().Single();
        Assert.Same(ai.transform, cam.target);
        Assert.False(Memory.MainCamera.enabled);
        // The death camera is the main camera now (the tutorial's signs look for it).
        Assert.Same(cam.GetComponent<Camera>(), Camera.main);

        // By 5.5 s after death, the enemy has dropped a crate marked spawnFromNMI and text 12 is
        // shown; by 7 s the ragdoll is gone.
        Play.Wait(5.5f);
        Bonus drop = Object.FindObjectsOfType<Bonus>().Single(b => b.spawnFromNMI);
        Assert.True(Play.Has(Memory._TEXTES[12]));
        Play.Wait(1.5f);
        Assert.Null(GameObject.Find("ninjaRagdollF(Clone)"));
        Assert.True(me.alreadyDied, "waits for the fire key");

        // Holding the fire key until control returns, then releasing it, brings the player back.
        EngineHooks.KeyDown(Key("tirer"));
        Play.Until(() => me.isControllable);
        EngineHooks.KeyUp(Key("tirer"));
        Play.Wait(0.2f);
        Assert.False(me.alreadyDied);
        Assert.Equal(me.vieFinal, me.vieActuelle);
        Assert.Equal(Ammo(Memory.StartKunai), Ammo(me.munition1));
        Assert.True(Memory.MainCamera.enabled);
        Assert.Empty(Object.FindObjectsOfType<SmoothFollow>());

        // The dropped crate gives what it holds once, then goes.
        Caisse before = Memory.ListCaisse[0];
        GoTo(me, drop.transform.position);
        // A pickup puts a new entry at the front of the crate list.
        Assert.NotSame(before, Memory.ListCaisse[0]);
        Play.Wait(0.1f);
        // Unity's == is true against null for a destroyed object, so this checks that the crate
        // was destroyed.
        Assert.True(drop == null);
    }

    [Fact]
    public void CratesGiveWhatTheyHoldAndComeBack()
    {
        FPSParams me = Solo();
        Transform crates = Map.Find("Caisses");
        float kunai = Ammo(me.munition1);
        GoTo(me, crates.Find("munition1").position);
        Assert.Equal(kunai + 25, Ammo(me.munition1));
        Assert.Equal("Kunai", Memory.ListCaisse[0].bonus[0].arme);
        Assert.Equal(25, Memory.ListCaisse[0].bonus[0].nombre);
        Assert.True(Play.Has("+ 25"));
        // The crate's mesh stays hidden while it waits to come back, and walking away and back in
        // the meantime gives nothing.
        Assert.False(crates.Find("munition1/Armature").gameObject.activeSelf);
        GoTo(me, Vector3.zero);
        GoTo(me, crates.Find("munition1").position);
        Assert.Equal(kunai + 25, Ammo(me.munition1));

        // 100 − 70 = 30 left; the vie crate brings health to 80, a gain of 50.
        me.RemovePtsVie(70, me.gameObject, "Bonus");
        GoTo(me, crates.Find("vie").position);
        Assert.Equal(80, me.vieActuelle);
        GoTo(me, crates.Find("chakra").position);
        Assert.Equal("Chakra", Memory.ListCaisse[0].bonus[0].arme);
        Assert.Equal(me.chakraFinal, me.chakraActuel);

        // The random crate picks by the clock: second 1 of 20 gives 70 Kunai.
        GoTo(me, Vector3.zero);
        // Waits, at most 25 s, for the clock to sit 0.6 to 1.2 s into its 20 s cycle before
        // stepping onto the crate.
        Play.Until(() => Time.time % 20 > 0.6f && Time.time % 20 < 1.2f, 25);
        kunai = Ammo(me.munition1);
        GoTo(me, crates.Find("munition5").position);
        Assert.Equal(kunai + 70, Ammo(me.munition1));

        Play.Wait(15);
        Assert.True(crates.Find("munition1/Armature").gameObject.activeSelf);
    }

    [Fact]
    public void BarrelBlastHurtsWhatIsNearThenComesBack()
    {
        FPSParams me = Solo(), ai = Ai;
        Tonneau barrel = Map.Find("Tonneau").GetComponent<Tonneau>();
        // It rests 0.2 above the ground (at 0).
        Assert.Equal(0.2f, barrel.GetComponent<Collider>().bounds.min.y, 2);
        // The enemy and the player each stand 12 from the barrel, on different axes.
        ai.DoTeleport(barrel.transform.position + new Vector3(0, 0, 12));
        GoTo(me, barrel.transform.position + new Vector3(12, 0, 0));
        int aiLife = ai.vieActuelle;
        // A first 40 leaves the barrel whole and the enemy unhurt; only the second 40 sets off the
        // blast.
        barrel.RemovePtsVie(40, me.gameObject);
        Play.Wait(1);
        Assert.Equal(aiLife, ai.vieActuelle);
        barrel.RemovePtsVie(40, me.gameObject);
        Play.Wait(1);
        Assert.True(ai.vieActuelle < aiLife);
        Assert.True(me.alreadyDied, "the blast kills its own thrower");
        // The kill is logged with weapon Tonneau, and character 9 of Memory.accomplissement is set
        // to '1'.
        Assert.Equal("Tonneau", Memory.ListKill[0].arme);
        Assert.Equal('1', Memory.accomplissement[9]);
        // Once blown, the barrel is invisible and its collider is a trigger, so it blocks nothing
        // until the 20 s wait has brought it back.
        Assert.False(barrel.GetComponent<MeshRenderer>().enabled);
        Assert.True(barrel.GetComponent<Collider>().isTrigger);
        Play.Wait(20);
        Assert.True(barrel.GetComponent<MeshRenderer>().enabled);
        Assert.False(barrel.GetComponent<Collider>().isTrigger);
    }

    [Fact]
    public void EnemyMatchesThePlayersLevelFightsDiesAndRespawns()
    {
        FPSParams me = Solo(enemy: true), ai = Ai;
        Assert.Equal(14, Cure.deObfuscate(ai.niveau));
        Assert.NotEqual("", ai.login);
        Assert.Equal(me.classeFinal[1], ai.classeFinal[2]);

        // Hit in the back while it faces 0° 30 m off, beyond its throwing range: it turns round and closes in to fire.
        Play.StillEnemy();
        ai.DoTeleport(me.transform.position + Vector3.forward * 30);
        ai.AddTick(0f, 0f, 0f, 0f, 0f, Time.time);
        Play.Wait(2);
        // The AI is switched on again only after the teleport and the tick have had 2 s.
        ai.GetComponent<AI>().enabled = true;
        float xp = (float)System.Convert.ToDouble(Cure.decryptAES(Memory.xp));
        // A 1-damage hit starts the reaction; keyFire1 becoming 1 shows that the enemy has started
        // firing.
        ai.RemovePtsVie(1, me.gameObject, "Kunai");
        Play.Until(() => ai.keyFire1 == 1, 30);
        ai.DoTeleport(me.transform.position + me.transform.forward * 12);
        Play.Until(() => me.vieActuelle < me.vieFinal, 60);

        // initPosition is read before the kill so that the respawn spot can be checked.
        Vector3 home = ai.GetComponent<AI>().initPosition;
        ai.RemovePtsVie(1000, me.gameObject, "Kunai");
        Assert.True(ai.alreadyDied);
        // A level 14 kill gives 14 × 3 = 42 experience, the same +42 that the HUD shows.
        Assert.Equal(xp + 14 * 3, (float)System.Convert.ToDouble(Cure.decryptAES(Memory.xp)));
        Play.Until(() => !ai.isHidden(), 7);
        Assert.Equal(ai.vieFinal, ai.vieActuelle);
        Assert.True(Vector3.Distance(home, ai.transform.position) < 2);

        // The experience reaches the game server in its next batch.
        Play.Until(() => Cure.deObfuscate(Memory.xpToSave) == 0, 30);
        // The stored id is a float, so it is rounded to the int that Request.CheckPlayer takes.
        var www = Request.CheckPlayer(Mathf.RoundToInt(Cure.deObfuscate(Memory.id)));
        Play.Until(() => www.isDone);
        var player = new System.Xml.XmlDocument();
        player.LoadXml(www.downloadHandler.text);
        Assert.Equal(xp + 14 * 3, (float)System.Convert.ToDouble(player.DocumentElement.GetAttribute("experience")));
    }

    /// <summary>Walks into a mission's sign, holds the chat key and accepts.</summary>
    static Mission Launch(FPSParams me, string name)
    {
        Mission mission = Map.Find("Missions/" + name).GetComponent<Mission>();
        // Stepping away first makes the arrival a new entry into the sign's trigger.
        GoTo(me, Vector3.zero);
        GoTo(me, mission.transform.position);
        Assert.Contains(Memory.Inputs["chat"].description, Memory.MissionIndication);
        EngineHooks.KeyDown(Key("chat"));
        Play.Until(() => Memory.CurrentPage == Page.GameMission);
        EngineHooks.KeyUp(Key("chat"));
        Assert.Same(mission, Memory.Mission);
        Play.Click(Memory._TEXTES[289]);
        return mission;
    }

    [Fact]
    public void RaceThroughTheCheckpointsSavesTheSuccessAndGivesXp()
    {
        FPSParams me = Solo();
        int races = (int)Cure.deObfuscate(Memory.course);
        Mission race = Launch(me, "MissionC");
        Transform course = Map.Find("Course00");
        Assert.True(course.gameObject.activeSelf);
        Assert.Equal(4, race.totalCheckPoint);
        Transform ring = course.Find("3/anneau");
        float turned = ring.localEulerAngles.z;
        Play.Wait(0.25f);
        // The expected turn is 25 to 35 degrees in 0.25 s, about 120 degrees a second;
        // Mathf.DeltaAngle keeps the wrap at 360 from skewing the result.
        Assert.InRange(Mathf.DeltaAngle(turned, ring.localEulerAngles.z), 25, 35);
        double xp = System.Convert.ToDouble(Cure.decryptAES(Memory.xp));
        // Checkpoints are visited in child order, and each one hides once reached.
        for (int i = 0; i < 4; i++)
        {
            GoTo(me, course.GetChild(i).position);
            Assert.False(course.GetChild(i).gameObject.activeSelf);
        }
        Assert.Null(Memory.Mission);
        Assert.Equal(races + 1, Cure.deObfuscate(Memory.course));
        Assert.True(System.Convert.ToDouble(Cure.decryptAES(Memory.xp)) > xp);
        Assert.False(course.gameObject.activeSelf);
    }

    [Fact]
    public void AssassinationSucceedsOnTheTargetAndFailsOnDeath()
    {
        FPSParams me = Solo();
        int kills = (int)Cure.deObfuscate(Memory.assassinnat);
        Mission hunt = Launch(me, "MissionA");
        Play.Until(() => Memory.MissionObject && Memory.MissionObject.GetComponent<FPSParams>().isInstantiate);
        FPSParams target = Memory.MissionObject.GetComponent<FPSParams>();
        Assert.True(target.GetComponent<AI>().isMission);
        // Her level 15 adds one more enemy, on the mission too, which goes with the target.
        AI extra = null;
        // Searches each frame, for up to 5 s, for a mission AI other than the target.
        Play.Until(() => (extra = Object.FindObjectsOfType<AI>().FirstOrDefault(a => a.isMission && a.gameObject != Memory.MissionObject)) != null, 5);
        Assert.Equal(2, Object.FindObjectsOfType<AI>().Count(a => a.isMission));
        Assert.Equal(hunt.login, target.login);
        Assert.True(Vector3.Distance(hunt.initSpawn, target.transform.position) <= 30);
        Play.Until(() => Time.time > target.TimeRespawn + 3);

        // Killing the target ends the mission as a success and destroys both mission enemies.
        target.RemovePtsVie(5000, me.gameObject, "Kunai");
        Play.Wait(0.2f);
        Assert.Null(Memory.Mission);
        Assert.Equal(kills + 1, Cure.deObfuscate(Memory.assassinnat));
        Assert.True(target == null);
        Assert.True(extra == null);

        Launch(me, "MissionA");
        Play.Until(() => Memory.MissionObject);
        // On the second run the player dies instead; the mission ends and the count stays at one
        // more.
        me.RemovePtsVie(1000, Ai.gameObject, "Kunai");
        Play.Wait(0.2f);
        Assert.Null(Memory.Mission);
        Assert.Equal(kills + 1, Cure.deObfuscate(Memory.assassinnat));
    }

    [Fact]
    public void AmbientLifeMovesAndTheMusicFollowsTheFight()
    {
        FPSParams me = Solo();
        Transform fish = Map.Find("Fish/0"), animal = Map.Find("Animaux/0");
        Vector3 fishAt = fish.position, animalAt = animal.position;
        Play.Until(() => animal.position != animalAt, 20);
        Assert.True(animal.GetComponent<Animation>().IsPlaying("walk") || animal.GetComponent<Animation>().IsPlaying("run"));
        Assert.Equal(fishAt, fish.position);
        GoTo(me, new Vector3(140, -8, 140));
        Assert.True(me.transform.position.y < Memory.WaterLevel);
        Assert.NotEqual(fishAt, fish.position);

        AudioSource baston = Memory.PlayerOrigine.transform.Find("Musique/Baston").GetComponent<AudioSource>();
        AudioSource calm = Memory.PlayerOrigine.transform.Find("Musique/Ambiance").GetComponent<AudioSource>();
        Play.Until(() => calm.volume >= Memory.VolumeMusique, 20);
        Play.Wait(1);
        Assert.True(calm.isPlaying);
        Assert.False(baston.isPlaying);
        // A hit on the player switches the music to Baston within 4 s.
        me.RemovePtsVie(10, Ai.gameObject, "Kunai");
        Play.Wait(4);
        Assert.True(baston.isPlaying);
        Assert.False(calm.isPlaying);

        // Blood on a hit enemy goes back to its pool.
        Ai.RemovePtsVie(10, me.gameObject, "Kunai");
        // The blood effect is found as a child of the hit enemy; 2.5 s later it is inactive and
        // unparented, back in its pool.
        StopBlood blood = Ai.GetComponentInChildren<StopBlood>();
        Play.Wait(2.5f);
        Assert.False(blood.gameObject.activeSelf);
        Assert.Null(blood.transform.parent);
    }

    [Fact]
    public void HudShowsLifeXpAndLevelAndTheInterfaceKeyHidesIt()
    {
        FPSParams me = Solo();
        UnityEngine.UI.Text Hud(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>();
        Assert.Equal("100/100", Hud("TexteVie").text);
        Assert.Equal(Memory._TEXTES[274] + 15, Hud("Level").text);
        me.RemovePtsVie(30, Ai.gameObject, "Kunai");
        Play.Wait(0.5f);
        // 30 × 1.2 = 36, so 100 − 36 = 64.
        Assert.Equal("64/100", Hud("TexteVie").text);

        Ai.RemovePtsVie(5000, me.gameObject, "Kunai");
        Play.Wait(0.5f);
        Assert.Equal("+42", Hud("TexteExperienceGet").text);
        // The kill message fills the ##VICTIME## and ##TUEUR## slots of text 275.
        Assert.True(Play.Has(Memory._TEXTES[275].Replace("##VICTIME##", Memory.ListKill[0].victime).Replace("##TUEUR##", "[Kiri] sakura")));

        // A skill's picto shows its time running out.
        Play.Run("key " + Key("wallwalk"));
        RectTransform timer = GameObject.Find("MarcherMurTimeFull").GetComponent<RectTransform>();
        Assert.True(timer.GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.True(timer.sizeDelta.x > 0);
        Play.Wait(1);
        Assert.True(timer.sizeDelta.x <= 0);

        GameObject gui = GameObject.Find("TexteVie").transform.parent.parent.gameObject;
        Play.Run("key " + Key("interface"));
        Assert.False(gui.activeSelf);

        // Old screenshots are deleted first so that Assert.Single counts only the new one, and
        // again afterwards.
        foreach (string f in System.IO.Directory.GetFiles(".", "Screenshot_*.png")) System.IO.File.Delete(f);
        Play.Run("key " + Key("printscreen"));
        Play.Wait(0.1f);
        Assert.Single(System.IO.Directory.GetFiles(".", "Screenshot_*.png"));
        foreach (string f in System.IO.Directory.GetFiles(".", "Screenshot_*.png")) System.IO.File.Delete(f);
    }
}
