/*
 * Picks, equips and animates the held weapon, checks whether the current weapon or skill can be
 * used, and handles the player's death, respawn and the kill and bonus feeds. AnimateArme destroys
 * the old model in A_actuelle and attaches a new one under the right-hand bone. It reads doFire to
 * choose between one model and a fan of copies. CanFire reports a refusal through NoMoreFire,
 * which only the local player sees. Dy is a coroutine that clears every active effect, spawns a
 * ragdoll, runs the death camera and countdown, and then respawns the player, or the AI for a
 * non-local character.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class FPSParams : MonoBehaviour
{
    /// <summary>
    /// Coroutine that swaps the held model to the one named by arme; it must run through
    /// StartCoroutine or the wait and everything after it never happens.
    /// </summary>
    IEnumerator AnimateArme(string arme)
    {
        // Only the throwable branches use these two counters, and only when doFire is 2.
        int nbArmes = 0,
            iArmes = 0;

        // The "switch" animation is given 0.4 s and the model swap happens 0.2 s in, roughly
        // halfway through it.
        Animate("switch", .4f);
        yield return new WaitForSeconds(.2f);

        // The previous model is destroyed before any new one is made, so only one A_actuelle hangs
        // off the hand at a time.
        if(A_actuelle)
            Destroy(A_actuelle);

        // The hand bone is looked up once and cached; if the path is missing it stays null, no
        // model is created, and only the hide calls at the end still run.
        if(!A_reference)
            A_reference = thisTransform.Find("Main Camera/ninja/Bone_brasD/Bone_avbrasD/Bone_mainD");

        if(A_reference)
        {
            switch(arme)
            {
                case "Kusanagi":
                    // Placed from the bone's world position, 0.02 back along forward, 0.3 toward
                    // the bone's left and 0.4 up. It is parented to the hand only by the shared
                    // step after the switch.
                    A_actuelle = (GameObject)Instantiate(A_kusanagi, new Vector3(A_reference.position.x, A_reference.position.y, A_reference.position.z) - (A_reference.forward * .02f) - (A_reference.right * .3f) + (A_reference.up * .4f), A_reference.rotation);
                    break;
                case "Epee":
                    A_actuelle = (GameObject)Instantiate(A_epee, new Vector3(A_reference.position.x, A_reference.position.y, A_reference.position.z) - (A_reference.forward * .02f) - (A_reference.right * .3f) + (A_reference.up * .4f), A_reference.rotation);
                    break;
                case "KunaiExplosif":
                case "Kunai":
                    // With doFire below 2 a single model is held. Otherwise an empty "actuelle"
                    // holder is made, and copies are added only when doFire is exactly 2, so a
                    // larger value leaves the holder empty.
                    if(doFire < 2)
                        A_actuelle = (GameObject)Instantiate(arme == "Kunai" ? A_kunai : A_kunaiExplo, A_reference.position, A_reference.rotation);
                    else
                        A_actuelle = new GameObject("actuelle");

                    // These local angles and position are set after parenting, so they are
                    // measured in the hand bone's space rather than the world.
                    A_actuelle.transform.parent = A_reference;
                    A_actuelle.transform.localEulerAngles = new Vector3(355, 8, 359);
                    A_actuelle.transform.localPosition = new Vector3(-.75f, -.2063214f, -.01495291f);

                    if(doFire == 2)
                    {
                        // The copy count comes through Cure from tirSecondaire, truncated to int
                        // and clamped to at least 1. A value of 0 still shows one kunai.
                        nbArmes = Mathf.Max(1, (int)Cure.deObfuscate(tirSecondaire));
                        for(iArmes = 0; iArmes < nbArmes; iArmes++)
                        {
                            GameObject iArmeGO = (GameObject)Instantiate(arme == "Kunai" ? A_kunai : A_kunaiExplo, A_actuelle.transform.position, A_actuelle.transform.rotation);

                            iArmeGO.layer = 31;
                            iArmeGO.transform.parent = A_actuelle.transform;
                            // Each copy is tilted 2 degrees more on X than the last, so a count of
                            // 3 gives 0, 2 and 4 degrees, a small fan.
                            iArmeGO.transform.localEulerAngles = iArmes * new Vector3(2, 0, 0);
                        }
                    }

                break;
                case "Shuriken":
                    if(doFire < 2)
                        A_actuelle = (GameObject)Instantiate(A_shuriken, A_reference.position, A_reference.rotation);
                    else
                        A_actuelle = new GameObject("actuelle");

                    A_actuelle.transform.parent = A_reference;
                    A_actuelle.transform.localEulerAngles = new Vector3(23, 314, 140);
                    A_actuelle.transform.localPosition = new Vector3(-.8823165f, .7160935f, -.1947563f);

                    if(doFire == 2)
                    {
                        // Same copy count rule as the kunai branch; the shuriken fan steps 6
                        // degrees per copy, so 3 copies sit at 0, 6 and 12 degrees.
                        nbArmes = Mathf.Max(1, (int)Cure.deObfuscate(tirSecondaire));
                        for(iArmes = 0; iArmes < nbArmes; iArmes++)
                        {
                            GameObject iArmeGO = (GameObject)Instantiate(A_shuriken, A_actuelle.transform.position, A_actuelle.transform.rotation);

                            iArmeGO.layer = 31;
                            iArmeGO.transform.parent = A_actuelle.transform;
                            iArmeGO.transform.localEulerAngles = iArmes * new Vector3(6, 0, 0);
                        }
                    }

                break;
                case "Fumigene":
                    if(doFire < 2)
                        A_actuelle = (GameObject)Instantiate(A_fumigene, A_reference.position, A_reference.rotation);
                    else
                        A_actuelle = new GameObject("actuelle");

                    A_actuelle.transform.parent = A_reference;
                    A_actuelle.transform.localEulerAngles = Vector3.zero;
                    A_actuelle.transform.localPosition = new Vector3(-1.05f, .272757f, -.3558153f);
                    // The holder is scaled to 0.8. Each copy resets its local scale to 1, so it
                    // inherits the 0.8 through its parent.
                    A_actuelle.transform.localScale = Vector3.one * .8f;

                    if(doFire == 2)
                    {
                        nbArmes = Mathf.Max(1, (int)Cure.deObfuscate(tirSecondaire));
                        for(iArmes = 0; iArmes < nbArmes; iArmes++)
                        {
                            GameObject iArmeGO = (GameObject)Instantiate(A_fumigene, A_actuelle.transform.position, A_actuelle.transform.rotation);

                            iArmeGO.layer = 31;
                            iArmeGO.transform.parent = A_actuelle.transform;
                            iArmeGO.transform.localScale = Vector3.one;
                            // Smoke copies are spread by position instead of angle. Copy i sits at
                            // i × (-0.1, 0, 0.03), for example (-0.2, 0, 0.06) for the third one.
                            iArmeGO.transform.localPosition = iArmes * new Vector3(-.1f, 0, .03f);
                        }
                    }
                break;
                case "Boule":
                    // The spell ball is spawned 0.3 to the bone's left and 0.1 up, in world space,
                    // and is parented later by the shared step.
                    A_actuelle = (GameObject)Instantiate(A_sort, new Vector3(A_reference.position.x, A_reference.position.y, A_reference.position.z) - (A_reference.right * .3f) + (A_reference.up * .1f), A_reference.rotation);

                    // The "as" cast yields null when the prefab has no ParticleSystem. The trails
                    // access below would then throw and stop the coroutine before the hide calls.
                    ParticleSystem A_sols = A_actuelle.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
                    // The trail colour stays classeColor for its whole life while its alpha fades
                    // from 1 at birth to 0 at death.
                    Gradient gradient = new Gradient();
                    gradient.SetKeys(
                        new GradientColorKey[] {
                            new GradientColorKey(classeColor, 0.0f),
                            new GradientColorKey(classeColor, 1.0f),
                        },
                        new GradientAlphaKey[] {
                            new GradientAlphaKey(1.0f, 0.0f),
                            new GradientAlphaKey(0.0f, 1.0f)
                        }
                    );

                    // Unity particle modules are handles onto the live system, so setting
                    // colorOverLifetime on this local copy changes the spawned effect.
                    ParticleSystem.TrailModule trails = A_sols.trails;
                    trails.colorOverLifetime = gradient;

                break;
                case "ShurikenOmbre":
                    A_actuelle = (GameObject)Instantiate(A_fumaa, A_reference.position, A_reference.rotation);
                    A_actuelle.transform.parent = A_reference;
                    A_actuelle.transform.localEulerAngles = new Vector3(10, 330, 350);
                    A_actuelle.transform.localPosition = new Vector3(-.7772495f, .02997415f, -.1700053f);
                break;
                case "Makibishi":
                    A_actuelle = (GameObject)Instantiate(A_makibishi, A_reference.position, A_reference.rotation);
                    A_actuelle.transform.parent = A_reference;
                    A_actuelle.transform.localEulerAngles = new Vector3(334, 322, 0);
                    A_actuelle.transform.localPosition = new Vector3(-.953343f, .598677f, -.1169541f);
                break;
                default:
                    // Any other name, such as a skill without a hand model, creates a lightning
                    // effect between both middle fingers. Find returns null on a missing bone, and
                    // reading .gameObject from it throws.
                    GameObject Bone_majeurD01 = A_reference.Find("Bone_majeurD01").gameObject;
                    GameObject Bone_majeurG01 = thisTransform.Find("Main Camera/ninja/Bone_brasG/Bone_avbrasG/Bone_mainG/Bone_majeurG01").gameObject;

                    // The effect is spawned at the midpoint of the two finger bones with no
                    // rotation. The shared parenting step keeps that world position.
                    A_actuelle = (GameObject)Instantiate(A_sort1, (Bone_majeurD01.transform.position + Bone_majeurG01.transform.position) / 2, Quaternion.identity);
                    LineRenderer lightningLine = A_actuelle.transform.Find("LightningLine").GetComponent("LineRenderer") as LineRenderer;
                    lightningLine.startColor = classeColor;
                    lightningLine.endColor = classeColor;
                    // Both fingers are handed to Lightning as its objects array; index 0 is the
                    // right hand and index 1 is the left.
                    Lightning A_lightning = A_actuelle.GetComponent("Lightning") as Lightning;
                    A_lightning.objects = new GameObject[2];
                    A_lightning.objects[0] = Bone_majeurD01;
                    A_lightning.objects[1] = Bone_majeurG01;

                break;
            }

            // Every branch ends here, so the hand becomes the parent for the cases that did not
            // set it. Layer 31 is applied to the holder, and the copies set it themselves.
            if(A_actuelle != null)
            {
                A_actuelle.transform.parent = A_reference;
                A_actuelle.layer = 31;
            }
        }

        // Passes false only for the weapon that was just chosen, and true for anything else,
        // including every non-sword name.
        hideSword(arme != "Epee");
        hideKusanagi(arme != "Kusanagi");
    }

    /// <summary>
    /// Falls back to the nearest earlier weapon in a fixed order that still has ammo, and is meant
    /// for when the current one runs dry. Epee is always marked as available, so the scan always
    /// finds a weapon once the current one is in the list.
    /// </summary>
    void AutoArmeSwitch()
    {
        string[] typeArmes = new string[] {"Epee", "Kunai", "KunaiExplosif", "Shuriken", "ShurikenOmbre", "Fumigene", "Makibishi"};
        // All six ammo checks run every time, even when the search stops early.
        bool[] municionsArmesVraiOuFaux = new bool[] {true, hasMunition1(), hasMunition2(), hasMunition3(), hasMunition4(), hasMunition5(), hasMunition6()};
        int i = 0,
            pos = -1;

        // The search stops at the first match, and pos stays -1 when ArmeActuelle is not one of
        // these seven, for example a skill. The downward loop is then skipped and nothing
        // switches.
        for(; i < typeArmes.Length && pos < 0; i++)
        {
            if(ArmeActuelle == typeArmes[i])
                pos = i;
        }

        // Scans from the current weapon toward Epee. From Shuriken (3), with hasMunition3 false
        // and hasMunition2 true, it switches to KunaiExplosif.
        for(i = pos; i >= 0; i--)
        {
            if(municionsArmesVraiOuFaux[i])
            {
                // If the current weapon still has ammo it is the first hit, and nothing is
                // restarted.
                if(pos == i)
                    break;

                StartCoroutine(SetArme(typeArmes[i]));

                break;
            }
        }

    }

    /// <summary>
    /// Lowers a delay by the MultiShoot bonus while that mode is active, with a floor of 0.15. A
    /// speed of 1 with a bonus of 0.3 gives 0.7, and 0.3 minus 0.3 gives 0.15.
    /// </summary>
    float GetSpeed(float speed)
    {
        speed -= J1EActif && J1EType == "MultiShoot" ? multiShootFinal.speed : 0;
        return Mathf.Max(.15f, speed);
    }

    /// <summary>
    /// Returns true only when the current weapon or skill may be used right now. Most refusals call
    /// NoMoreFire with a message index first. A name not listed here, or a skill whose stat is
    /// zero, returns false without a message.
    /// </summary>
    public virtual bool CanFire(bool isTS)
    {
        switch(ArmeActuelle)
        {
            case "Epee":
                return true;
            case "Kunai":
            case "KunaiExplosif":
            case "Shuriken":
            case "Fumigene":
                if(hasMunitionActuel())
                    return true;

                // A throwable with no ammo fails silently on primary fire. On secondary fire it
                // passes while the count from tirSecondaire is non-zero.
                if(!isTS)
                    break;

                if(Cure.deObfuscate(tirSecondaire) == 0)
                    NoMoreFire(9);
                else
                    return true;

                break;
            case "ShurikenOmbre":
                if(hasMunitionActuel())
                {
                    // ShurikenOmbre also needs cibleActu, a current target, on top of ammo.
                    if(cibleActu)
                        return true;
                    else
                        NoMoreFire(8);
                }
                else
                    NoMoreFire(9);
                break;
            case "Makibishi":
                if(hasMunitionActuel())
                    return true;

                NoMoreFire(9);
                break;
            case "Boule":
                if(bouleFinal.degat > 0)
                {
                    // All chakra checks are strict. With cas equal to the cost the skill is
                    // refused with message 10.
                    if(Cure.deObfuscate(cas) > bouleFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "Bouclier":
                if(bouclierFinal.last > 0)
                {
                    if(Cure.deObfuscate(cas) > bouclierFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "Kusanagi":
                if(kusanagiFinal.degat > 0)
                {
                    if(Cure.deObfuscate(cas) > kusanagiFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "AcierRenforce":
                if(acierRenforceFinal.rayon > 0)
                {
                    if(Cure.deObfuscate(cas) > acierRenforceFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "ChakraVie":
                if(chakraVieFinal.last > 0)
                {
                    // ChakraVie passes while it is already active even without enough chakra. It
                    // is refused with message 391 in RELIQUE mode when this player's id matches
                    // Memory.parcheminOwner.
                    if(Cure.deObfuscate(cas) > chakraVieFinal.chakra || chakraVieActif)
                    {
                        if(Memory.partie == (int)GameMode.RELIQUE && Cure.deObfuscate(id) == Memory.parcheminOwner)
                            NoMoreFire(391);
                        else
                            return true;
                    }
                    else
                        NoMoreFire(10);
                }
                break;
            case "Deflagration":
                // Deflagration can only start while Grounded. In the air, or with degat at zero,
                // it returns false with no message.
                if(Grounded && deflagrationFinal.degat > 0)
                {
                    if(Cure.deObfuscate(cas) > deflagrationFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "Phoenix":
                // The rage skills need the local player, a stat above zero, enough chakra, a found
                // target point (cibleFind not zero) and a full jaugeRage. A full gauge is one that
                // has reached jaugeRageMax or more.
                if(isMine && phoenixFinal.degat > 0)
                {
                    if(Cure.deObfuscate(cas) > phoenixFinal.chakra && cibleFind != Vector3.zero)
                    {
                        if(jaugeRage >= jaugeRageMax)
                            return true;
                        else
                            NoMoreFire(6);
                    }
                    else
                        NoMoreFire(10);
                }
                else
                    NoMoreFire(10);
                break;
            case "Vague":
                if(isMine && vagueFinal.degat > 0)
                {
                    if(Cure.deObfuscate(cas) > vagueFinal.chakra && cibleFind != Vector3.zero)
                    {
                        if(jaugeRage >= jaugeRageMax)
                            return true;
                        else
                            NoMoreFire(6);
                    }
                    else
                        NoMoreFire(10);
                }
                break;
            case "Pieux":
                if(isMine)
                {
                    // Pieux is the only rage skill that also needs Grounded. In the air it shows
                    // message 7.
                    if(Grounded)
                    {
                        if(pieuxFinal.degat > 0)
                        {
                            if(Cure.deObfuscate(cas) > pieuxFinal.chakra && cibleFind != Vector3.zero)
                            {
                                if(jaugeRage >= jaugeRageMax)
                                    return true;
                                else
                                    NoMoreFire(6);
                            }
                            else
                                NoMoreFire(10);
                        }
                    }
                    else
                        NoMoreFire(7);
                }
                break;
            case "Tornade":
                if(isMine && tornadeFinal.degat > 0)
                {
                    if(Cure.deObfuscate(cas) > tornadeFinal.chakra && cibleFind != Vector3.zero)
                    {
                        if(jaugeRage >= jaugeRageMax)
                            return true;
                        else
                            NoMoreFire(6);
                    }
                    else
                        NoMoreFire(10);
                }
                break;
            case "Raijin":
                if(kamiRaijinFinal.last > 0)
                {
                    if(Cure.deObfuscate(cas) > kamiRaijinFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "Sarutahiko":
                if(kamiSarutahikoFinal.last > 0)
                {
                    if(Cure.deObfuscate(cas) > kamiSarutahikoFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "Fujin":
                if(kamiFujinFinal.last > 0)
                {
                    if(Cure.deObfuscate(cas) > kamiFujinFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "Susanoo":
                if(kamiSusanooFinal.last > 0)
                {
                    if(Cure.deObfuscate(cas) > kamiSusanooFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
            case "Kagutsuchi":
                if(kamiKagutsuchiFinal.last > 0)
                {
                    if(Cure.deObfuscate(cas) > kamiKagutsuchiFinal.chakra)
                        return true;

                    NoMoreFire(10);
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Feedback for a refused action, shown only on the local player's instance.
    /// </summary>
    public virtual void NoMoreFire(int message)
    {
        if(!isMine)
            return;

        // Index 0, a negative value or any index past the end of Memory._TEXTES shows no text, but
        // the NoMore feedback below still plays.
        if(message > 0 && message < Memory._TEXTES.Length)
            Memory.ShowInfos(Memory._TEXTES[message]);

        // Not restarted while it is already playing, so repeated refusals in quick succession do
        // not stack.
        if(NoMore && !NoMore.isPlaying)
            NoMore.Play();
    }

    /// <summary>
    /// Death coroutine. killerParams and killer may be null, and an empty arme marks a death
    /// without a weapon. That case skips the kill feed and the death report, and in RELIQUE and
    /// CHRONO mode it also skips the countdown.
    /// </summary>
    public virtual IEnumerator Dy(FPSParams killerParams, GameObject killer, string arme)
    {
        // Kill-streak state is cleared here, so a streak never carries over a death.
        kitutu = 0;
		numLast = 0;
		classeKillWithoutDie = new string[5];
		classeKillWithoutDieNum = 0;
        // Each active power is switched off through its own off routine where one exists, so its
        // side effects are undone rather than only the flag.
        if(bouclierActif)
            BouclierOff();

        if(marcherMurActif)
        {
            marcherMurActif = false;
            timeMarcherMur = Time.time;
            if(Memory.Interface2 && isMine)
                StartCoroutine(Memory.Interface2.StopTimeout("MarcherMur"));
        }

        // J1E is called with the now-false flag and J1ETime is stamped, the same pattern
        // marcherMur uses with its timer.
        if(J1EActif)
        {
            J1EActif = false;
            J1ETime = Time.time;
            J1E(J1EActif);
        }

        teleportationActif = false;

        if(acierRenforceActif)
            AcierRenforceOff();

        if(chakraVieActif)
            ChakraVie();

        // The Fujin timer is stopped here, but unlike the four kami below, no Fujin flag is
        // cleared in this method.
        if(Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.StopTimeout("Fujin"));

        kamiRaijinActif = false;
        kamiRaijinOrigine = null;
        if(Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.StopTimeout("Raijin"));

        kamiSarutahikoActif = false;
        kamiSarutahikoOrigine = null;
        if(Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.StopTimeout("Sarutahiko"));

        kamiSusanooActif = false;
        kamiSusanooOrigine = null;
        if(Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.StopTimeout("Susanoo"));

        kamiKagutsuchiActif = false;
        kamiKagutsuchiOrigine = null;
        if(Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.StopTimeout("Kagutsuchi"));

        hideKami();

        isOnFire = false;
        fumigeneActif = false;
        timeFumigene = Time.time;

        makibishiActif = false;
        timeMakibishi = Time.time;
        timeUlti = Time.time;

        LowLifeLocal(false);

        if(isMine && cible)
            cible.SetActive(false);

        if(killerParams && arme != "")
            SendKillMessage(killerParams.thisJoueurCompteur, arme);

        // The ragdoll takes the male or female prefab from sexe and this player's death materials,
        // at the player's position and rotation.
        Transform ninjaDead = (Transform)Instantiate((sexe == "H" ? Memory.DeadH : Memory.DeadF), thisTransform.position, thisTransform.rotation);
        ninjaDead.Find("ninjaRag").GetComponent<Renderer>().materials = this.ninjaDead;
        // The impulse pushes away from the killer and upward. A killer due east gives the
        // direction (-1, 0.5, 0) times 300, before any other scaling. It is skipped when killer is
        // null.
        if(killer)
            ninjaDead.Find("Master_C").GetComponent<Rigidbody>().AddForce((((ninjaDead.position - killer.transform.position).normalized + (Vector3.up / 2)) * 300), ForceMode.Impulse);

        if(isNetwork)
        {
            // Only the owner's instance releases the relic, so the unset is sent once.
            if(isMine && Memory.partie == (int)GameMode.RELIQUE && Cure.deObfuscate(id) == Memory.parcheminOwner)
                NetworkGlobal.UnsetParchemin();

            if(Memory.partie == (int)GameMode.CTF)
            {
                // A CTF flag carried by this player, matched by id on either base, is dropped
                // where posJambe is.
                if(Memory.Base01.drapeauJoueur != null && Cure.deObfuscate(id) == Cure.deObfuscate(Memory.Base01.drapeauJoueur.id))
                    StartCoroutine(Memory.Base01.drapeauDrop(posJambe.position));
                
                if(Memory.Base02.drapeauJoueur != null && Cure.deObfuscate(id) == Cure.deObfuscate(Memory.Base02.drapeauJoueur.id))
                    StartCoroutine(Memory.Base02.drapeauDrop(posJambe.position));
            }
        }

        HidePlayer();
        SetFire(0);

        // Everything below runs only for the local player; remote players and AIs go to the else
        // branch.
        if(isMine)
        {
            if(A_actuelle)
                Destroy(A_actuelle);

            // The killer id is rounded to int for the network call and the weapon name is turned
            // into its index.
            if(isNetwork && killerParams && arme != "")
                NetworkInit.CallDead(Mathf.RoundToInt(Cure.deObfuscate(killerParams.id)), Memory.GetArme(arme));

            Input.ResetInputAxes();
            GameObject camDead = (GameObject)Instantiate(Memory.CameraDead, thisTransform.position, Quaternion.identity);
            SmoothFollow smoothFollow = camDead.GetComponent("SmoothFollow") as SmoothFollow;

            if(killer)
            {
                // Dying by your own hand, or with no killer at all, points the death camera at the
                // map's "AutoKill" object.
                if(killer != gameObject)
                    smoothFollow.target = killer.transform;
                else
                    smoothFollow.target = Memory.Map.transform.Find("AutoKill");
            }
            else
                smoothFollow.target = Memory.Map.transform.Find("AutoKill");

            camDead.GetComponent<Camera>().renderingPath = Memory.MainCamera.renderingPath;
            Memory.MainCamera.enabled = false;

            if(Memory.Mission)
                StartCoroutine(Memory.Mission.Fail());

            if(A_actuelle)
                Destroy(A_actuelle);

            // The wait is 3 s, or 11 s in CTF. It is set to the current time, so the loop is
            // skipped, for a death with no weapon in RELIQUE or CHRONO.
            float timeDead = Time.time + 3;
            if(Memory.partie == (int)GameMode.CTF)
                timeDead += 8;

            if(arme == "" && Memory.partie == (int)GameMode.RELIQUE)
                timeDead = Time.time;

            if(arme == "" && Memory.partie == (int)GameMode.CHRONO)
                timeDead = Time.time;

            while(timeDead > Time.time)
            {
                // The number shown rounds up, so 2.3 s left displays 3.
                Memory.ShowPermanentInfos(Memory._TEXTES[11].Replace("##TIME##", Mathf.Ceil(timeDead - Time.time).ToString()));
                yield return null;
            }

            Memory.HidePermanentInfos();
            Memory.ShowPermanentInfos(Memory._TEXTES[12]);

            if(arme != "")
            {
                // After a weapon death the player must hold the fire key. Online play also needs
                // NetworkInit.restart set, and the menu and chat must be closed. A death with no
                // weapon respawns at once.
                while(!Input.GetKey(Memory.Inputs["tirer"].keycode) || (isNetwork && !NetworkInit.restart) || Memory.Interface2.showMenu || Memory.Interface2.showChatText)
                    yield return null;
            }

            Destroy(camDead);
            Memory.MainCamera.enabled = true;

            // CTF respawns at the base of the player's groupe, group 1 at Base01 and any other at
            // Base02; the other modes use the shared respawn.
            if(Memory.partie == (int)GameMode.CTF)
                DoTeleport((groupe == 1 ? Memory.Base01.GetRespawn() : Memory.Base02.GetRespawn()));
            else
                DoTeleport(Memory.GetRespawn());

            // One frame passes between the teleport and ShowPlayer.
            yield return null;
            ShowPlayer();
            StartCoroutine(InitCurrent());
            if(isNetwork)
                NetworkInit.CallRespawn(thisTransform.position);
        }
        else
        {
            if(this.AI)
            {
                if(this.AI.isMission)
                {
                    // A mission AI is removed for good instead of being respawned.
                    Destroy(gameObject);
                }
                else
                {
                    // A non-mission AI sleeps for 6 s, then comes back at its initPosition. A
                    // non-AI remote player gets no respawn here.
                    this.AI.wakeUp = false;
                    yield return new WaitForSeconds(6f);
                    thisTransform.position = this.AI.initPosition;
                    ShowPlayer();
                    StartCoroutine(InitCurrent());
                }
            }
        }
    }

    /// <summary>
    /// Scores the death and pushes a new line to the top of the shared kill feed. A null killer
    /// leaves both the scores and the feed unchanged.
    /// </summary>
    public virtual void SendKillMessage(JoueurCompteur killer, string arme)
    {
        if(killer == null)
            return;

        thisJoueurCompteur.addMort();
        killer.addFrag();

        // Each entry shifts down one slot, starting from index NumKill. A full list drops its last
        // line, since the cap below keeps NumKill at or below Length - 1.
        for(int i = Memory.NumKill; i > 0; i--)
            Memory.ListKill[i] = Memory.ListKill[i-1];

        Memory.ListKill[0] = new Kill(Memory.getLogin(clan, login), Memory.getLogin(killer.clan, killer.login), arme);
        // With a feed of length 6, the count grows 0, 1, … up to 5 and then stays there.
        Memory.NumKill = Mathf.Min(Memory.NumKill + 1, Memory.ListKill.Length - 1);
    }

    /// <summary>
    /// Pushes one Caisse, built from all the given bonuses, to the top of the shared bonus feed
    /// with the same shift-down used for kills.
    /// </summary>
    public virtual void AddBonus(params CaisseBonus[] bonus)
    {
        int i = Memory.NumCaisse;

        for(; i > 0; i--)
            Memory.ListCaisse[i] = Memory.ListCaisse[i-1];

        Memory.ListCaisse[0] = new Caisse(bonus);
        // The count grows by one, capped at Memory.ListKill.Length - 1.
        Memory.NumCaisse = Mathf.Min(Memory.NumCaisse + 1, Memory.ListKill.Length - 1);
    }
}
