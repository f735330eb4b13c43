/*
 * Runs a character's per-frame and per-physics-step behaviour. Update handles the respawn
 * invincibility marker, achievements, the relic-mode scroll bonus, the once-per-second chakra and
 * life tick, timed effects, heartbeat audio, weapon firing by ArmeActuelle, target search for the
 * local player and shadows, then ends with UpdateCollisions. FixedUpdate sets the fire state and
 * reads a network tick for rotation, and for position on remote copies. It turns key fields into
 * input, then runs ground, jump, rotation, animation, water, slide and move in that order. Ground
 * detection and jumping write Grounded, angle, normalToWalk, altitude and jump, which rotation and
 * movement read later in the same step.
 */
using UnityEngine;
using Photon.Pun;

public partial class FPSParams : MonoBehaviour
{
    /// <summary>
    /// Each frame, the sections below run in order. The method stops early when the character is
    /// not instantiated, no local player origin exists, or isHidden is true. A teleport in this
    /// frame skips the final UpdateCollisions.
    /// </summary>
    public virtual void Update()
    {

        if (!isInstantiate || (Memory.PlayerOrigine == null) || isHidden())
        {
            return;
        }

        if (isNetwork)
        {
            // This runs every frame while networked, so any other code that sets timeScale is
            // overridden again on the next frame.
            Time.timeScale = 1; // Time Scale à 1 en multi => Impossible à mettre sur Time.timeScale = 0 => Seulement dans game manager ...
        }

        #region Invincibilite
        if (!isMine || !isPlayer) // Enleve le joueur player sur les autres joueurs
        {
            // The marker stays on for 3 seconds after TimeRespawn. With a respawn at 100 s, it
            // shows until 103 s and is hidden from then on.
            if (TimeRespawn + 3 > Time.time)
            {
                deadInvincibilite.SetActive(true);
            }
            else
            {
                deadInvincibilite.SetActive(false);
            }
        }
        #endregion

        #region accomplissement
        if (isMine)
        {
            // Dividing the seconds since respawn by 60 gives minutes. At 601 s the result is
            // 10.02, which triggers achievement 23. The save call repeats every frame while the
            // condition holds.
            if ((Time.time - TimeRespawn) / 60 > 10) // 10 minutes à respawn après ...
            {
                Memory.DoCoroutine(Memory.saveAccomplissement(23));
            }
            // Achievement 24 depends only on the player count and is also requested every frame
            // while the count is 14 or more.
            if (Memory.NumJoueur >= 14)
            {
                Memory.DoCoroutine(Memory.saveAccomplissement(24));
            }
        }
        #endregion

        #region parchemin
        if (Memory.partie == (int)GameMode.RELIQUE)
        {
            // Only the character whose id matches parcheminOwner gets these effects. Every other
            // character resets parcheminInit, so the refill below runs again on the next pickup.
            if (Cure.deObfuscate(id) == Memory.parcheminOwner)
            {
                // nbr is the player count plus one and scales both the heal and the stat bonus.
                int nbr = Memory.NumJoueur + 1;
                // timeAddChakra is moved one second ahead by the chakra section later in this
                // Update. This heal therefore runs at most once per second, in the same frame as
                // that tick, and never while parcheminStayTimer is -1.
                if ((Time.time > timeAddChakra) && (Memory.parcheminStayTimer != -1))
                {
                    // With 3 players (nbr 4) and niveau 4, the heal is 4 * 30 / 4 = 30 life
                    // points.
                    AddPtsVie((int)Mathf.Ceil((nbr * 30) / Cure.deObfuscate(niveau)));
                }

                if ((Memory.parcheminTimer != -1) && ((PhotonNetwork.Time - Memory.parcheminTimer) <= Memory.parcheminTimerDuration)) // Quand le parchemin a ete recup le porteur a un bonus ... le temps de se calmer
                {
                    // TimeBonusParcho holds the last run time, so the boosted stats are rebuilt at
                    // most every half second during the bonus window.
                    if (TimeBonusParcho + 0.5f < Time.time)
                    {
                        // The bonus falls linearly from half the duration times nbr at pickup down
                        // to zero when the window ends. With duration 20, nbr 4 and 6 s elapsed:
                        // 10 * 4 - 3 * 4 = 28.
                        int parcheminBonus = Mathf.RoundToInt((float)((Memory.parcheminTimerDuration / 2) * nbr - ((PhotonNetwork.Time - Memory.parcheminTimer) / 2) * nbr));


                        int force1 = Mathf.RoundToInt(Cure.deObfuscate(force)) + parcheminBonus; // Bonus à partir qu'il a le parchemin ...
                        // assassinnat at 25 or more adds a flat 5 force on top of the bonus.
                        // course at 40 or more does the same for vitesse below.
                        if (Cure.deObfuscate(assassinnat) >= 25)
                        {
                            force1 += 5;
                        }
                        int vitesse1 = Mathf.RoundToInt(Cure.deObfuscate(vitesse)) + parcheminBonus; // Bonus à partir qu'il a le parchemin ...
                        if (Cure.deObfuscate(course) >= 40)
                        {
                            vitesse1 += 5;
                        }
                        int vie1 = Mathf.RoundToInt(Cure.deObfuscate(vie)) + parcheminBonus; // Bonus à partir qu'il a le parchemin ...
                        int chakra1 = Mathf.RoundToInt(Cure.deObfuscate(chakra)) + parcheminBonus;

                        // The bonus is added to the raw stat before the Calculate converters, so
                        // its effect on the final value depends on those conversions.
                        forceFinal = Calculate.GetForce(force1);
                        vitesseFinal = Calculate.GetVitesse(vitesse1);
                        vieFinal = Calculate.GetVie(vie1);


                        // When the bonus decays, vieFinal drops, and current life is capped down
                        // with it before being stored back in vas and shown on the owner's
                        // interface.
                        if (vieActuelle > vieFinal)
                        {
                            vieActuelle = vieFinal;
                        }
                        vas = Cure.obfuscate(vieActuelle);
                        if ((Memory.Interface2 != null) && isMine)
                        {
                            StartCoroutine(Memory.Interface2.UpdateVie(vieActuelle));
                        }

                        chakraFinal = Calculate.GetChakra(chakra1);

                        // Chakra follows the same rule: it is capped to the new chakraFinal,
                        // stored in cas and shown only for the owner.
                        if (chakraActuel > chakraFinal)
                        {
                            chakraActuel = chakraFinal;
                        }
                        cas = Cure.obfuscate(chakraActuel);
                        if ((Memory.Interface2 != null) && isMine)
                        {
                            StartCoroutine(Memory.Interface2.UpdateChakra(chakraActuel));
                        }

                        TimeBonusParcho = Time.time;
                    }
                }
                // Holding time is measured in PhotonNetwork.Time against the shared
                // parcheminTimer. Achievement 18 is then requested every frame after the first
                // minute.
                if ((Memory.parcheminTimer != -1) && isMine && ((PhotonNetwork.Time - Memory.parcheminTimer) > 60)) // 1 minute avec le parchemin sur soi, sans parchemin temp à -1
                {
                    Memory.DoCoroutine(Memory.saveAccomplissement(18));
                }

                // This block runs once per pickup. It refills life and chakra to vieFinal and
                // chakraFinal as they stand after the bonus block above.
                if (parcheminInit == false) // L'init ne se fait pas en même temps ... Pour l'avoir en memoire il faut que le joueur existe ...
                {
                    // Recharger la vie comme voulu par le json
                    vieActuelle = vieFinal;

                    // Achievement 17 needs more than 400 life right after the refill, and only the
                    // owner checks it.
                    if (isMine && (vieActuelle > 400))
                    {
                        Memory.DoCoroutine(Memory.saveAccomplissement(17));
                    }

                    vas = Cure.obfuscate(vieActuelle);

                    chakraActuel = chakraFinal;
                    cas = Cure.obfuscate(chakraActuel);

                    // Jutsu
                    if (
                        (Cure.deObfuscate(phoenix) > 0) ||
                        (Cure.deObfuscate(pieux) > 0) ||
                        (Cure.deObfuscate(vague) > 0) ||
                        (Cure.deObfuscate(tornade) > 0)
                        )
                    {
                        // If any of the four jutsu stats is above zero, the rage gauge fills at
                        // pickup. Only the owner plays the rage effect, sends it through
                        // NetworkInit when networked and updates the interface.
                        jaugeRage = jaugeRageMax; // Resultats !!!
                        if (isMine)
                        {
                            PlayRage();

                            // Network
                            if (isNetwork) {
                                NetworkInit.RageLocal();
                            }
                        }
                        if ((Memory.Interface2 != null) && isMine)
                        {
                            StartCoroutine(Memory.Interface2.UpdateRage(1));
                        }  
                    }

                    parcheminInit = true;
                }
            }
            else
            {
                parcheminInit = false;
            }
        }
        #endregion

        #region chakra +5
        // This is the once-per-second tick. It adds 5 chakra unless chakraVieActif is set. While a
        // ChangerObjet J1E is active it adds life, and while Susanoo is active it adds
        // kamiSusanooOrigine.val1 life. The next tick is set one second later.
        if (Time.time > timeAddChakra)
        {
            if (!chakraVieActif)
            {
                AddChakra(5);
            }
            if (J1EActif)
            {
                if (J1EType == "ChangerObjet")
                {
                    // Half the changerObjet stat is given as life, rounded. For example, 30 gives
                    // 15 life per second.
                    AddPtsVie(Mathf.RoundToInt(Cure.deObfuscate(changerObjet) / 2));
                }
            }
            if (kamiSusanooActif)
            {
                AddPtsVie(kamiSusanooOrigine.val1);
            }
            timeAddChakra = Time.time + 1;
        }

        #endregion

        #region marcherMur

        // WaitNextMarcherMur is started whenever the wall-walk end time has passed and
        // marcherMurActif is still set.
        if (marcherMurActif && (timeMarcherMur < Time.time))
        {
            StartCoroutine(WaitNextMarcherMur());
        }
        #endregion

        #region J1E
        if (J1EActif)
        {
            // J1E ends through WaitNextJ1E on timeout. The ChangerObjet type also ends as soon as
            // isMoving is true; isMoving is set from input in FixedUpdate.
            if (J1ETime < Time.time)
            {
                StartCoroutine(WaitNextJ1E());
            }
            else if (J1EType == "ChangerObjet")
            {
                if (isMoving)
                {
                    StartCoroutine(WaitNextJ1E());
                }
            }
        }
        #endregion // Fin J1E

        #region fumigeneActif
        // Smoke and caltrop effects expire when their end times pass. makibishiActif halves
        // movement in UpdateMove, and fumigeneActif keeps a character out of the ShurikenOmbre
        // target search.
        if (fumigeneActif)
        {
            if (Time.time > timeFumigene)
            {
                fumigeneActif = false;
            }
        }
        #endregion

        #region makibishi
        if (makibishiActif)
        {
            // As with the smoke flag, only the flag is cleared here; nothing else about the
            // caltrops changes in this section.
            if (Time.time > timeMakibishi)
            {
                makibishiActif = false;

            }
        }
        #endregion
        #region coeur
        if (Coeur)
        {
            if (chakraVieActif)
            {
                // The heartbeat plays at full volume and fades to 0 over the last 2 seconds before
                // timeChakraVie. During the first second of the window that starts at
                // timeChakraVie - chakraVieFinal.last, it rises from 0. With last 10 and
                // timeChakraVie 110: at 100.5 the volume is 0.5, and at 109 it is also 0.5.
                float volume = 1;
                if (timeChakraVie - Time.time < 2)
                {
                    volume = (timeChakraVie - Time.time) / 2;
                }
                else if ((timeChakraVie - chakraVieFinal.last - Time.time) > -1)
                {
                    volume = -(timeChakraVie - chakraVieFinal.last - Time.time);
                }

                if (!Coeur.isPlaying) { Coeur.Play(); }
                Coeur.volume = volume;
            }
            else
            {
                // When the effect is not active, the heartbeat is stopped, but only if it is
                // playing.
                if (Coeur.isPlaying) { Coeur.Stop(); }
            }
        }

        #endregion
        // Firing needs doFire above zero and a solid collider. Every case waits until Time.time
        // passes that weapon's TimeArme entry, keyed by ArmeActuelle.
        if ((doFire > 0) && (thisCollider.isTrigger == false))
        {
            switch (ArmeActuelle)
            {
                case "Epee":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes2(0.5f);
                    break;
                case "Kunai":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes(GetSpeed(0.4f));
                    break;
                case "KunaiExplosif":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes(GetSpeed(0.6f));
                    break;
                case "Shuriken":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes(GetSpeed(0.3f));
                    break;
                case "ShurikenOmbre":
                    // This weapon needs cibleActu, which the target search later in this method
                    // sets. The owner sends the call over the network first and then runs it
                    // locally.
                    if (cibleActu) // si cible dans le zoom camera
                    {
                        if (Time.time > TimeArme[ArmeActuelle])
                        {
                            if (isMine && isNetwork)
                            {
                                NetworkInit.CallShurikenOmbre(cibleActu);
                            }
                            ShurikenOmbre(cibleActu);
                        }
                    }
                    break;
                case "Makibishi":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes2(GetSpeed(1f));
                    break;
                case "Fumigene":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes(GetSpeed(1f));
                    break;
                case "Boule":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes2(0.5f + (Cure.deObfuscate(boule) / 100));

                    break;
                case "Bouclier":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Bouclier();
                    break;
                case "Kusanagi":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Armes2(0.85f);
                    break;
                case "AcierRenforce":
                    if (Time.time > TimeArme[ArmeActuelle])
                        AcierRenforce();
                    break;
                case "ChakraVie":
                    if (Time.time > TimeArme[ArmeActuelle])
                        ChakraVie();
                    break;
                case "Deflagration":
                    if (Time.time > TimeArme[ArmeActuelle])
                        Deflagration();
                    break;
                // Phoenix, Vague, Pieux and Tornade call J2E, while the later kami cases call J3E.
                // All of them fire only for the owner, at cibleFind. The range search runs after
                // this switch, so that point comes from the previous frame. With no point,
                // NoMoreFire(10) is called.
                case "Phoenix":
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J2E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Vague":
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J2E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Pieux":
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J2E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Tornade":
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J2E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Kagutsuchi":
                    // The kami techniques follow the same pattern as the cases above but call J3E
                    // at cibleFind.
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J3E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Susanoo":
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J3E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Fujin":
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J3E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Raijin":

                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J3E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                case "Sarutahiko":
                    if (isMine && Time.time > TimeArme[ArmeActuelle])
                    {
                        if (cibleFind != Vector3.zero)
                        {
                            J3E(cibleFind);
                        }
                        else
                        {
                            NoMoreFire(10);
                        }
                    }
                    break;
                default:
                    break;

            }
        } // Fin doFire > 0

        // Target search runs only for the local player. Area techniques look for a ground point
        // within range, ShurikenOmbre picks an enemy, and any other weapon hides the marker.
        if (isMine) // Rayon Portée
        {
            bool respect = false;
            float distanceMax = 0;
            Vector3 origin = Memory.MainCamera.transform.position;
            JoueurCompteur target = null;
            // distanceMax is the distance field of the matching Final stats for the selected
            // technique.
            if ((ArmeActuelle == "Phoenix") || (ArmeActuelle == "Vague") || (ArmeActuelle == "Pieux") || (ArmeActuelle == "Tornade") || (ArmeActuelle == "Raijin") || (ArmeActuelle == "Sarutahiko") || (ArmeActuelle == "Fujin") || (ArmeActuelle == "Susanoo") || (ArmeActuelle == "Kagutsuchi"))
            {
                if (ArmeActuelle == "Phoenix") {
                    distanceMax = phoenixFinal.distance;
                }
                else if (ArmeActuelle == "Vague") {
                    distanceMax = vagueFinal.distance;
                }
                else if (ArmeActuelle == "Pieux") {
                    distanceMax = pieuxFinal.distance;
                }
                else if (ArmeActuelle == "Tornade") {
                    distanceMax = tornadeFinal.distance;
                }
                else if (ArmeActuelle == "Raijin") {
                    distanceMax = kamiRaijinFinal.distance;
                }
                else if (ArmeActuelle == "Sarutahiko") {
                    distanceMax = kamiSarutahikoFinal.distance;
                }
                else if (ArmeActuelle == "Fujin") {
                    distanceMax = kamiFujinFinal.distance;
                }
                else if (ArmeActuelle == "Susanoo") {
                    distanceMax = kamiSusanooFinal.distance;
                }
                else if (ArmeActuelle == "Kagutsuchi") {
                    distanceMax = kamiKagutsuchiFinal.distance;
                }

                // The first ray goes straight ahead up to distanceMax against layer mask 2304. If
                // it hits nothing, a line is dropped 100 units straight down from the point at
                // full range, so aiming into the air still finds the ground below.
                if (Physics.Raycast(Memory.MainCamera.transform.position, Memory.MainCamera.transform.forward, out hit, distanceMax, 2304))
                {
                    // A zero hit point is treated as no hit, because cibleFind uses Vector3.zero
                    // to mean "no target". A found point is lifted 0.2 above the surface.
                    if (hit.point != Vector3.zero)
                    {
                        cible.SetActive(true);
                        cibleFind = new Vector3(hit.point.x, hit.point.y + 0.2f, hit.point.z);
                        respect = true;
                    }
                }
                else
                {
                    if (Physics.Linecast(Memory.MainCamera.transform.position + Memory.MainCamera.transform.forward * distanceMax, Memory.MainCamera.transform.position + Memory.MainCamera.transform.forward * distanceMax - Vector3.up * 100, out hit, 2304))
                    {
                        if (hit.point != Vector3.zero)
                        {
                            cible.SetActive(true);
                            cibleFind = new Vector3(hit.point.x, hit.point.y + 0.2f, hit.point.z);
                            respect = true;
                        }
                    }
                }


                // If neither cast found a point, the stored point is cleared, so the jutsu cases
                // above call NoMoreFire on the next frame.
                if (!respect)
                {
                    cibleFind = Vector3.zero;
                    cible.SetActive(false);
                }
            }
            else if (ArmeActuelle == "ShurikenOmbre")
            {
                // The search starts with no target. A candidate must not be a spectator, must have
                // a solid collider and no smoke, must not be this character, and must be an enemy.
                // Any player counts as an enemy when Memory.groupe is 0; otherwise a different
                // groupe is needed. It must also be visible with no blocking hit from the camera.
                cibleFind = Vector3.zero;
                cibleActu = null; // Met Null l'objet avant => pour empêcher d'utiliser lorsque pas visible

                // The search cone is 150 units and 23 degrees. lAngle shrinks to the best angle
                // found, so the candidate nearest the aim line wins, while the distance limit
                // stays at 150.
                float lDistance = 150; float lAngle = 23; int joueur = 0;

                while (joueur < Memory.NumJoueur)
                {
                    target = Memory.ScoreBoard[joueur];
                    if ((target.spectateur == false) && target.transform && target.collider.isTrigger == false && target.FPSParams.fumigeneActif == false && target.transform != thisTransform)
                    {
                        if (Memory.groupe == 0 || target.FPSParams.groupe != Memory.groupe) // Enemy
                        {
                            // The sampled point is one up-unit above the target's posJambe.
                            Vector3 position = target.FPSParams.posJambe.position + target.transform.up;

                            if (!Physics.Linecast(origin, position, (int)Memory.LayerDontGoThroughtThings))
                            {
                                float distance = Vector3.Distance(origin, position);
                                // The angle is measured between the camera's forward direction and
                                // the direction from the camera to the sampled point.
                                float angleCible = Vector3.Angle(origin - position, -Memory.MainCamera.transform.forward);

                                if (target.FPSParams.J1EActif && target.FPSParams.J1EType == "Invisibilite")
                                {
                                    // Invisible targets count as farther away and more off-axis.
                                    // With invisible 50, distance 40 becomes 40 + 40 * 1.5 = 100,
                                    // and angle 10 becomes 25, which is outside the 23-degree
                                    // cone.
                                    distance += distance * (1f + target.invisible / 100f);
                                    angleCible += angleCible * (1f + target.invisible / 100f);
                                }

                                if (distance < lDistance && angleCible < lAngle)
                                {
                                    
                                    cibleActu = target.transform.gameObject;
                                    // The aim point sits three up-units above the sampled point.
                                    cibleFind = position + target.transform.up * 3;
                                    lAngle = angleCible; // affecte la valeur comparée
                                }
                            }

                        }
                    }
                    joueur++;

                }

                if (cibleFind == Vector3.zero)
                {
                    cible.SetActive(false);
                }
                else
                {
                    cible.SetActive(true);
                }

            }
            else if (cible.activeSelf)
            {
                // Any other weapon hides an active marker and resets the interface target.
                cible.SetActive(false);
                Memory.Interface2.ResetCible();
            }


            // The interface may adjust or reject the point. UpdateCible returns the point to keep,
            // and a zero result hides the marker.
            if (cible.activeSelf && cibleFind != Vector3.zero)
            {
                cible.transform.position = cibleFind; // Cible ...
                cibleFind = Memory.Interface2.UpdateCible(cibleFind);

                if (cibleFind == Vector3.zero)
                {
                    cible.SetActive(false);
                }

            }
            else
            {
                Memory.Interface2.ResetCible();
            }

        }

        // A trigger collider hides the shadow, stops the run particles and stops the animation.
        if (thisCollider.isTrigger == true)
        {
            //Shadow
            if (shadowRenderer)
            {
                shadowRenderer.enabled = false;
            }
            //Fin Shadow
            if (RunParticle)
            {
                RunParticle.stopEmit();
            }
            ani.Stop();
        }
        else
        {
            // Remote characters get a projected shadow only when pixelLightCount is 0. A ray casts
            // down up to 30 units from mid-body, places the shadow 0.2 above the hit and tilts it
            // to the ground normal. With pixel lights, the shadow is hidden.
            if (!isMine)
            {
                //Shadow
                if (QualitySettings.pixelLightCount == 0)
                {
                    if (shadow)
                    {
                        if (Physics.Raycast(posJambe.position + thisTransform.up * thisCollider.height / 2, -thisTransform.up, out hit, 30, (int)Memory.PlayerMask))
                        {
                            shadowRenderer.enabled = true;
                            shadow.position = hit.point + Vector3.up * 0.2f;
                            shadow.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                        }
                        else
                        {
                            shadowRenderer.enabled = false;
                        }
                    }
                }
                else if(shadowRenderer)
                {
                    shadowRenderer.enabled = false;
                }
                //Fin Shadow
            }
        }

        // The teleported flag skips UpdateCollisions for this frame only and is cleared, so the
        // next frame runs it again.
        if(teleported)
        {
            teleported = false;
            return;
        }
        UpdateCollisions();
    }

    /// <summary>
    /// This is the physics-step counterpart of Update and has the same early exit.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (!isInstantiate || (Memory.PlayerOrigine == null) || isHidden())
        {
            return;
        }


        #region tir
        // Fire1 takes priority when both keys are down. In every other case SetFire(0) clears
        // firing.
        if ((keyFire1 == 1 || keyFire2 == 1) && (TimeRespawn + 0.5f < Time.time)) // Delai de tir serveur ... (Pour eviter le instak tir a la sortie du spawn !!!)
        {
            SetFire((short)(keyFire1 == 1 ? 1 : 2));
        }
        else
        {
            SetFire(0);
        }
        #endregion

        // The tick is chosen from latency divided by send rate. Without a tick, nothing below runs
        // this step, including movement.
        tick = GetTick(Memory.Latence / Memory.SendRate);
        if(tick == null) {
            return;
        }

        // previousRotationX keeps the last yaw, so wall-walk rotation can apply only the change in
        // yaw.
        previousRotationX = rotationX;
        rotationX = TickToRotation(tick.aX);
        rotationY = TickToRotation(tick.aY);

        if (isNetwork && !isMine)
        {
            currentTickPosition = TickToPosition(tick);
            // Remote copies snap to the tick position. A jump of more than 5 units also moves
            // lastPosition, so the collision sweep in UpdateCollisions does not run along that
            // jump.
            if (currentTickPosition != Vector3.zero && currentTickPosition != thisTransform.position)
            {
                if ((currentTickPosition - thisTransform.position).magnitude > 5) {
                    lastPosition = currentTickPosition;
                }
                thisTransform.position = currentTickPosition;
            }
        }

        // Right wins over left and front wins over back when both keys of a pair are held.
        horizontal = keyRight == 1 ? 1 : keyLeft == 1 ? -1 : 0;
        vertical = keyFront == 1 ? 1 : keyBack == 1 ? -1 : 0;
        jumpAsked = keyJump == 1;
        isMoving = (Mathf.Abs(horizontal) + Mathf.Abs(vertical) > 0.1f);

        // This order is required. Ground detection sets Grounded, angle and normalToWalk for the
        // later steps, and UpdateJump sets altitude before UpdateMove turns it into vertical
        // speed.
        UpdateGroundCollision();
        UpdateJump();
        UpdateRotation(normalToWalk);
        UpdateAnimation();
        UpdateWater();
        UpdateSlide();
        UpdateMove();
    }

    // -------------------------------- MANAGER --------------------------------
    public virtual void UpdateGroundCollision()
    {
        // Gravity is taken from altitude every step. Ground contact later clamps any negative
        // value back to zero.
        altitude -= Memory.gravity;
        // On a tree, the character is always grounded with a flat angle.
        if (Arbre)
        {
            angle = 0;
            Grounded = true;
            altitude = Mathf.Max(0, altitude); // Force la remise au sol
        }
        else if (!marcherMurActif || posJambe.position.y - Memory.decalageWater > Memory.WaterLevel)
        {
            normalToWalk = Vector3.zero;
            // A remote copy with a pending first jump is forced onto the ground.
            if (!isMine && isNetwork && doFirstJump)
            {
                Grounded = true;
            }
            else if (!Physics.CheckSphere(posJambe.position + thisTransform.up * thisCollider.radius, thisCollider.radius * 1.1f, (int)Memory.LayerWalkable))
            {
                
                // With no walkable layer around the feet, the character is airborne. While wall
                // walking, a sphere swept down the body averages the normals it touches, so
                // rotation can stick to nearby walls.
                Grounded = false;
                if (marcherMurActif)
                {
                    hits = Physics.SphereCastAll(posJambe.position + thisTransform.up * (thisCollider.height - thisCollider.radius), thisCollider.radius * 1.1f, -thisTransform.up, thisCollider.height - thisCollider.radius * 2 + 1, (int)Memory.LayerWalkable);
                    if (hits.Length != 0)
                    {
                        foreach (RaycastHit raycast in hits)
                        {
                            normalToWalk += raycast.normal.normalized / hits.Length;
                        }
                    }
                }
            }
            else
            {
                bool respect = false;
                int i = 0;
                Vector3 origin = posJambe.position + thisTransform.up * thisCollider.height / 2;
                // Eight lines run from mid-body to points 45 degrees apart around the feet, just
                // outside the radius and 0.2 lower. Each hit adds one eighth of its normal, so a
                // flat floor hit by all eight gives a full-length up normal.
                while (i < 8) // Faute de temps => 8 raycasts suffiront
                {
                    Vector3 surface = posJambe.position + Quaternion.AngleAxis(45 * i, thisTransform.up) * (thisTransform.right * (thisCollider.radius + 0.1f + 0.1f)) - thisTransform.up * 0.2f;// Depasse un peu... Puis souvent besoin d'un decalage inferieur ...

                    if (Physics.Linecast(origin, surface, out hit, (int)Memory.LayerWalkable)) // !!!
                    {
                        respect = true;
                        normalToWalk += hit.normal.normalized / 8; // 8 Raycasts
                    }
                    i++;
                }
                // While wall walking, a ray along the current velocity within two radii also
                // counts. Its normal is added at full weight, so a wall ahead dominates the
                // average.
                if(marcherMurActif && Physics.Raycast(posJambe.position + thisTransform.up * thisCollider.height / 2, thisRigidbody.velocity, out hit, thisCollider.radius*2, (int)Memory.LayerWalkable))
                {
                    respect = true;
                    normalToWalk += hit.normal.normalized;
                }
                Grounded = respect;
            }
            if (!Grounded)
            {
                if (altitude > 0 && Physics.CheckSphere(posJambe.position + thisTransform.up * (thisCollider.height + thisCollider.radius * 0.5f), thisCollider.radius * 0.9f, (int)Memory.LayerDontGoThroughtThings)) // Empeche les joueurs de monter comme des lachés de hors limite ... (3m de plus ...)
                {
                    // This resets altitude to minus gravity, so the climb stops in the same step.
                    altitude = -Memory.gravity;
                }
            }
            else if(isMine || !isNetwork || !doSecondJump)
            {
                // Ground contact clears negative altitude, except on a networked remote copy with
                // a pending second jump.
                altitude = Mathf.Max(0, altitude); // Force la remise au sol
            }
            // angle is measured between the averaged normal and the body's up axis. Characters
            // that are not players get 10 degrees less, so slope limits in jump and move trigger
            // later for them.
            angle = Vector3.Angle(normalToWalk, thisTransform.up) - (!isPlayer ? 10 : 0); // Les monstres ont des angles plus doux ...
        }
    }
    // -------------------------------- MANAGER --------------------------------

    public virtual void UpdateRotation(Vector3 normal)
    {
        // Yaw and pitch come from the tick, and pitch is applied to thisRotation at the end.
        xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        // While wall walking and not jumping, the yaw change is applied on the tilted body, and
        // the up axis is lerped toward the surface normal. At a factor of 15 per second of fixed
        // time, that is 0.3 of the way per 0.02 s step.
        if (marcherMurActif && jump < 1 && normal != Vector3.zero && normal != thisTransform.up && posJambe.position.y - Memory.decalageWater > Memory.WaterLevel)
        {
            thisTransform.Rotate(0, rotationX - previousRotationX, 0);
            Vector3 verticalIdeal = Vector3.Lerp(thisTransform.up, normal, 15 * Time.fixedDeltaTime);
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(Vector3.Cross(thisTransform.right,verticalIdeal), verticalIdeal), 15 * Time.fixedDeltaTime);
        }
        else if (Mathf.Abs(Vector3.Angle(thisTransform.eulerAngles, Vector3.forward) - 90) > 2)
        {
            thisTransform.rotation = Memory.ConstantSlerp(thisTransform.rotation, xQuaternion, 270 * Time.fixedDeltaTime);
        }
        else
        {
            thisTransform.rotation = xQuaternion;
        }
        thisRotation.localRotation = Quaternion.AngleAxis(rotationY, Vector3.left);
    }

    public virtual void UpdateMove()
    {
        // 0.7071 is about 1/√2, so diagonal input moves at the same overall speed as straight
        // input.
        inputModifyFactor = (horizontal != 0) && (vertical != 0) ? .7071f : 1;
        // Vertical speed is altitude clamped to -8..5, times 28. Altitude 2 gives 56 upward, and
        // -10 gives -224.
        moveDirection = new Vector3(Mathf.Clamp(horizontal, -1, 1) * inputModifyFactor * vitesseFinal, Mathf.Clamp(altitude, -8, 5) * 28, Mathf.Clamp(vertical, -1, 1) * inputModifyFactor * vitesseFinal);
        if (Grounded && !marcherMurActif && angle > Memory.slopeAngle)
        {
            // On ground steeper than slopeAngle, horizontal speed is divided by e^((angle -
            // slopeAngle) / 15). At 15 degrees over the limit, that is e ≈ 2.72.
            inputModifyFactor = Mathf.Exp((angle - Memory.slopeAngle) / 45 * 3);
            moveDirection.x = moveDirection.x / inputModifyFactor;
            moveDirection.z = moveDirection.z / inputModifyFactor;
        }

        if (makibishiActif)
        {
            // Caltrops halve the whole vector, including vertical speed.
            moveDirection /= 2;
        }

        // Only the owner in a networked CTF game checks both bases' flag carriers against its own
        // id.
        if(isNetwork && isMine && Memory.partie == (int)GameMode.CTF)
        {
            if ((Memory.Base01.drapeauJoueur != null && Cure.deObfuscate(Memory.Base01.drapeauJoueur.id) == Cure.deObfuscate(id)) || (Memory.Base02.drapeauJoueur != null && Cure.deObfuscate(Memory.Base02.drapeauJoueur.id) == Cure.deObfuscate(id))) // Drapeau --25%
            {
                moveDirection *= 0.75f;
            }
        }

        

        if (kamiSarutahikoActif)
        {
            // Sarutahiko divides speed by 1 + speed, and Raijin below multiplies by the same form.
            moveDirection /= (1f + kamiSarutahikoOrigine.speed);
        }

        var pos = posJambe.position;
        // In the band just above the water line, the marcherMur stat scales movement up. For
        // example, 20 gives a factor of 1 + 20 / 40 = 1.5.
        if (pos.y > Memory.WaterLevel && pos.y - Memory.decalageWater <= Memory.WaterLevel)
        {
            float to_decelerate = Cure.deObfuscate(marcherMur);
            if (to_decelerate > 0)
                moveDirection *= 1 + to_decelerate / 40f;
        }

        if (kamiRaijinActif)
        {
            moveDirection *= (1+kamiRaijinOrigine.speed);
        }

        //externalForce
        m_ExternalForce /= 1.5f;
        // External force shrinks by 1.5 each step and is set to zero once its length drops below
        // 0.01.
        if (m_ExternalForce.sqrMagnitude < 0.0001f)
        {
            m_ExternalForce = Vector3.zero;
        }

        //SlideForce
        m_SlideForce /= 1.05f; // Un diviseur permet une descente douce (En multipliant on descend de plus en plus fort)
        // Slide force is set to zero under the same 0.01 length threshold.
        if (m_SlideForce.sqrMagnitude < 0.0001f)
        {
            m_SlideForce = Vector3.zero;
        }

        //Mise a jour direction (angles)
        var moveDir = thisTransform.TransformDirection(moveDirection) + m_ExternalForce + m_SlideForce;

        #region MoveAndBump
        // BumpForce bends m_ExternalForce at walls, and the direction is rebuilt after each hit.
        // Walking into any wall keeps the test true until i reaches 4, which then clears the
        // external force.
        int i = 0;
        while (BumpForce(moveDir) && i < 4)
        {
            moveDir = thisTransform.TransformDirection(moveDirection) + m_ExternalForce + m_SlideForce;
            i++;
        }
        if (i >= 4)
        {
            m_ExternalForce = Vector3.zero;
            moveDir = thisTransform.TransformDirection(moveDirection) + m_ExternalForce + m_SlideForce;
        }
        #endregion
        moveDirection = moveDir;

        // This is a step-up. On steep ground, if a low ray hits within 1.1 radii ahead but a ray
        // one radius higher does not, an upward push of 10 lifts the character over the ledge.
        if (!teleportationActif && Grounded && angle > Memory.slopeAngle && !marcherMurActif && pos.y > Memory.WaterLevel && Physics.Raycast(pos + thisTransform.up * 0.1f, moveDirection, out hit, thisCollider.radius * 1.1f, (int)Memory.LayerWalkable) && !Physics.Raycast(pos + thisTransform.up * thisCollider.radius, moveDirection, thisCollider.radius * 1.1f, (int)Memory.LayerWalkable))
        {
            AddForceInternal(Vector3.up * 10);
            moveDirection = moveDirection + m_ExternalForce + m_SlideForce;
        }
        // On the ground, not jumping and more than 2 above the water, motion is projected onto the
        // ground plane, so the character follows slopes instead of leaving them.
        if (altitude <= 0 && normalToWalk != Vector3.zero && jump == 0 && !teleportationActif && !marcherMurActif && posJambe.position.y > Memory.WaterLevel + 2) // alignVectorToNormal Mountee - 1.8 : PHYSICS => SI Surface Non GroundLayer !!!
        {
            moveDirection = alignVectorToNormal(moveDirection, normalToWalk);
        }
        if (m_SlideForce == Vector3.zero && Grounded)
        {
            Vector3 plus = Vector3.zero;
            float step = 1;
            // Four rays at 1/5 to 4/5 of body height look 2.5 radii ahead, and each hit adds a
            // quarter of its normal.
            while (step < 5) // Scan obstacle
            {
                if (Physics.Raycast(pos + thisTransform.up * ((thisCollider.height - thisCollider.radius) * step / 5 + thisCollider.radius), moveDirection, out this.hit, thisCollider.radius * 2.5f, (int)Memory.LayerWalkable))
                {
                    plus += hit.normal.normalized / 4;
                }
                step++;
            }
            if (plus != Vector3.zero)
            {
                // While wall walking, the body turns toward the obstacle. A steep obstacle is
                // followed if the capsule has room for this step; otherwise movement stops. A
                // gentle one is followed when not jumping.
                if (marcherMurActif)
                {
                    UpdateRotation(plus);
                }
                else if (Vector3.Angle(plus, thisTransform.up) > Memory.slopeAngle)
                {
                    if (!Physics.CapsuleCast(pos + thisTransform.up * thisCollider.radius, pos + thisTransform.up * (thisCollider.height - thisCollider.radius), thisCollider.radius * 0.75f, moveDirection, moveDirection.magnitude * Time.fixedDeltaTime, (int)Memory.LayerWalkable))
                    {
                        moveDirection = alignVectorToNormal(moveDirection, plus);
                    }
                    else
                    {
                        moveDirection = Vector3.zero;
                    }
                }
                else if (jump == 0 && posJambe.position.y > Memory.WaterLevel + 2) // alignVectorToNormal MOuntee + 1.53 Lad !!! ... Designer
                {
                    moveDirection = alignVectorToNormal(moveDirection, plus);
                }
            }
        }
        // A VelocityChange equal to the difference sets the rigidbody velocity to moveDirection
        // exactly, regardless of mass.
        thisRigidbody.AddForce(moveDirection - thisRigidbody.velocity, ForceMode.VelocityChange);
    }

    
    /// <summary>
    /// The double cross product removes the part of v along n and restores v's length. For v
    /// (1,1,0) on n (0,1,0), the result is (1.414,0,0). A v parallel to n gives zero.
    /// </summary>
    public virtual Vector3 alignVectorToNormal(Vector3 v, Vector3 n)
    {
        return (Vector3.Cross(Vector3.Cross(n, v), n).normalized * v.magnitude);
    }

    /// <summary>
    /// Tests a line from mid-body over 1.1 radii along direction and returns true on any blocking
    /// hit. The external force then slides along the surface, damped by 1.5. If it points into the
    /// surface at 150 degrees or more, it is damped by 5 and reflected.
    /// </summary>
    public virtual bool BumpForce(Vector3 direction)
    {
        if (Physics.Linecast(posJambe.position + thisTransform.up * (thisCollider.height / 2), posJambe.position + thisTransform.up * (thisCollider.height / 2) + direction.normalized * (thisCollider.radius*1.1f), out hit, (int)Memory.LayerDontGoThroughtThings))
        {
            if (Vector3.Angle(hit.normal, m_ExternalForce) < 150)
            {
                m_ExternalForce /= 1.5f;
                m_ExternalForce = alignVectorToNormal(m_ExternalForce, hit.normal);
            }
            else
            {
                m_ExternalForce /= 5f;
                m_ExternalForce = Vector3.Reflect(m_ExternalForce, hit.normal);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// After 0.5 s from respawn, three lines sweep from lastPosition to the current position at
    /// mid-body and at plus and minus half height. A hit places the character at the hit distance
    /// along the travel path.
    /// </summary>
    public virtual void UpdateCollisions()
    {
        if (TimeRespawn + 0.5f < Time.time)
        {
            Vector3 diff = (lastPosition - thisTransform.position).normalized;
            var h = thisTransform.up*(thisCollider.height / 2);
            System.Action raycast_collision = () => {
                if (hit.distance > 0.001f)
                {
                    thisTransform.position = lastPosition - hit.distance * diff;
                    // When the hit is closer than the radius, lastPosition moves to the corrected
                    // spot, so the next sweeps in this call start there.
                    if(thisCollider.radius > hit.distance) {
                            lastPosition = thisTransform.position;
                    }
                }
            };
            if (Physics.Linecast(lastPosition, thisTransform.position, out hit, (int)Memory.LayerDontGoThroughtThings))
            {
                raycast_collision();
            }
            if (Physics.Linecast(lastPosition - h, thisTransform.position - h, out hit, (int)Memory.LayerDontGoThroughtThings))
            {
                raycast_collision();
            }
            if (Physics.Linecast(lastPosition + h, thisTransform.position + h, out hit, (int)Memory.LayerDontGoThroughtThings))
            {
                raycast_collision();
            }
        }

        // Leaving the terrain rectangle deals 1000 Poison damage while alreadyDied is false. With
        // TerrainPos.x 0 and size.x 500, any x above 510 counts as outside.
        if (Memory.TerrainData && !alreadyDied)
        {
            float x = (thisTransform.position.x - Memory.TerrainPos.x);
            float z = (thisTransform.position.z - Memory.TerrainPos.z);
            if (x > Memory.TerrainData.size.x || x < 0 || z > Memory.TerrainData.size.z || z < 0)
            {
                RemovePtsVie(1000, gameObject, "Poison", false);
            }
        }

        // lastPosition is refreshed every frame, so the next sweep covers only one frame of
        // motion.
        lastPosition = thisTransform.position;
    }

    public virtual void UpdateJump()
    {
        // The near-surface band lies between WaterLevel and WaterLevel + decalageWater at the
        // feet. Jumps from it spawn a water splash instead of the jump effect.
        bool isNearWaterSurface = posJambe.position.y - Memory.decalageWater < Memory.WaterLevel && posJambe.position.y > Memory.WaterLevel;
        System.Action jumpFX = () => {
            // jumpTime limits the jump effects to one every 0.15 s.
            if(jumpTime < Time.time) {
                if (isNearWaterSurface)
                {
                    Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2, thisTransform.position.z), Quaternion.identity);
                }
                else
                {
                    Memory.Jump.Spawn(posJambe.transform.position, Quaternion.identity);
                }
                jumpTime = Time.time + 0.15f;
            }
        };
        System.Action firstJump = () => {
            jumpFX();
            // The first jump sets altitude to 1 + saut1, and the second replaces it with saut2.
            // jump counts the jumps taken.
            altitude = 1 + doubleSautFinal.saut1;
            jump = 1;
        };
        System.Action secondJump = () => {
            jumpFX();
            altitude = doubleSautFinal.saut2;
            jump += 1;
        };

        // Remote networked copies replay the jump flags received from the network. Either jump
        // clears both flags, so only one runs per step.
        if (!isMine && isNetwork)
        {
            if (Grounded)
            {
                if (angle < Memory.slopeAngle || marcherMurActif)
                {
                    jump = 0;
                }
            }

            if(doFirstJump) {
                firstJump();
                doFirstJump = false;
                doSecondJump = false;
            }
            if(doSecondJump) {
                secondJump();
                doFirstJump = false;
                doSecondJump = false;
            }
        }
        else
        {
            // Locally, the jump counter resets on gentle ground, while wall walking or near the
            // water surface, and only there can a first jump start. The owner then sends it over
            // the network.
            if (Grounded || isNearWaterSurface) // Si Au sol Ou pres surface de l'eau mais pas dans l'eau !
            {
                if (angle < Memory.slopeAngle || marcherMurActif || isNearWaterSurface) // Et que angle inf ou marcherMurActif OU pres surface eau
                {
                    jump = 0;

                    if (jumpAsked)
                    {
                        firstJump();
                        if(isMine && isNetwork) {
                            NetworkInit.CallFirstJump();
                        }
                    }
                }
            }
            else if (posJambe.position.y > Memory.WaterLevel + 2 || (marcherMurActif && posJambe.position.y - Memory.decalageWater > Memory.WaterLevel))
            {
                // A second jump needs to be airborne above water + 2, or wall walking clear of the
                // water band, with jump at most 1 and the doubleSaut stat above zero.
                if (jump <= 1 && Cure.deObfuscate(doubleSaut) > 0 && jumpInputRelease && jumpAsked) // Empeche clic plus long sur la touche saut
                {
                    secondJump();
                    if(isMine && isNetwork) {
                        NetworkInit.CallSecondJump();
                    }
                }
            }
            // This records whether the key was up this step, so holding the key after the first
            // jump cannot chain into the second.
            jumpInputRelease = !jumpAsked;
        }
    }
}
