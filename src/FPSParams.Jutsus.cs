/*
 * Runs the ninja's jutsus on the player component: a fire blast (Deflagration), a toggled
 * technique picked by J1EType (J1E), an element-based ultimate (J2E), a forward dash
 * (Teleportation) and a deity summon (J3E). Each one spends chakra through RemoveChakra, plays the
 * "sortKyuchuse" animation and spawns prefabs or pooled effects in front of thisRotation. When the
 * owning player (isMine) triggers one with networking on, the call is also sent through
 * NetworkInit. J1E(bool,float) checks and times the toggle, J1E(bool) applies its visible side,
 * and switching off starts WaitNextJ1E, which holds the technique's stored charge at zero for
 * three seconds before putting it back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class FPSParams : MonoBehaviour
{
	#region FUNCTIONS

	/// <summary>
	/// Chakra is spent here without any check against the current amount.
	/// </summary>
	public virtual void Deflagration()
	{
		if (isInstantiate == false)
			return;

		// TimeArme keeps an absolute time per weapon key, here 1.5 s from now.
		TimeArme["Deflagration"] = Time.time + 1.5f;
		
		Animate("sortKyuchuse", 1.5f);
		
		RemoveChakra(deflagrationFinal.chakra);

		// The blast spawns at the shared fire point (position plus thisFireDecalage) and gets a
		// reference back to this player.
		Deflagration deflagration = Instantiate(Memory.DeflagrationPrefab, thisRotation.position + thisFireDecalage, Quaternion.identity).GetComponent("Deflagration") as Deflagration;
		deflagration.FPSParams = this;
	}

	/// <summary>
	/// Cooldown after a J1E technique ends. It keeps the technique's stored value, sets it to the
	/// value for zero, waits three seconds, then puts the kept value back.
	/// </summary>
	public virtual IEnumerator WaitNextJ1E()
	{
		if (isInstantiate == false)
			yield break;
		
		// With a J1EType that matches no case, valTmp stays empty and nothing is zeroed or
		// restored.
		string valTmp = "";
		
		switch (J1EType)
		{
			case "Resistance":
				valTmp = resistanceExplosion;
				// While this is zero, the "> 0" test in J1E(bool,float) fails, so the technique
				// can't be switched on again during the wait.
				resistanceExplosion = Cure.obfuscate(0);
				break;
			
			case "MarcherEau":
				valTmp = transformationAqueuse;
				transformationAqueuse = Cure.obfuscate(0);
				break;
			
			case "ChangerObjet":
				valTmp = changerObjet;
				changerObjet = Cure.obfuscate(0);
				break;
			
			case "Invisibilite":
				valTmp = invisibleman;
				invisibleman = Cure.obfuscate(0);
				break;
			
			case "MultiShoot":
				valTmp = multishoot;
				multishoot = Cure.obfuscate(0);
				break;
		}
		
		J1EActif = false;
		J1E(J1EActif);
		// J1ETime now holds the time the technique went off. On activation it held the planned end
		// time instead.
		J1ETime = Time.time;
		
		if (Memory.Interface2 && isMine == true)
			StartCoroutine(Memory.Interface2.UpdateTimeout(J1EType, false));
		
		// The Interface2 timeout is flagged false before this wait and true after it, so the UI
		// follows the three-second lockout.
		yield return new WaitForSeconds(3f);
		
		if (Memory.Interface2 && isMine == true)
			StartCoroutine(Memory.Interface2.UpdateTimeout(J1EType, true));
		
		switch (J1EType)
		{
			case "Resistance":
				resistanceExplosion = valTmp;
				break;
			
			case "MarcherEau":
				transformationAqueuse = valTmp;
				break;
			
			case "ChangerObjet":
				changerObjet = valTmp;
				break;
			
			case "Invisibilite":
				invisibleman = valTmp;
				break;
			
			case "MultiShoot":
				multishoot = valTmp;
				break;
		}
	}

	/// <summary>
	/// A time of 0 marks a local activation: the duration comes from the technique's ".last" value,
	/// MultiShoot chakra is spent, and the change is broadcast. A positive time replaces the
	/// duration and none of those local steps happen. Example: Resistance switched on with time 4
	/// gives J1ETime = now + 4. With time 0 it gives now + resistanceExplosionFinal.last.
	/// </summary>
	public virtual void J1E(bool state, float time)
	{
		if (isInstantiate == false)
			return;

		// An unknown J1EType leaves ok true, so the shared tail still animates and sets J1EActif.
		bool ok = true;

		switch (J1EType)
		{
			case "Resistance":
				ok = (Cure.deObfuscate(resistanceExplosion) > 0);
				// In RELIQUE mode the scroll owner can't use Resistance, MarcherEau or
				// ChangerObjet. Invisibilite and MultiShoot have no such check.
				if (ok == true && Memory.partie == (int)GameMode.RELIQUE && Cure.deObfuscate(id) == Memory.parcheminOwner)
				{
					if (isMine == true)
					{
						Memory.ShowInfos(Memory._TEXTES[391]); // Vous ne pouvez pas utiliser ce jutsu, vous possedez le parchemin
						if (NoMore)
							NoMore.Play();
					}
					
					ok = false;
				}
				
				if (ok == true)
				{
					// The end time is recorded only when switching on. Switching off keeps the old
					// value until WaitNextJ1E overwrites it.
					if (state == true)
						J1ETime = Time.time + ((time > 0) ? time : resistanceExplosionFinal.last);
					
					J1E(state);
				}
				break;
			
			case "MarcherEau":
				ok = (Cure.deObfuscate(transformationAqueuse) > 0);
				if (ok == true && Memory.partie == (int)GameMode.RELIQUE && Cure.deObfuscate(id) == Memory.parcheminOwner)
				{
					if (isMine == true)
					{
						Memory.ShowInfos(Memory._TEXTES[391]); // Vous ne pouvez pas utiliser ce jutsu, vous possedez le parchemin
						if (NoMore)
							NoMore.Play();
					}
					
					ok = false;
				}
				
				if (ok == true)
				{
					if (state == true)
						J1ETime = Time.time + ((time > 0) ? time : transformationAqueuseFinal.last);
					
					J1E(state);
				}
				break;
			
			case "ChangerObjet":
				ok = (Cure.deObfuscate(changerObjet) > 0);
				if (ok == true && Memory.partie == (int)GameMode.RELIQUE && Cure.deObfuscate(id) == Memory.parcheminOwner)
				{
					if (isMine == true)
					{
						Memory.ShowInfos(Memory._TEXTES[391]); // Vous ne pouvez pas utiliser ce jutsu, vous possedez le parchemin
						if (NoMore)
							NoMore.Play();
					}
					
					ok = false;
				}
				
				if (ok == true)
				{
					if (state == true)
						J1ETime = Time.time + ((time > 0) ? time : changerObjetFinal.last);
					
					J1E(state);
				}
				break;
			
			case "Invisibilite":
				ok = (Cure.deObfuscate(invisibleman) > 0);
				if (ok == true)
				{
					if (state == true)
						J1ETime = Time.time + ((time > 0) ? time : invisibleManFinal.last);
					
					J1E(state);
				}
				break;
			
			case "MultiShoot":
				ok = (Cure.deObfuscate(multishoot) > 0);
				if (ok == true)
				{
					// MultiShoot is the only J1E technique that costs chakra. The cost is checked
					// on every activation, remote ones too, but spent only on a local one (time 0).
					if (state == true && Cure.deObfuscate(cas) < multiShootFinal.chakra)
					{
						if (isMine == true)
							NoMoreFire(10); // Plus asssez de Chakra
						
						ok = false;
					}
					else if (state == true && time == 0f)
					{
						RemoveChakra(multiShootFinal.chakra);
					}
				}
				
				// Unlike the other cases, MultiShoot does not call J1E(bool). That method has no
				// MultiShoot case anyway.
				if (ok == true && state == true)
					J1ETime = Time.time + ((time > 0) ? time : multiShootFinal.last);
				break;
		}
		
		// All accepted changes go through this tail. Turning on starts the UI timeout for the
		// owner, and turning off starts the WaitNextJ1E cooldown.
		if (ok == true)
		{
			Animate("sortKyuchuse", 0.8f);
			J1EActif = state;
			
			if (J1EActif == true)
			{
				if (Memory.Interface2 && isMine == true)
					StartCoroutine(Memory.Interface2.StartTimeout(J1EType));
			}
			else
			{
				StartCoroutine(WaitNextJ1E());
			}
			
			// Only owner-started changes (time 0) are sent, so a replayed remote call does not
			// send the change again.
			if (isNetwork == true && isMine == true && time == 0f)
				NetworkInit.CallJ1E(J1EActif);
		}
	}

	/// <summary>
	/// Applies the visible side of a J1E state. The owner gets Interface2 effects or changes to its
	/// own model. Every other copy of the player spawns pooled effects or changes renderers that
	/// the others see.
	/// </summary>
	public virtual void J1E(bool state)
	{
		if (state == false && isMine == true && Memory.Interface2)
			StartCoroutine(Memory.Interface2.StopTimeout(J1EType));

		switch (J1EType)
		{
			case "Resistance":
				if (isMine == true)
				{
					if (state == true && Memory.Interface2)
						StartCoroutine(Memory.Interface2.LaunchResistanceExplo());
				}
				else
				{
					// Any earlier effect is unspawned first, so switching on twice leaves one
					// effect. Switching off ends after this step.
					if (protectionFeuGO)
						Memory.ProtectionFeu.Unspawn(protectionFeuGO);
					
					if (state == true)
					{
						protectionFeuGO = Memory.ProtectionFeu.Spawn(thisRotation.position + thisFireDecalage, Quaternion.identity);
						// Parenting the effect to thisRotation makes it follow the player.
						protectionFeuGO.transform.parent = thisRotation;
					}
				}
				break;
			
			case "MarcherEau":
				if (isMine == true)
				{
					if (state == true && Memory.Interface2)
						StartCoroutine(Memory.Interface2.LaunchTransformationAqueuse());
				}
				else
				{
					if (transformationAqueuseGO)
						Memory.TransformationAqueuse.Unspawn(transformationAqueuseGO);
					
					if (state == true)
					{
						transformationAqueuseGO = Memory.TransformationAqueuse.Spawn(thisRotation.position + thisFireDecalage, Quaternion.identity);
						transformationAqueuseGO.transform.parent = thisRotation;
					}
				}
				break;
			
			case "ChangerObjet":
				if (isMine == true)
				{
					if (state == true)
					{
						if (Memory.Interface2)
							StartCoroutine(Memory.Interface2.LaunchChangerObjet());
						
						if (Rock && ! Rock.isPlaying)
							Rock.Play();
					}
				}
				else
				{
					// For other players the shadow, name mesh and body renderers are hidden, and
					// the rock renderer is shown in their place.
					if (shadowRenderer)
						shadowRenderer.enabled = ! state;
					
					if (rock)
						rock.enabled = state;

					if (LoginMesh)
						LoginMesh.GetComponent<Renderer>().enabled = ! state;
					
					// Cacher/Afficher les éléments le composant MeshRenderer
					if (Renderers == null)
						break;

					foreach (Component element in Renderers)
					{
						if (element == null)
							continue;

						// Cacher/Afficher les éléments le composant MeshRenderer
						Renderer renderer = element as Renderer;

						// When switching on, the sword and KusanagiEffect stay visible. When
						// switching off, every renderer is enabled again.
						if (state == true && (renderer.name == "epee" || renderer.name == "KusanagiEffect"))
							continue;

						renderer.enabled = ! state;
					}
				}
				break;
			
			case "Invisibilite":
				if (isMine == true)
				{
					// The owner sees its own model through a transparent shader, not a faded
					// color.
					if (state == true)
						myNinja.material.shader = Memory.shaderTransparent;
					else
						myNinja.material.shader = Memory.shaderDiffuseInk;
				}
				else
				{
					if (LoginMesh)
					{
						if (state == true)
						{
							// The name is faded only when there are no groups (Memory.groupe 0) or
							// the player is in another group. Teammates keep full alpha. Example:
							// val2 = 70 gives alpha (100 − 70) / 100 = 0.3.
							if (Memory.groupe == 0 || groupe != Memory.groupe)
							{
								float alpha = (100f - invisibleManFinal.val2) / 100f;
								
								Color ColorPerso = LoginMesh.GetComponent<Renderer>().material.color;
								ColorPerso.a = alpha;
								LoginMesh.GetComponent<Renderer>().material.color = ColorPerso;
							}
							else
							{
								int alpha = 1;
								Color ColorPerso = LoginMesh.GetComponent<Renderer>().material.color;
								ColorPerso.a = alpha;
								LoginMesh.GetComponent<Renderer>().material.color = ColorPerso;
							}
						}
						else
						{
							int alpha = 1;
							Color ColorPerso = LoginMesh.GetComponent<Renderer>().material.color;
							ColorPerso.a = alpha;
							LoginMesh.GetComponent<Renderer>().material.color = ColorPerso;
						}
					}

					// Cacher/Afficher les éléments le composant SkinnedMeshRenderer
					if (Renderers == null)
						break;

					foreach (Component element in Renderers)
					{
						if (element == null)
							continue;

						// Cacher/Afficher les éléments le composant MeshRenderer
						Renderer renderer = element as Renderer;

						if (renderer == null)
							continue;

						// Sword, effect, trail and grade parts always stay as they are. In EQUIPE
						// and CTF modes, teammates skip every part.
						if (renderer.name == "epee" || renderer.name == "KusanagiEffect" || renderer.name == "Trail" || renderer.name == "grade")
							continue;
						else if (Memory.partie == (int)GameMode.EQUIPE || Memory.partie == (int)GameMode.CTF)
						{
							if (groupe == Memory.groupe)
								continue;
						}

						for (int j = 0; j < renderer.materials.Length; j++)
						{
							// Headbands use the double-sided shader pair. Every other part uses
							// the single-sided pair.
							if (renderer.name == "bandeaux")
							{
								if (state == true)
									renderer.materials[j].shader = Memory.shaderTransparentDouble;
								else
									renderer.materials[j].shader = Memory.shaderDiffuseDouble;
							}
							else
							{
								if (state == true)
									renderer.materials[j].shader = Memory.shaderTransparent;
								else
									renderer.materials[j].shader = Memory.shaderDiffuse;
							}

							// Materials whose color is exactly Color.clear keep their alpha as it
							// is.
							if (renderer.materials[j].color.Equals(Color.clear) == false)
							{
								if (state == true)
								{
									float alpha = (100f - invisibleManFinal.val2) / 100f;
									
									Color ColorPerso = renderer.materials[j].color;
									ColorPerso.a = alpha;
									renderer.materials[j].color = ColorPerso;
								}
								else
								{
									int alpha = 1;
									Color ColorPerso = renderer.materials[j].color;
									ColorPerso.a = alpha;
									renderer.materials[j].color = ColorPerso;
								}
							}
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Ultimate chosen by the element in classeFinal[0]. An element with no case here still sets
	/// the timeout, plays the animation and empties the rage gauge, but spends no chakra and spawns
	/// nothing.
	/// </summary>
	public virtual void J2E(Vector3 cible)
	{
		if (isInstantiate == false)
			return;

		// The ultimate timeout is saved both in timeUlti and under the current weapon's TimeArme
		// key.
		timeUlti = Time.time + Memory.timeoutUlti;
		TimeArme[ArmeActuelle] = timeUlti;

		Animate("sortKyuchuse", 1f);
		
		switch (classeFinal[0])
		{
			case "Katon":
				RemoveChakra(phoenixFinal.chakra);

				Phoenix phoenix = Instantiate(Memory.PhoenixPrefab, thisRotation.position + thisFireDecalage, Quaternion.identity).GetComponent("Phoenix") as Phoenix;
				phoenix.FPSParams = this;
				phoenix.cible = cible;
				break;
			
			case "Suiton":
				RemoveChakra(vagueFinal.chakra);

				// The wave spawns at the target and is turned only around Y, facing along the line
				// from the fire point to the target.
				Quaternion lookRot = Quaternion.LookRotation(cible - (thisRotation.position + thisFireDecalage));
				
				Vague vague = Instantiate(Memory.VaguePrefab, cible, Quaternion.Euler(new Vector3(0f, lookRot.eulerAngles.y, 0f))).GetComponent("Vague") as Vague;
				vague.FPSParams = this;
				break;
			
			case "Doton":
				RemoveChakra(pieuxFinal.chakra);

				Pieux pieux = Instantiate(Memory.PieuxPrefab, thisRotation.position + thisFireDecalage, Quaternion.identity).GetComponent("Pieux") as Pieux;
				pieux.FPSParams = this;
				pieux.cible = cible;
				break;
			
			case "Futon":
				RemoveChakra(tornadeFinal.chakra);

				Tornade tornade = Instantiate(Memory.TornadePrefab, thisRotation.position + thisFireDecalage, Quaternion.identity).GetComponent("Tornade") as Tornade;
				tornade.FPSParams = this;
				tornade.cible = cible;
				break;
		}

		// Each ultimate empties the rage gauge. For the owner, the UI is updated to match.
		jaugeRage = 0f;
		
		if (isMine == true && Memory.Interface2)
		{
			StartCoroutine(Memory.Interface2.UpdateRage(0f));
			StartCoroutine(Memory.Interface2.StartTimeout(ArmeActuelle));
		}

		if (isMine == true && isNetwork == true)
			NetworkInit.CallJ2E(cible);
	}

	/// <summary>
	/// Forward dash that costs chakra and life. Checks run in this order: chakra, life, game mode,
	/// flag carrier. A failed check stops the coroutine before anything is spent or sent.
	/// </summary>
	public virtual IEnumerator Teleportation()
	{
		if (Cure.deObfuscate(cas) < teleportationFinal.chakra)
		{
			if (isMine == true)
			{
				Memory.ShowInfos(Memory._TEXTES[10]); // Plus assez de Chakra
				if (NoMore)
					NoMore.Play();
			}
			
			yield break;
		}
		
		// Life must be strictly above the life cost. Example: val1 = 20 with 20 life is refused.
		if (Cure.deObfuscate(vas) <= teleportationFinal.val1)
		{
			if (isMine == true)
			{
				Memory.ShowInfos(Memory._TEXTES[14]); // Vous n'avez pas assez de vie pour effectuer cette technique
				if (NoMore)
					NoMore.Play();
			}
			
			yield break;
		}

		// Interdiction de se TP dans la base ennemie (drapeau)
		if (Memory.partie == (int)GameMode.RELIQUE)
		{
			if (isMine == true)
			{
				Memory.ShowInfos(Memory._TEXTES[391]); // Vous ne pouvez pas utiliser ce jutsu, vous possedez le parchemin
				if (NoMore)
					NoMore.Play();
			}
			
			yield break;
		}
		else if (Memory.partie == (int)GameMode.CTF && ((Memory.Base01.drapeauJoueur != null && Cure.deObfuscate(Memory.Base01.drapeauJoueur.id) == Cure.deObfuscate(id)) 
		   || (Memory.Base02.drapeauJoueur != null && Cure.deObfuscate(Memory.Base02.drapeauJoueur.id) == Cure.deObfuscate(id))))
		{
			if (isMine == true)
			{
				Memory.ShowInfos(Memory._TEXTES[407]); // Vous ne pouvez pas utiliser ce jutsu, vous protégez le drapeau d'un clan
				if (NoMore)
					NoMore.Play();
			}
			
			yield break;
		}
		
		if (isMine == true && isNetwork == true)
			NetworkInit.CallTeleportation();

		// Setting false for one frame ends an earlier dash loop that is still running. Setting it
		// back to true then ends that older run's camera-restore loop.
		teleportationActif = false;

		yield return null;

		teleportationActif = true;

		if (isMine == true)
			Memory.MainCamera.fieldOfView = Memory.GetFieldOfView();

		// The dash stops at whichever comes first: 1.5 s pass, the distance is covered, the body
		// stands still for more than five frames, or the external force is cleared.
		const float limitTime = 1.5f;
		float timer = Time.time + limitTime;
		float zoomSpeed = 1f;
		float level = 150f;
		int blockedFrames = 0;
		Vector3 startingPosition = posJambe.position;

		if (Memory.Teleportation)
			Instantiate(Memory.Teleportation, thisRotation.position + thisFireDecalage, Quaternion.LookRotation(thisRotation.forward * 10, thisRotation.up));

		RemoveChakra(teleportationFinal.chakra);
		// The life cost goes through RemovePtsVie with this player as source and the "Poison"
		// type.
		RemovePtsVie(teleportationFinal.val1, gameObject, "Poison");

		// The push is six times the dash distance along the facing direction.
		AddForceInternal(thisRotation.forward * teleportationFinal.distance * 6);

		if (isMine == true)
			Memory.MainCamera.nearClipPlane = 0.01f;

		yield return null;

		// On tp tant que la durée du jutsu est ok que le joueur n'a pas parcouru la distance max et que l'utilisateur ne percute pas quelque chose
		while (Time.time < timer && Vector3.Distance(startingPosition, posJambe.position) < teleportationFinal.distance && teleportationActif == true && blockedFrames <= 5 && m_ExternalForce != Vector3.zero)
		{
			if (isMine == true)
			{
				// The field of view moves toward 150, and the Lerp factor grows by 1.5 each frame
				// up to 30. Example: with fixedDeltaTime 0.02 and zoomSpeed 30, each frame covers
				// 60% of the remaining gap.
				Memory.MainCamera.fieldOfView = Mathf.Lerp(Memory.MainCamera.fieldOfView, level, Time.fixedDeltaTime * zoomSpeed);
				
				if (zoomSpeed < 30f)
					zoomSpeed += 1.5f;
			}
			
			// A frame counts as blocked only when velocity is exactly zero. The sixth such frame
			// ends the loop.
			if (thisRigidbody.velocity == Vector3.zero)
				blockedFrames ++;
			
			yield return null;
		}

		teleportationActif = false;
		// Clearing the external force stops the push even when the loop ended on time or distance.
		m_ExternalForce = Vector3.zero;

		// On remet normalement la caméra
		if (isMine == true)
		{
			zoomSpeed = 1f;
			level = 30f;

			// The camera first narrows to 30 below the default field of view, then widens back to
			// the default. Either loop stops if a new teleport sets teleportationActif to true.
			while (Memory.MainCamera.fieldOfView > Memory.GetFieldOfView() - level + 1f && teleportationActif == false)
			{
				Memory.MainCamera.fieldOfView = Mathf.Lerp(Memory.MainCamera.fieldOfView, Memory.GetFieldOfView() - level, Time.fixedDeltaTime * zoomSpeed);
				
				if (zoomSpeed < 5f)
					zoomSpeed += 0.3f;
				
				yield return null;
			}
			
			while (Memory.MainCamera.fieldOfView < Memory.GetFieldOfView() - 1f && teleportationActif == false)
			{
				Memory.MainCamera.fieldOfView = Mathf.Lerp(Memory.MainCamera.fieldOfView, Memory.GetFieldOfView(), Time.fixedDeltaTime);
				
				yield return null;
			}

			// These values are set outright so the camera ends exactly at its defaults, whatever
			// point the loops stopped at.
			Memory.MainCamera.fieldOfView = Memory.GetFieldOfView();
			Memory.MainCamera.nearClipPlane = 0.61f;
		}
	}

	public virtual void J3E(Vector3 cible)
	{
		// Zero time means the summon lasts its configured ".last" duration.
		J3E(cible, 0f);
	}

	/// <summary>
	/// Summon chosen by the element in classeFinal[0]. A positive time replaces the summon's
	/// duration. An element with no case spends nothing and spawns nothing, but still sets the
	/// timeout and animates.
	/// </summary>
	public virtual void J3E(Vector3 cible, float time)
	{
		if (isInstantiate == false)
			return;

		// The current weapon is blocked for one second, far shorter than the ultimate's
		// timeoutUlti.
		TimeArme[ArmeActuelle] = Time.time + 1f;

		Animate("sortKyuchuse", 1f);
		GameObject arme = null;
		
		switch (classeFinal[0])
		{
			case "Raiton":
				RemoveChakra(kamiRaijinFinal.chakra);

				// Before the reference is replaced, the previous summon of the same kind, if any,
				// gets timeKami set to 0.
				if (KamiRaijin)
					KamiRaijin.timeKami = 0f;

				arme = Instantiate(Memory.RaijinPrefab, cible, Quaternion.identity);
				KamiRaijin = arme.GetComponent("KamiRaijin") as KamiRaijin;
				KamiRaijin.timeLast = (time > 0) ? time : kamiRaijinFinal.last;
				KamiRaijin.FPSParams = this;
				KamiRaijin.interface2Name = "Raijin";
				KamiRaijin.rayon = kamiRaijinFinal.rayon;
				break;
			
			case "Katon":
				RemoveChakra(kamiKagutsuchiFinal.chakra);

				if (KamiKagutsuchi)
					KamiKagutsuchi.timeKami = 0f;

				arme = Instantiate(Memory.KagutsuchiPrefab, cible, Quaternion.identity);
				KamiKagutsuchi = arme.GetComponent("KamiKagutsuchi") as KamiKagutsuchi;
				KamiKagutsuchi.timeLast = (time > 0) ? time : kamiKagutsuchiFinal.last;
				KamiKagutsuchi.FPSParams = this;
				KamiKagutsuchi.interface2Name = "Kagutsuchi";
				KamiKagutsuchi.rayon = kamiKagutsuchiFinal.rayon;
				break;
			
			case "Suiton":
				RemoveChakra(kamiSusanooFinal.chakra);

				if (KamiSusanoo)
					KamiSusanoo.timeKami = 0f;

				arme = Instantiate(Memory.SusanooPrefab, cible, Quaternion.identity);
				KamiSusanoo = arme.GetComponent("KamiSusanoo") as KamiSusanoo;
				KamiSusanoo.timeLast = (time > 0) ? time : kamiSusanooFinal.last;
				KamiSusanoo.FPSParams = this;
				KamiSusanoo.interface2Name = "Susanoo";
				KamiSusanoo.rayon = kamiSusanooFinal.rayon;
				break;
			
			case "Doton":
				RemoveChakra(kamiSarutahikoFinal.chakra);
				
				if (KamiSarutahiko)
					KamiSarutahiko.timeKami = 0f;
				
				arme = Instantiate(Memory.SarutahikoPrefab, cible, Quaternion.identity);
				KamiSarutahiko = arme.GetComponent("KamiSarutahiko") as KamiSarutahiko;
				KamiSarutahiko.timeLast = (time > 0) ? time : kamiSarutahikoFinal.last;
				KamiSarutahiko.FPSParams = this;
				KamiSarutahiko.interface2Name = "Sarutahiko";
				KamiSarutahiko.rayon = kamiSarutahikoFinal.rayon;
				break;
			
			case "Futon":
				RemoveChakra(kamiFujinFinal.chakra);
				
				if (KamiFujin)
					KamiFujin.timeKami = 0f;
				
				arme = Instantiate(Memory.FujinPrefab, cible, Quaternion.identity);
				KamiFujin = arme.GetComponent("KamiFujin") as KamiFujin;
				KamiFujin.timeLast = (time > 0) ? time : kamiFujinFinal.last;
				KamiFujin.FPSParams = this;
				KamiFujin.interface2Name = "Fujin";
				KamiFujin.rayon = kamiFujinFinal.rayon;
				break;
			
			default:
				break;
		}
		
		// Only the target is sent over the network, not the time value.
		if (isMine == true && isNetwork == true)
			NetworkInit.CallJ3E(cible);
	}

	public virtual bool IsSameClasse(FPSParams other)
	{
		// This compares classeFinal[1], while the jutsu switches above pick on classeFinal[0].
		return (other.classeFinal[1] == classeFinal[1]);
	}

	public virtual bool IsSameTeam(FPSParams other)
	{
		// This is always false when the local Memory.groupe is 0, so players only count as
		// teammates in grouped games.
		return (Memory.groupe > 0 && other.groupe == groupe);
	}

	public virtual void showKami(Color color)
	{
		// When no kamiEffect is assigned, both showKami and hideKami do nothing.
		if (kamiEffect)
		{
			kamiEffect.Active();
			kamiEffect.SetColor(color, "kami");
		}
	}

	public virtual void hideKami()
	{
		if (kamiEffect)
		{
			kamiEffect.DeActive();
		}
	}

	#endregion
}
