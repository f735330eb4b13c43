using System;
using UnityEngine;
using System.Collections;
using Photon.Pun;

public partial class FPSParams : MonoBehaviour
{
	#region Water
	
	/*
		Marcher

		Gestion de toutes les actions de l'eau sur le joueur.
	*/
	public virtual void UpdateWater()
	{
		if(posJambe.position.y < Memory.WaterLevel) // Si l'eau
		{						
			if(Cure.deObfuscate(marcherMur) <= 0)
			{
				horizontal *= 0.4f;
				vertical *= 0.4f;
			}
			else
			{
				// Walking on water speeds the player up by marcherMur / 40. For example, 20 gives
				// 1.5 times the speed. Without it, swimming slows the player to 40%.
				horizontal *= 1 + (Cure.deObfuscate(marcherMur) / 40);
				vertical *= 1 + (Cure.deObfuscate(marcherMur) / 40);
			}
		
			Vector3 direction = thisTransform.TransformDirection(new Vector3(horizontal, 0, vertical));
			// The double cross product projects the direction onto the plane perpendicular to the
			// body's up axis, which removes any vertical component.
			direction = Vector3.Cross(Vector3.Cross(thisRotation.up, direction), thisRotation.up);

			AddForce(direction);
			
			// The input is consumed here so that the regular walking code does not apply it a
			// second time while in water.
			horizontal = 0;
			vertical = 0;
					
			if(J1EActif && J1EType == "ChangerObjet")
				altitude -= Memory.gravity;
			else
				if(altitude < 0)
					altitude += Memory.gravity;
		}
		
		// Marcher sur l'eau, du bord de l'eau jusqu'au large ( y - 1 ).
		if(marcherMurActif && posJambe.position.y - Memory.decalageWater <= Memory.WaterLevel)
		{
			angle = 0f;
			Grounded = true;

			if(altitude < 0)
				altitude = 0;
			
			// When more than 2 units below the walkable surface, the player is pushed upward each
			// frame until back on top.
			if(posJambe.position.y - Memory.decalageWater + 2 < Memory.WaterLevel)
				AddForce(Vector3.up * 10);
		}
	}
	#endregion
	
	
	#region Animation
	
	/*
		UpdateAnimation

		Gestion de l'animation. 
	*/
	public virtual void UpdateAnimation()
	{
		if(Grounded || posJambe.position.y < Memory.WaterLevel) // Si p au sol ou dans l'eau
		{
			if(falling) // Si p en train de tomber
			{
				// A fall only counts above 35 units and not when landing in water. The camera
				// shake is given the height minus 25, so a 40-unit fall shakes by 15.
				if(fallingHeight - thisTransform.position.y > 35 && thisTransform.position.y - thisCollider.height / 2 > Memory.WaterLevel ) // Chute plus haute que 35
				{				
					if(isMine)
						Memory.DoCoroutine(Memory.saveAccomplissement(8));

                    if (Physics.Raycast(thisTransform.position + thisTransform.up, -Vector3.up, out hit, thisCollider.height * 1.5f, Memory.PlayerMask)) // A quelle altitude est le ground ?
                    {
                        Memory.GroundImpact.Spawn(hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)); // Chute
						
                        if(Memory.Interface2 && isMine)
                            Memory.Interface2.FallImpactCamera(fallingHeight - thisTransform.position.y - 25);
                    }
				}
			}

			if(posJambe.position.y < Memory.WaterLevel && aniNager) // Si p dans l'eau
			{
				if(isMoving)
				{
					if(!ani.IsPlaying("nager"))
						ani.CrossFade("nager", 0.1f);
				}
				else
				{
					if(!ani.IsPlaying("saut"))
						ani.CrossFade("saut", 0.1f);
				}
			}
			else
			if(isMoving) // P bouge
			{
                if (RunParticle)
                {
                    if (posJambe.position.y > Memory.WaterLevel + 2)
                    {
                        if (Arbre)
                        {
                            if (arbreTimeMarche < Time.time)
                            {
                                Memory.ArbreMarche.Spawn(posJambe.position, Quaternion.identity); // Effet d'arbres en marchand
                                arbreTimeMarche = Time.time + 0.3f;
                            }

                            RunParticle.stopEmit();
                        }
                        else
                            RunParticle.changeEmission((int)Mathf.Round(Mathf.Min(3, vitesseFinal * 0.02f))); // Particule, emission en fonction de la vitesse
                    }
                    else
                        if (RunParticle.transform.position.y > Memory.WaterLevel - 2)
                    {
                        if (waterTimeMarche < Time.time)
                        {
                            Memory.EauMarche.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2, thisTransform.position.z), Quaternion.identity);
                            // The splash interval grows with depth, a quarter of a second per unit
                            // below the surface, with a minimum of 0.2 seconds.
                            waterTimeMarche = Time.time + Math.Max(0.2f, (Memory.WaterLevel - RunParticle.transform.position.y) / 4);
                        }

                        RunParticle.stopEmit();
                    }
                    else
                        RunParticle.stopEmit();
                }
					
				if(vertical < 0 && aniArriere) // Si aller arriere
				{
					if(!ani.IsPlaying("arriere")) // Animation en arriere
						ani.CrossFade("arriere", 0.2f);
				}
				else
				if(aniCourse) // Sinon course
				{
					if(!ani.IsPlaying("course")) // Animation de course
						ani.CrossFade("course", 0.2f);
				}
			}
			else // Arret
			{
                if (RunParticle)
                    RunParticle.stopEmit();

                if(ArmeActuelle == "Epee" ||
					ArmeActuelle == "Kunai" || 
					ArmeActuelle == "KunaiExplosif" || 
					ArmeActuelle == "Shuriken" ||
					ArmeActuelle == "ShurikenOmbre" ||
					ArmeActuelle == "Makibishi" ||
					ArmeActuelle == "Fumigene" ||
					ArmeActuelle == "Kusanagi")
				{
					if(aniAttenteA)
					{
						if(aniAttenteA && !ani.IsPlaying("attente_arme")) // Animation debout avec arme
						{
							ani.Rewind("attente_arme");
							ani.CrossFade("attente_arme", 0.1f);
						}
					}
					else
					if(aniAttente && !ani.IsPlaying("attente")) // Animation debout
					{
						ani.Rewind("attente");
						ani.CrossFade("attente", 0.1f);
					}
				}
				else
				if(aniAttente && !ani.IsPlaying("attente")) // Animation debout
				{
					ani.Rewind("attente");
					ani.CrossFade("attente", 0.1f);
				}
			}

			falling = false; // P n'est plus en train de tomber
		}
		else
		{
			// P tombe donc la hauteur de chute
			if(!falling) 
				fallingHeight = thisTransform.position.y;
			else
				fallingHeight = Mathf.Max(fallingHeight, thisTransform.position.y);
			
            if (RunParticle)
            {
                RunParticle.stopEmit(); // L'emission de particule s'estompe

                if (posJambe.position.y > Memory.WaterLevel + 2 && aniSaut) // Si saut
                {
                    if (!ani.IsPlaying("saut"))
                        ani.CrossFade("saut", 0.1f);
                }
            }
			
			falling = true; // P se rapproche du ground
		}
	}
	#endregion
	
	
	#region Slide
	
	/*
		UpdateSlide

		Gère les glissadent sur les pentes.
	*/
	public virtual void UpdateSlide()
	{
		if(!teleportationActif) // Si il n'est pas activé
		{
			if(Grounded) // Si au sol
			{
				if(angle > Memory.slopeAngle && !marcherMurActif && posJambe.position.y > Memory.WaterLevel) // Vitesse en fonction de l'angle
				{
					// Slide speed grows exponentially with the excess angle, by e^4 per 45
					// degrees. 10 degrees over the limit gives about 2.4.
					float slopeFactor = Mathf.Exp((angle - Memory.slopeAngle) / 45 * 4);
					m_SlopeSlideSpeed = Mathf.Max(slopeFactor, m_SlopeSlideSpeed);
					// The speed keeps rising the longer the player stays on steep ground.
					m_SlopeSlideSpeed += (Time.time - m_OnSteepGroundSince) * slopeFactor / 5;
					
					// Glisser
					m_SlideForce = alignVectorToNormal(m_SlideForce, normalToWalk);
					// This is the downhill tangent of the surface, because gravity's direction is
					// projected onto the slope plane.
					m_SlideForce += Vector3.Cross(Vector3.Cross(normalToWalk, Vector3.down), normalToWalk) * m_SlopeSlideSpeed;

					if(m_SlideForce.magnitude > 50)
						m_SlideForce = m_SlideForce.normalized * 50;
				}
				else
				{
					// Max angle respecté
					m_OnSteepGroundSince = Time.time;
					m_SlopeSlideSpeed = 0f;
				}
			}
			else
				m_SlopeSlideSpeed = Mathf.Max(-300f, Mathf.Min(300f, -5 * thisRigidbody.velocity.y)); // Si dans les airs vitesse fixe
		}
		else
		{
			m_OnSteepGroundSince = Time.time;
			m_SlopeSlideSpeed = 0f;
			m_SlideForce = Vector3.zero;
		}
		
		// After 3 seconds on steep ground, the player is pushed away from the surfaces found by 8
		// rays spread 45 degrees apart, which frees a stuck player. Then all slide state resets.
		if(Time.time - m_OnSteepGroundSince > 3f)
		{
			// Des raycast se font ( sujet d'optimisation ) pour déterminer ou poussé le joueur.
			for(int i = 0; i < 8; i++)
			{
				Vector3 rayStart = posJambe.position + thisTransform.up * thisCollider.height / 2;
				Vector3 rayEnd = posJambe.position + Quaternion.AngleAxis(45 * i, thisTransform.up) * thisTransform.right  * (thisCollider.radius + 0.2f) - thisTransform.up * 0.2f;
				
				if(Physics.Linecast(rayStart, rayEnd, out hit, Memory.LayerWalkable))
					AddForce(hit.normal);
			}			

			m_OnSteepGroundSince = Time.time;
			m_SlopeSlideSpeed = 0f;
			m_SlideForce = Vector3.zero;
		}
	}
	
	#endregion

    #region Teleport

    /*
		Téléportation

		Fonction utilisée par les télésort et la télécommande.
	*/
    public virtual void DoTeleport(Vector3 newPosition, float newRotation = 0)
    {
        teleported = true;
        DoMove(newPosition);

        // A rotation of exactly 0 is treated as "keep the current facing."
        if (newRotation != 0 && FPSWalker)
            FPSWalker.DoRotation(newRotation);
    }
    #endregion

    #region DoMove

    /*
		Déplacement de joueur

		On place le joueur à la position demandée
	*/
    public virtual void DoMove(Vector3 newPosition)
    {
        thisTransform.position = newPosition;
        // lastPosition is reset along with the position, so the jump does not count as movement.
        // Forces are cleared so that no earlier momentum carries over.
        lastPosition = thisTransform.position;

        StopForce();
    }
    #endregion

    #region Animate

    /*
		Animate

		Gestion des animetions. Ici pas mal de test pour utiliser des animations qui vont pas.
	*/
    public virtual void Animate(string name, float newLenght)
    {
        if (!ani) return;

        if ((name.IndexOf("sort") != -1) && Jutsu) // Animation de sort + Si le joueur lance les sorts
        {
            bool alreadyBegin = false;

            if (name == "sortSigne")
            {
                JutsuQuick.Play();
                alreadyBegin = true;
            }

            // An unknown spell animation falls back to the generic "sort" clip when that clip
            // exists.
            if (!ani[name] && aniSort)
                name = "sort";

            if (!alreadyBegin)
                Jutsu.Play();
        }

        if (ani[name])
        {
            string[] animUpper = { "course", "arriere", "saut" };

            foreach (string str in animUpper)
                if (ani[str] && ani[str].weight > 0.5 && ani[name + "Upper"] != null) // Animation supérieur au corp
                    name += "Upper";

            // The speed is scaled so the clip lasts newLenght seconds. A 2-second clip with
            // newLenght 0.5 plays at 4 times the speed. A value of 0 or less keeps normal speed.
            ani[name].speed = (newLenght > 0) ? ani[name].length / newLenght : 1; // Vitesse d'animation
            ani.Rewind(name);
            ani.CrossFade(name, 0.1f);
        }
    }
    #endregion

    #region OnFire

    /*
		OnFire

		Feu sur le joueur.
	*/
    public virtual IEnumerator OnFire(float damage, GameObject origine, float last)
    {
        if (isOnFire)
        {
            // Clearing the flag makes an already running fire loop exit on its next frame. The
            // yield lets it finish before the new fire starts.
            isOnFire = false;
            yield return null;
        }

        if (Fire) // Particules
            Fire.Play();

        float timeEnd = Time.time + last; // Tant que joueur pas mort et tant qu'il dans l'eau
        float lastFire = 0; // Montre combien de temps sur le joueur à prit du dégât du feu
        isOnFire = true; // Boolean pour bloqué nouveau spawn de feu

        // The fire ends early if the player enters water, if its collider becomes a trigger, or if
        // another OnFire resets the flag.
        while (timeEnd > Time.time && !thisCollider.isTrigger && posJambe.position.y > Memory.WaterLevel && isOnFire)
        {
            if (lastFire < Time.time)
            {
                RemovePtsVie(damage, origine, "Feu");
                // Each tick, one per second, halves the damage and rounds it up. For example, 10
                // gives 10, 5, 3, 2, 1, 1 and so on, so the damage never reaches 0.
                damage = Mathf.Ceil(damage / 2);
                lastFire = Time.time + 1;
            }

            yield return null;
        }

        if (posJambe.position.y <= Memory.WaterLevel && FireWater)
            FireWater.Play();

        if (Fire)
            Fire.Stop();

        isOnFire = false;
    }
    #endregion

    #region RemovePtsVie 

    /*
		RemovePtsVie

		Point de vie en moins de P.

		On fait tous plein de tests pour voir si le feu brûle ou pas, si l'eau est touché ou pas, peut on prendre du dmg ou pas, dmg surpuissant, pas de dmg, certainn personnage sont invulnerable ou pas, le joueur peut se mettre en rage, est ce qu'il est mort.
	*/
    public virtual void RemovePtsVie(float damage, GameObject origine, string type, bool network = false)
    {
        // Hits are ignored when the source is gone, when this object is destroyed, or when the
        // local player is already dead. The next check also ignores hits during the 3 seconds
        // after TimeRespawn.
        if (!origine || !thisTransform || (alreadyDied && isMine)) return; // L'action c'est déjà faite.
        if (TimeRespawn + 3 > Time.time)
            return;

        FPSParams FPSOrigine = origine.GetComponent("FPSParams") as FPSParams; // Mettre ses param' si P en ligne.
        if (!FPSOrigine) return; // Si P pas en ligne.
        float damageRecu = damage; // A hit replayed by RPC comes with the damage the attacker's game worked out.

        // Hits from the same team are dropped, except self-inflicted ones such as an own barrel,
        // which still go through.
        if (IsSameTeam(FPSOrigine) && origine != this.gameObject) return; // Friendly Fire
        if (!isPlayer && !FPSOrigine.isPlayer) return; // CE versus CE

        if (SwordDefense) // Si P a défense lame, il défend lame (shuriken ombre)
        {
            if (type == "ShurikenOmbre")
                return;
            // The attacker is in front when its position, taken into local space, has a positive
            // forward component. Only frontal sword hits are parried, and the parry pushes the
            // attacker back with a third of the damage.
            if (Vector3.Dot(Vector3.forward, thisTransform.InverseTransformPoint(origine.transform.position)) > 0 && type == "Epee")
            {
                FPSOrigine.AddForce(thisTransform.position, damage / 3, 15);
                return;
            }
        }


        // A sword hit from behind deals 1.5 times the damage. For example, 40 becomes 60.
        if (type == "Epee" && Vector3.Dot(Vector3.forward, thisTransform.InverseTransformPoint(origine.transform.position)) < 0) // Attque de dos
            damage += damage / 2;

        if (AI) // CE stupide se reveille face au danger
            AI.WakeUpStupid();
        else if (AISpecial)
            AISpecial.WakeUpStupid();

        if (bouclierActif) // Si P a bouclier
            damage -= damage * bouclierFinal.reduc;

        // Reductions are applied one after another, so they multiply. A shield of 0.5 and then a
        // resistance of 0.5 turn 100 into 50 and then 25.
        if (J1EActif && J1EType == "Resistance") // Si P a un résistance explosion
        {
            if (type == "KunaiExplosif" || type == "Boule" || type == "Phoenix" || type == "Deflagration" || type == "Tonneau" || type == "Feu")
            {
                damage -= Mathf.Round(damage * resistanceExplosionFinal.reduc); // Dégat en - explosion
                if (damage < 0)
                    damage = 0;
            }
        }

        if (J1EActif && J1EType == "MarcherEau") // Si P a un esprit aqueux
        {
            if (type == "Epee" || type == "Kunai" || type == "Shuriken" || type == "ShurikenOmbre") // Dégat en - arme
            {
                damage -= Mathf.Round(damage * transformationAqueuseFinal.reduc);
                if (damage < 0)
                    damage = 0;
            }
        }

        if (type == "Kunai" || type == "Shuriken" || type == "ShurikenOmbre")
        {
            // The fire uses the damage at this point, before the attacker's reinforced steel
            // bonus, the level cap and the chakra absorption below are applied.
            if (FPSOrigine.kamiKagutsuchiActif) // Si attaquant kamiKagutsuchi
                StartCoroutine(OnFire(damage * (1f + FPSOrigine.kamiKagutsuchiOrigine.reduc), origine, 10)); // Met le feu
        }

        if (FPSOrigine.acierRenforceActif)
        {
            if (type == "Epee" || type == "Kunai" || type == "Shuriken" || type == "ShurikenOmbre" || type == "Makibishi")
                damage += Mathf.Round(damage * FPSOrigine.acierRenforceFinal.rayon);
        }

		if((Cure.deObfuscate(id) == Memory.parcheminOwner) && Memory.partie == (int)GameMode.RELIQUE && Memory.parcheminStayTimer != -1)
			damage *= 0.5f;

        // Damage to the boss is divided by the number of players, which scales its effective
        // health with the lobby size. This assumes NumJoueur is never zero.
        if (AISpecial) // Les points de vie du boss en fonction du nombre de joueur.
            damage /= Memory.NumJoueur;

        // The attacker's third class entry is compared with the target's second, so both arrays
        // need at least three and two elements whenever they are non-empty.
        if (FPSOrigine.classeFinal.Length != 0 && classeFinal.Length != 0 && FPSOrigine.classeFinal[2] == classeFinal[1])//attaquant contre cible=même race
            damage *= 1.2f;

        // Protection personne noob version - face à face
        if (Cure.deObfuscate(niveau) <= 45 && Cure.deObfuscate(FPSOrigine.niveau) >= 60)
        {
            float damageMax = damage;

            // The cap rises with the victim's level. Below 10 it is 20, below 20 it is 30, below
            // 30 it is 40, and up to 45 it is 50. Only attackers of level 60 or more are capped.
            if(Cure.deObfuscate(niveau) < 10)
                damageMax = 20;
            else if(Cure.deObfuscate(niveau) < 20)
                damageMax = 30;
            else if(Cure.deObfuscate(niveau) < 30)
                damageMax = 40;
            else if(Cure.deObfuscate(niveau) <= 45)
                damageMax = 50;

			if(damage > damageMax)
			{
                damage = damageMax;

				// The shield effect is spawned only on remote copies, so the attacker sees it and
				// the protected player does not. It sits 5 units from the victim toward the
				// attacker.
				if(!isMine)
				{
					GameObject protection = Memory.ProtectionBL.Spawn(posJambe.position + thisTransform.up * thisCollider.height / 2 - (posJambe.position - origine.transform.position).normalized * 5, Quaternion.identity);
					protection.transform.localScale = Vector3.one * 0.5f;
					protection.transform.LookAt(origine.transform.position);
					protection.transform.parent = thisTransform;
				}
			}
        }

        if (chakraVieActif) // Si P chakra vie actif
        {
            // Chakra absorbs the hit at 2 chakra per point of damage while it covers the whole
            // cost. For example, 100 chakra fully absorbs 30 damage, since the cost of 60 is less
            // than 100.
            if (Cure.deObfuscate(cas) - damage * 2 > 0) // Diminue chakra et non point de vie
            {
                RemoveChakra((int)(damage * 2));

                if (Memory.Interface2 && isMine)
                    Memory.Interface2.SetDamageIndication(origine.transform.position);

                return;
            }

            // When chakra runs short, all of it is spent, taking off the damage 1 point per 2
            // chakra, and chakra-life is toggled off. For example, 40 chakra against 30
            // damage leaves 10 damage and no chakra.
            damage -= (Cure.deObfuscate(cas) / 2);
            RemoveChakra((int)Cure.deObfuscate(cas));
            ChakraVie(); // On enlève chakra vie
        }

        if (AISpecial && network) // The boss takes that damage as it is on every game, so its life is one.
            damage = damageRecu;

        if (damage <= 0)
            return;

        if (isNetwork) // Multi
        {
            // In multiplayer only the attacker's owner applies a hit locally and broadcasts it. A
            // hit coming back over the network is skipped on that same client so it is not applied
            // twice.
            if (!network)
            {
                if (FPSOrigine.thisNetworkView.IsMine)
                    NetworkInit.CallHit(damage, Mathf.RoundToInt(Cure.deObfuscate(FPSOrigine.id)), Memory.GetArme(type));
                else return;
            }
            else if (FPSOrigine.thisNetworkView.IsMine) return; // Si déjà fait en multi
        }

        int pointsVie = (int)Cure.deObfuscate(vas);
        pointsVie -= (int)damage; // Point de vie actuel

        // PIeux + Vague + Tornade + Phoenix
        if (Cure.deObfuscate(phoenix) > 0 || Cure.deObfuscate(pieux) > 0 || Cure.deObfuscate(vague) > 0 || Cure.deObfuscate(tornade) > 0)
        {
            // Rage builds only for characters that have one of the four rage jutsus, only while
            // alive after the hit, and only from damage dealt by someone else.
            if (jaugeRage < jaugeRageMax && pointsVie > 0 && origine != this.gameObject) // Ajout au jauge
            {
                jaugeRage += (int)damage;

                if (jaugeRage >= jaugeRageMax)
                { // Le joueur passe en rage
                    jaugeRage = jaugeRageMax;

                    if (isMine)
                    {
                        PlayRage();

                        if (isNetwork)
                            NetworkInit.RageLocal();
                    }
                }

                if (Memory.Interface2 && isMine)
                    StartCoroutine(Memory.Interface2.UpdateRage(jaugeRage / jaugeRageMax)); // Mis à jour de l'interface
            }
        }

        if (isMine)
            LowLifeLocal(pointsVie < jaugeRespiration); // Le joueur respire plus bas en point de vie

        if (type == "Makibishi") // Si attaque makibishi
        {
            makibishiActif = true;
            timeMakibishi = Time.time + 2.5f;
        }

        if (Memory.age >= Memory.pegi12 && thisTransform && posJambe) // Blood un peu partout
        {
            // The loop runs four times, i from 0 to 3, casting random rays up to 10 units to place
            // blood decals.
            for (int i = 0; i <= 3; i++)
            {
                Vector3 sphere = UnityEngine.Random.onUnitSphere;
                if (Physics.Raycast(posJambe.position + Vector3.up, thisTransform.TransformDirection(sphere), out hit, 10, Memory.LayerWalkable))
                {
                    GameObject bloodSplash = Memory.ProjectionBlood.Spawn(hit.point + Vector3.up * 0.5f, Quaternion.FromToRotation(Vector3.up, hit.normal));
                    bloodSplash.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.3f, 0.7f);
                    bloodSplash.transform.RotateAround(hit.point, hit.normal, UnityEngine.Random.Range(0, 359));
                }
            }
        }

        if (Memory.Interface2 && isMine)
            Memory.Interface2.SetDamageIndication(origine.transform.position);
        else
        {
            // Effet de sang
            GameObject blood = null;
            if (Memory.age >= Memory.pegi12)
                blood = Memory.BloodReal.Spawn(thisTransform.position + thisTransform.up, Quaternion.identity); // Effet de sang
            else
                blood = Memory.Blood.Spawn(thisTransform.position + thisTransform.up, Quaternion.identity); // Effet de sang

            // Any value other than "H" uses the female sound.
            if (sexe == "H")
                blood.GetComponent<AudioSource>().clip = BloodHomme;
            else
                blood.GetComponent<AudioSource>().clip = BloodFemme;

            blood.GetComponent<AudioSource>().Play();
            blood.transform.parent = thisTransform;
            int roty = 180; // P sur de face
            Vector3 angles = blood.transform.localEulerAngles;
			angles.y = roty;
			blood.transform.localEulerAngles = angles;
        }

        if (pointsVie <= 0)
        { // Mort
            pointsVie = 0;
            // alreadyDied ensures the kill rewards and the death routine run once per death, even
            // if several hits land in the same frame.
            if (!alreadyDied) // Le P meurt
            {
                alreadyDied = true;
                if (Musique)
                    Musique.LaunchCalm(); // On a le temps de respirer

                if (FPSOrigine.isMine) // Kitutu & music
                {
                    if (type == "Tonneau" && origine == this.gameObject)
                        Memory.DoCoroutine(Memory.saveAccomplissement(9));

                    FPSOrigine.kitutu++; // Série de mort
                    if (FPSOrigine.kitutu >= 3)
                        Memory.DoCoroutine(Memory.saveAccomplissement(0));
                    if (FPSOrigine.kitutu >= 5)
                        Memory.DoCoroutine(Memory.saveAccomplissement(1));
                    if (FPSOrigine.kitutu >= 10)
                        Memory.DoCoroutine(Memory.saveAccomplissement(2));
                    if (FPSOrigine.kitutu >= 20)
                        Memory.DoCoroutine(Memory.saveAccomplissement(3));

                    // A kill within 1 second of the previous one, or the very first kill, extends
                    // the multi-kill chain. Otherwise the chain restarts at 1.
                    if (FPSOrigine.lastKill + 1 > Time.time || FPSOrigine.lastKill == 0) // Série de mort juste après
                    {
                        FPSOrigine.numLast++;

                        if (FPSOrigine.numLast >= 3)
                            Memory.DoCoroutine(Memory.saveAccomplissement(4));
                        if (FPSOrigine.numLast >= 2 && type == "KunaiExplosif")
                            Memory.DoCoroutine(Memory.saveAccomplissement(5));
                        if (FPSOrigine.numLast > 3 && type == "Deflagration")
                            Memory.DoCoroutine(Memory.saveAccomplissement(20));
                    }
                    else
                        FPSOrigine.numLast = 1;

                    FPSOrigine.lastKill = Time.time;
                    if (FPSOrigine.vieActuelle < 10)
                        Memory.DoCoroutine(Memory.saveAccomplissement(6));

                    if (!Grounded)
                        Memory.DoCoroutine(Memory.saveAccomplissement(7));

                    bool verifFact = true;

                    // The class is recorded only if it is not already in the list, so
                    // classeKillNum counts distinct classes. The array needs room for at least
                    // five entries, since the achievement triggers at 5.
                    for (int i = 0; verifFact && i < FPSOrigine.classeKill.Length; i++)
                        if (FPSOrigine.classeKill[i] == classeFinal[1].ToString())
                            verifFact = false;

                    if (verifFact)
                    {
                        FPSOrigine.classeKill[FPSOrigine.classeKillNum] = classeFinal[1].ToString();
                        FPSOrigine.classeKillNum++;

                        if (FPSOrigine.classeKillNum == 5)
                            Memory.DoCoroutine(Memory.saveAccomplissement(11));
                    }

                    verifFact = true;

                    for (int i = 0; verifFact && i < FPSOrigine.classeKillWithoutDie.Length; i++)
                        if (FPSOrigine.classeKillWithoutDie[i] == classeFinal[1].ToString())
                            verifFact = false;


                    if (verifFact)
                    {
                        FPSOrigine.classeKillWithoutDie[FPSOrigine.classeKillWithoutDieNum] = classeFinal[1].ToString();
                        FPSOrigine.classeKillWithoutDieNum++;

                        if (FPSOrigine.classeKillWithoutDieNum == 5)
                            Memory.DoCoroutine(Memory.saveAccomplissement(12));
                    }

                    if (type == "Epee")
                    {
                        FPSOrigine.sushininjato++;

                        if (FPSOrigine.sushininjato > 20)
                            Memory.DoCoroutine(Memory.saveAccomplissement(13));
                    }

                    if (type == "ShurikenOmbre")
                        Memory.DoCoroutine(Memory.saveAccomplissement(14));

                    if (type == "Makibishi")
                    {
                        FPSOrigine.sushibishi++;

                        if (FPSOrigine.sushibishi >= 10)
                            Memory.DoCoroutine(Memory.saveAccomplissement(19));
                    }
                }

                // Experience comes from the victim's level. In multiplayer it is 10 times the
                // level, or 2 times in hardcore, and solo it is 3 times. Level 50 online gives
                // 500. This is stored in a short, so a large level times 10 could overflow.
                short giveExperience = (short)Cure.deObfuscate(niveau); // Récuperation des points d'experience du tué

                if (isNetwork)
                {
                    if (Memory.hardcorePtVie)
                        giveExperience *= 2; // Gain 2x plus en hardcore
                    else
                        giveExperience *= 10; // Sinon la base
                }
                else
                    giveExperience *= 3;

                if (isNetwork)
                { // Montre qu'on t mort en ligne
                    NetworkInit playerInit = origine.GetComponent("NetworkInit") as NetworkInit;

                    if (AISpecial) // EN ligne
                    {
                        if (PhotonNetwork.IsMasterClient)
                        {
                            NetworkGlobal.SendChatMessage(Memory.getLogin("", login) + " : Aaaaargh", 3); // On annonce la mort

                            // Mort du boss 
                            NetworkGlobal.ScenePhotonView.RPC("DisconnectedMessage", RpcTarget.All, Mathf.RoundToInt(Cure.deObfuscate(id)));

                            if (playerInit)
                                playerInit.saveExperience(1500); // Big exp' sauvegardée
                            StartCoroutine(AISpecial.Dy());
                        }
                    }
                    else if (playerInit && isMine && !FPSOrigine.isMine && !FPSOrigine.AISpecial)
                    {
                        // Utilisation du sauvegarder en ligne
                        if (Cure.deObfuscate(niveau) > Cure.deObfuscate(FPSOrigine.niveau))
                            giveExperience += (short)((Cure.deObfuscate(niveau) - Cure.deObfuscate(FPSOrigine.niveau)) * 30);

                        playerInit.saveExperience(giveExperience);
                    }
                }
                else
				{
					// Sauvegarde si moi le tueur et pas moi la victime
					if(FPSOrigine.isMine && !isMine)
					{
                        // On map 4, solo experience is saved only for a victim under level 20 with
                        // grade 0.
                        if (Memory.carte != 4 || (Cure.deObfuscate(niveau) < 20 && Cure.deObfuscate(grade) == 0))
                            Memory.saveExp(Cure.obfuscate(giveExperience));
					}

					if(Memory.Mission && Memory.Mission.Type == MissionName.Assassinat && !isPlayer && Memory.Mission.login == login)
					{
						if(!FPSOrigine.isMine)
							StartCoroutine(Memory.Mission.Fail());
						else
							StartCoroutine(Memory.Mission.Success());
					}
				}
                // Only the owner of a player, or any client for a non-player character, runs the
                // death routine.
                if (isMine || !isPlayer) // Mort du ce solo ou du joueur
                    StartCoroutine(Dy(FPSOrigine, origine, type));
            }
        }
        else if (Musique)
            Musique.LaunchStress();
        else if (FPSOrigine.Musique)
            FPSOrigine.Musique.LaunchStress();

        vieActuelle = pointsVie;
        vas = Cure.obfuscate(pointsVie);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateVie(pointsVie)); // Mis à jour de l'interface
    }
    #endregion


    #region AddPtsVie 

    /*
		AddPtsVie

		Ajoute des points de vies.
	*/
    public virtual void AddPtsVie(int bonus)
    {
        int pointsVie = (int)Cure.deObfuscate(vas);

        pointsVie += bonus;
        // Healing is capped at vieFinal. A negative bonus is not clamped at 0 here.
        if (pointsVie > vieFinal)
            pointsVie = vieFinal;

        if (isMine)
            LowLifeLocal(pointsVie < jaugeRespiration);

        vieActuelle = pointsVie;
        vas = Cure.obfuscate(pointsVie);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateVie(pointsVie)); // Mis à jour de l'interface
    }
    #endregion

    #region LowLifeLocal

    /*
		LowLifeLocal

		Changer la respiration du joueur en fonction de son état de point de vie.
	*/
    public virtual void LowLifeLocal(bool state)
    {
        if (!Respiration) return; // Pas de respiration

        if (state && !alreadyDied) // Si affaib et en vie
        {
            if (!Respiration.isPlaying)
            {
                if (isNetwork)
                    NetworkInit.LowLifeLocal(true);

                Respiration.Play(); // On commence la respiration.
            }
        }
        else
        if (Respiration.isPlaying)
        {
            if (isNetwork)
                NetworkInit.LowLifeLocal(false);

            Respiration.Stop(); // On arrête la respiration
        }
    }
    #endregion

    #region RemoveChakra

    /*
		RemoveChakra

		Enlève des points de chakra.
	*/

    public virtual void RemoveChakra(int chakra)
    {
		if(AISpecial)
			return;
			
        // Chakra never drops below 0. The boss ignores chakra loss.
        chakraActuel = (int) Mathf.Max(0, Cure.deObfuscate(cas) - chakra);
        cas = Cure.obfuscate(chakraActuel);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateChakra(chakraActuel)); // Mis à jour de l'interface
    }
    #endregion

    #region AddChakra

    /*
		AddChakra

		Ajoute des points de chakra.
	*/

    public virtual void AddChakra(int chakra)
    {
        // Chakra is capped at chakraFinal.
        chakraActuel = (int)Mathf.Min(chakraFinal, Cure.deObfuscate(cas) + chakra);
        cas = Cure.obfuscate(chakraActuel);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateChakra(chakraActuel)); // Mis à jour de l'interface
    }

    #endregion

    #region ChangeMunition

    /*
		ChangeMunitionActuel

		En fonction de son arme actuelle, change les muntions du type actuelle.
	*/
    public virtual void ChangeMunitionActuel(int amount)
    {
        // Weapons without ammunition, such as Epee, are ignored. getMunitionActuel returns 0 and
        // hasMunitionActuel returns false for them.
        switch (ArmeActuelle)
        {
            case "Kunai": ChangeMunition1(amount); break;
            case "KunaiExplosif": ChangeMunition2(amount); break;
            case "Shuriken": ChangeMunition3(amount); break;
            case "ShurikenOmbre": ChangeMunition4(amount); break;
            case "Fumigene": ChangeMunition5(amount); break;
            case "Makibishi": ChangeMunition6(amount); break;
        }
    }

    /*
		getMunitionActuelle

		Renvoi le nombre de munition du type d'attaque en cours.
	*/
    public virtual int getMunitionActuel()
    {
        int toReturn = 0;

        switch (ArmeActuelle)
        {
            case "Kunai": toReturn = (int)Cure.deObfuscate(munition1); break;
            case "KunaiExplosif": toReturn = (int)Cure.deObfuscate(munition2); break;
            case "Shuriken": toReturn = (int)Cure.deObfuscate(munition3); break;
            case "ShurikenOmbre": toReturn = (int)Cure.deObfuscate(munition4); break;
            case "Fumigene": toReturn = (int)Cure.deObfuscate(munition5); break;
            case "Makibishi": toReturn = (int)Cure.deObfuscate(munition6); break;
        }

        return toReturn;
    }


    /*
		hasMunitionActuel

		Renvoi si le joueur a de la munition ou non.
	*/
    public virtual bool hasMunitionActuel()
    {
        bool toReturn = false;

        switch (ArmeActuelle)
        {
            case "Kunai": toReturn = hasMunition1(); break;
            case "KunaiExplosif": toReturn = hasMunition2(); break;
            case "Shuriken": toReturn = hasMunition3(); break;
            case "ShurikenOmbre": toReturn = hasMunition4(); break;
            case "Fumigene": toReturn = hasMunition5(); break;
            case "Makibishi": toReturn = hasMunition6(); break;
        }

        return toReturn;
    }



    /*
		ChangeMunition

		Ajoute des munitions au type d'attaque sélectionné.
	*/
    public virtual void ChangeMunition1(int amount)
    {
        // Ammunition is not clamped, so a negative amount can drive the count below zero.
        munition1 = Cure.obfuscate(Cure.deObfuscate(munition1) + amount);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateMunition(new string[] { "Kunai" }, new float[] { Cure.deObfuscate(munition1) })); // Mis à jour de l'interface
    }
    public virtual bool hasMunition1()
    {
        return (Cure.deObfuscate(munition1) > 0);
    }

    public virtual void ChangeMunition2(int amount)
    {
        munition2 = Cure.obfuscate(Cure.deObfuscate(munition2) + amount);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateMunition(new string[] { "KunaiExplosif" }, new float[] { Cure.deObfuscate(munition2) })); // Mis à jour de l'interface
    }
    public virtual bool hasMunition2()
    {
        return (Cure.deObfuscate(munition2) > 0);
    }

    public virtual void ChangeMunition3(int amount)
    {
        munition3 = Cure.obfuscate(Cure.deObfuscate(munition3) + amount);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateMunition(new string[] { "Shuriken" }, new float[] { Cure.deObfuscate(munition3) })); // Mis à jour de l'interface
    }
    public virtual bool hasMunition3()
    {
        return (Cure.deObfuscate(munition3) > 0);
    }

    public virtual void ChangeMunition4(int amount)
    {
        int count = (int)(Cure.deObfuscate(munition4) + amount);
        munition4 = Cure.obfuscate(count);

        // This achievement fires on any change that leaves more than 5 shadow shurikens, including
        // repeat changes.
        if (isMine && count > 5)
            Memory.DoCoroutine(Memory.saveAccomplissement(16));

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateMunition(new string[] { "ShurikenOmbre" }, new float[] { Cure.deObfuscate(munition4) })); // Mis à jour de l'interface
    }
    public virtual bool hasMunition4()
    {
        return (Cure.deObfuscate(munition4) > 0);
    }

    public virtual void ChangeMunition5(int amount)
    {
        munition5 = Cure.obfuscate(Cure.deObfuscate(munition5) + amount);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateMunition(new string[] { "Fumigene" }, new float[] { Cure.deObfuscate(munition5) })); // Mis à jour de l'interface
    }
    public virtual bool hasMunition5()
    {
        return (Cure.deObfuscate(munition5) > 0);
    }

    public virtual void ChangeMunition6(int amount)
    {
        munition6 = Cure.obfuscate(Cure.deObfuscate(munition6) + amount);

        if (Memory.Interface2 && isMine)
            StartCoroutine(Memory.Interface2.UpdateMunition(new string[] { "Makibishi" }, new float[] { Cure.deObfuscate(munition6) })); // Mis à jour de l'interface
    }

    public virtual bool hasMunition6()
    {
        return (Cure.deObfuscate(munition6) > 0);
    }
    #endregion
}
