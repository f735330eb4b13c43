/*
 * Sets up a networked ninja player once it is spawned, then resets its per-life state.
 * OnInstantiate works out ownership from the tag and PhotonView and turns each stored stat level,
 * read through Cure, into a final value via Calculate. It registers the player on
 * Memory.ScoreBoard, strips models, audio and colliders the owner or remote copies do not need,
 * and builds upper-body animation layers. It then waits for the Photon room and starts
 * InitCurrent. InitCurrent resets health, chakra, ammo and input keys, and for the local player
 * waits for Memory.Interface2 before pushing HUD updates.
 */
using UnityEngine;
using System.Collections;
using Photon.Pun;

public partial class FPSParams : MonoBehaviour {

	// CODE DE DEBUT.

	public virtual IEnumerator OnInstantiate()
	{
		
		// Scratch value reused below for the run, backward and swim clip speeds.
		float speed = 0f;
		
		// Both components are looked up by string name, so a missing component leaves the field
		// null instead of throwing.
		thisNetworkView = GetComponent("PhotonView") as PhotonView;
		NetworkInit = GetComponent("NetworkInit") as NetworkInit;
		
		// isMine is true for a Player-tagged object that either has no PhotonView (offline play)
		// or owns its PhotonView; non-player objects are never isMine.
		isPlayer = (this.tag == "Player");
		isNetwork = (thisNetworkView != null);
		isMine = isPlayer && (!isNetwork || (isNetwork && thisNetworkView.IsMine));
		
		// On calcule les valeurs finales.
		forceFinal = Calculate.GetForce((int)Cure.deObfuscate(force));
		vitesseFinal = Calculate.GetVitesse((int)Cure.deObfuscate(vitesse));

		// Règle du hardcore, un seul point de vie et au plus 200 pts de chakra sont comptabilisés.
		vieFinal = 1; if(!Memory.hardcorePtVie){ vieFinal = Calculate.GetVie((int)Cure.deObfuscate(vie)); }
		// Example: a raw chakra result of 350 becomes 200 in hardcore and stays 350 otherwise.
		chakraFinal = Calculate.GetChakra((int)Cure.deObfuscate(chakra)); if(Memory.hardcorePtVie){ chakraFinal = Mathf.Min(200, chakraFinal); }

		// 1er lignée de jutsus, échelonnés.
		marcherMurFinal = Calculate.GetMarcherMur((int)Cure.deObfuscate(marcherMur));
		doubleSautFinal = Calculate.GetDoubleSaut((int)Cure.deObfuscate(doubleSaut));
		bouleFinal		= Calculate.GetBoule((int)Cure.deObfuscate(boule));
		bouclierFinal	= Calculate.GetBouclier((int)Cure.deObfuscate(bouclier));
		deflagrationFinal = Calculate.GetDeflagration((int)Cure.deObfuscate(deflagration));
		changerObjetFinal = Calculate.GetChangerObjet((int)Cure.deObfuscate(changerObjet));
		multiShootFinal	= Calculate.GetMultiShoot((int)Cure.deObfuscate(multishoot));
		invisibleManFinal = Calculate.GetInvisibleMan((int)Cure.deObfuscate(invisibleman));
		resistanceExplosionFinal = Calculate.GetResistanceExplosion((int)Cure.deObfuscate(resistanceExplosion));
		transformationAqueuseFinal = Calculate.GetTransformationAqueuse((int)Cure.deObfuscate(transformationAqueuse));
		kusanagiFinal	= Calculate.GetKusanagi((int)Cure.deObfuscate(kusanagi));
		acierRenforceFinal	= Calculate.GetAcierRenforce((int)Cure.deObfuscate(acierRenforce));
		
		// 2eme lignée de jutsus, remplacés par l'incarnation lorsque l'on monte en niveau.
		chakraVieFinal = Calculate.GetChakraVie((int)Cure.deObfuscate(chakraVie));
		phoenixFinal	= Calculate.GetPhoenix((int)Cure.deObfuscate(phoenix));
		vagueFinal		= Calculate.GetVague((int)Cure.deObfuscate(vague));
		pieuxFinal		= Calculate.GetPieux((int)Cure.deObfuscate(pieux));
		teleportationFinal	= Calculate.GetTeleportation((int)Cure.deObfuscate(teleportation));
		tornadeFinal	= Calculate.GetTornade((int)Cure.deObfuscate(tornade));
		
		// In hardcore every second-line jutsu is computed as if its stored level were 0, whatever
		// was read above.
		if(Memory.hardcorePtVie){ 
			chakraVieFinal = Calculate.GetChakraVie(0);
			phoenixFinal	= Calculate.GetPhoenix(0);
			vagueFinal		= Calculate.GetVague(0);
			pieuxFinal		= Calculate.GetPieux(0);
			teleportationFinal	= Calculate.GetTeleportation(0);
			tornadeFinal	= Calculate.GetTornade(0);
		}else{
			chakraVieFinal = Calculate.GetChakraVie((int)Cure.deObfuscate(chakraVie));
			phoenixFinal	= Calculate.GetPhoenix((int)Cure.deObfuscate(phoenix));
			vagueFinal		= Calculate.GetVague((int)Cure.deObfuscate(vague));
			pieuxFinal		= Calculate.GetPieux((int)Cure.deObfuscate(pieux));
			teleportationFinal	= Calculate.GetTeleportation((int)Cure.deObfuscate(teleportation));
			tornadeFinal	= Calculate.GetTornade((int)Cure.deObfuscate(tornade));
		}
		
		// 3eme lignée de Jutsus, potentiellement dynamique.
		kamiRaijinFinal	= Calculate.GetKamiRaijin((int)Cure.deObfuscate(kamiRaijin));
		kamiSarutahikoFinal	= Calculate.GetKamiSarutahiko((int)Cure.deObfuscate(kamiSarutahiko));
		kamiFujinFinal	= Calculate.GetKamiFujin((int)Cure.deObfuscate(kamiFujin));
		kamiSusanooFinal	= Calculate.GetKamiSusanoo((int)Cure.deObfuscate(kamiSusanoo));
		kamiKagutsuchiFinal	= Calculate.GetKamiKagutsuchi((int)Cure.deObfuscate(kamiKagutsuchi));

		// Example: vieFinal 150 gives a rage cap of 75, but hardcore overrides it to 10 because
		// vieFinal is forced to 1 there.
		jaugeRage = 0;
		jaugeRageMax = Mathf.Round(vieFinal * 0.5f);
		
		if(Memory.hardcorePtVie){ jaugeRageMax = 10; }
		
		vieActuelle = vieFinal;
		// The plain current values and their Cure-encoded copies (vas, cas) are set together here
		// and again in InitCurrent, so they start in sync.
		vas = Cure.obfuscate (vieActuelle);
		chakraActuel = chakraFinal;
		cas = Cure.obfuscate (chakraFinal);

		// Jauge d'apnée.
		jaugeRespiration = Mathf.RoundToInt(vieFinal*0.2f);


		// Récupère la composition des couleurs.
		classeColor = Calculate.GetCouleur(classeFinal[1]);

		// On crée ce joueur dans la liste.
		thisJoueurCompteur = new JoueurCompteur(login, clan, thisTransform, classeFinal[1], invisibleManFinal.val2, this, id);
		// The player is stored at the current count, and the count is then advanced so the next
		// player takes the following slot.
		Memory.ScoreBoard[Memory.NumJoueur] = thisJoueurCompteur;
		Memory.NumJoueur++;

		// J1E.
		J1EType = (classeFinal[0] == "Suiton")? "MarcherEau": (classeFinal[0] == "Doton")? "ChangerObjet": (classeFinal[0] == "Katon")? "Resistance": (classeFinal[0] == "Raiton")? "MultiShoot": (classeFinal[0] == "Futon")? "Invisibilite": "";
		// True when any of the five first-line specials has a level above zero, independent of
		// which one J1EType picked from the class.
		J1EAvailable = (Cure.deObfuscate(transformationAqueuse) > 0 || Cure.deObfuscate(resistanceExplosion) > 0 || Cure.deObfuscate(multishoot) > 0 || Cure.deObfuscate(invisibleman) > 0 || Cure.deObfuscate(changerObjet) > 0);
		
		// On lance des coroutines.
		if(isMine){
			// Achievement 10 needs all four base jutsus plus at least one jutsu from each of the
			// two later groups.
			if(Cure.deObfuscate(doubleSaut) > 0 && Cure.deObfuscate(boule) > 0 && Cure.deObfuscate(bouclier) > 0 && Cure.deObfuscate(deflagration) > 0){
				if(Cure.deObfuscate(changerObjet) > 0 || Cure.deObfuscate(multishoot) > 0 || Cure.deObfuscate(invisibleman) > 0 || Cure.deObfuscate(resistanceExplosion) > 0 || Cure.deObfuscate(transformationAqueuse) > 0){
					if(Cure.deObfuscate(phoenix) > 0 || Cure.deObfuscate(vague) > 0 || Cure.deObfuscate(pieux) > 0 || Cure.deObfuscate(teleportation) > 0 || Cure.deObfuscate(tornade) > 0){
						Memory.DoCoroutine(Memory.saveAccomplissement(10));
					}
				}
			}
			// Hardcore forces vieFinal to 1, so this achievement cannot trigger there.
			if(vieFinal >= 400){
				Memory.DoCoroutine(Memory.saveAccomplissement(17));
			}
			
			AudioListener.volume = Memory.VolumeSonore;
		}

		// On initialise le Sword.
		find = thisTransform.Find("EpeeCollider");
		// For an owned networked player, or when no collider sits at the root, the root collider
		// is removed and the one under the camera is used instead.
		if(isNetwork && isMine || !find){
			if(find){ Destroy(find.gameObject); }
			find = thisTransform.Find("Main Camera/EpeeCollider");
		}
		if(find){ Sword = find.gameObject.GetComponent("Sword") as Sword; }

		// On supprime le shadow des autres.
		if(isMine){
			// Allow the users to aim on theselves by using a fake gameobject as transform (This only exist locally, is not sent to server).
			if(cible == null){
				// Created only once thanks to the null check, parented to the player so it follows
				// it, and left inactive until needed.
				cible = Instantiate(Memory.Cible, thisTransform.position, Quaternion.identity) as GameObject;
				cible.transform.parent = thisTransform;
				cible.SetActive(false);
			}
			
			if(shadow){ Destroy(shadow.gameObject); }
			
			find = thisTransform.Find("ninjaH");
			// DestroyImmediate removes the body models at once, so the later Find for "ninja"+sexe
			// finds nothing for the local player and the body block below is skipped.
			if(find){ DestroyImmediate(find.gameObject); }
			
			find = thisTransform.Find("ninjaF");
			if(find){ DestroyImmediate(find.gameObject); }
			
			if(LoginMesh){ Destroy(LoginMesh.transform.parent.gameObject); }
			
			// variables.
			thisRotation = Memory.MainCamera.transform;
			// The local player fires from the camera with no offset; remote copies below fire 0.7
			// units above their origin.
			thisFireDecalage = Vector3.zero;

		}else{
			// A remote copy keeps only the body matching its sexe and drops the other one.
			find = thisTransform.Find("ninja"+((sexe == "H")? "F" : "H"));
			if(find){ Destroy(find.gameObject); }
			
			if(thisAudioListener){ Destroy(thisAudioListener); }
			if(Musique){ Destroy(Musique.gameObject); }
			
			// Remote player copies lose the first-person model that sits two levels above the
			// skinned mesh.
			if(myNinja && isPlayer){ Destroy(myNinja.transform.parent.parent.gameObject); }
            
            thisRotation = thisTransform.Find("rotation");
			thisFireDecalage = thisTransform.up * 0.7f;
            
            if(thisTransform.Find("fakeCollider")){ Destroy(thisTransform.Find("fakeCollider").gameObject); }
        }
        
        if(LoginMesh){
            // The name label is removed when labels are hidden in networked play; otherwise it
            // shows the login with clan and the level.
            if(!Memory.showLog && isNetwork){
                Destroy(LoginMesh.transform.parent.gameObject);
            }else{
                LoginMesh.text = Memory.getLogin(clan, login) + " - " + Cure.deObfuscate(niveau);
            }
        }

		// On déclare l'ensemble des variables nécessaires.
		Transform myTransformNinja = thisTransform.Find("ninja"+sexe);
		if(myTransformNinja){
			
			myTransformNinja.gameObject.SetActive(true);
			
			ani = myTransformNinja.GetComponent<Animation>();
			myNinja = (myTransformNinja.Find("NinjaCorps").gameObject.GetComponent(typeof(SkinnedMeshRenderer))) as SkinnedMeshRenderer;
			
			// All renderers under the body are collected so later code can treat the whole model
			// at once.
			Renderers = myNinja.transform.parent.gameObject.GetComponentsInChildren(typeof(Renderer));

			find = myTransformNinja.Find("Master_C/D_Main_C/IK Chain04/epee");
			if(find){ epee = find.gameObject; }

			find = myTransformNinja.Find("Master_C/D_Main_C/IK Chain04/KusanagiEffect");
			if(find){
				kusanagiGO = find.gameObject;
				
				Component[] effects = kusanagiGO.GetComponentsInChildren(typeof(KusanagiEffect));
				// Every Kusanagi effect is tinted with the class colour fetched earlier.
				foreach(Component effect in effects){ (effect as KusanagiEffect).SetColor(classeColor); }
			}
			
			// Recover the Ninja grade.
			find = myTransformNinja.Find("Master_C/Hanche_C/Taille01/Taille02/Dos01/grade");
			// The grade mesh may sit one bone deeper, so the second path is tried when the first
			// is missing.
			if(!find){ find = myTransformNinja.Find("Master_C/Hanche_C/Taille01/Taille02/Dos01/Dos02/grade"); }
			if(find){ GradeMesh = find.GetComponent<Renderer>(); }
			
			// And set the grade, the -1 is caused by the incorrect name when Tactician was created.
			if(GradeMesh){
				float gradeF = Cure.deObfuscate(grade) - 1;
				if(gradeF >= 0){
					// The grade texture is picked from a 5-column, 3-row layout. Example: grade 8
					// gives gradeF 7, so the offset is (0.2 × 2, 2/3 − 1/3) = (0.4, 1/3). Grade 1
					// gives (0, 2/3).
					GradeMesh.material.mainTextureOffset = new Vector2(0.2f * (gradeF % 5), (2f/3f) - 0.33333334f * Mathf.Floor(gradeF / 5));
				}else{
					Destroy(GradeMesh.gameObject);
				}
			}
			
		}
		aniArriere = ani["arriere"];
		aniCourse = ani["course"];
		aniAttente = ani["attente"];
		aniAttenteA = ani["attente_arme"];
		aniSaut = ani["saut"];
		aniSort = ani["sort"];
		
		if(aniSaut){
			// Swimming reuses the jump clip under a new state name.
			ani.AddClip (aniSaut.clip, "nager");
			aniNager = ani ["nager"];
		}else{
			aniNager = null;
		}

		// On récupère les upper !
		if(isMine){
			// The local player's upper bones come from the first-person model under the camera,
			// and remote ones from the body's waist bone.
			find = thisTransform.Find("Main Camera/ninja");
		}else{
			find = myTransformNinja.Find("Master_C/Hanche_C/Taille01/Taille02");
		}
		Upper = find.gameObject.GetComponentsInChildren(typeof(Transform));

		if(ani){
			
			// Each action clip gets an "Upper" copy that animates only the upper-body bones,
			// except those whose name contains "tete", and plays once, so it can run over the leg
			// loops.
			string[] haut = new string[]{"jet", "sortSigne", "sortBouclier", "sortKyuchuse", "katana"};
			foreach(string clipName in haut){
				
				if(ani[clipName]){
					ani.AddClip (ani[clipName].clip, clipName+"Upper");
					foreach(Component bone in Upper){
						if(bone.name.IndexOf("tete") == -1){
							ani[clipName+"Upper"].AddMixingTransform(bone as Transform);
						}
					}
					ani[clipName+"Upper"].wrapMode = WrapMode.Once;
				}
				
			}
			
			if(aniSaut){
				// The base loops go on layer -1, below the default layer 0 of the added Upper
				// clips, so the upper-body actions take precedence when both play.
				aniSaut.layer = -1;
				aniSaut.wrapMode = WrapMode.ClampForever;
			}
			if(aniAttente){
				aniAttente.layer = -1;
			}
			if(aniAttenteA){
				aniAttenteA.layer = -1;
			}
			
			if(aniCourse){
				// The run speed scales with clip length and the vitesse level. Example: a 1.2 s
				// clip at level 10 gives 1.2, while level 20 gives 2.4, which is clamped to 1.8.
				speed = aniCourse.length*Cure.deObfuscate(vitesse)/10f;
				aniCourse.speed = Mathf.Clamp(speed, 0.8f, 1.8f);
				aniCourse.layer = -1;
			}
			// With no backward clip, the run clip is reused and played in reverse; the clamped speed
			// just below keeps that sign.
			if(!aniArriere && aniCourse){
				ani.AddClip (aniCourse.clip, "arriere");
				aniArriere = ani["arriere"];
				aniArriere.wrapMode = WrapMode.Loop;
				aniArriere.speed = -1;
			}
			if(aniArriere){
				speed = aniArriere.length*Cure.deObfuscate(vitesse)/10f;
				aniArriere.speed = Mathf.Clamp(speed, 0.8f, 1.8f) * (aniArriere.speed < 0 ? -1 : 1);
				aniArriere.layer = -1;
			}
			
			if(aniNager){
				speed = aniNager.length*Cure.deObfuscate(vitesse)/10f;
				aniNager.speed = Mathf.Clamp(speed, 0.8f, 1.8f);
				aniNager.wrapMode = WrapMode.PingPong;
				aniNager.layer = -1;
			}
			
			// Stops everything so that no clip starts playing on its own before the movement code
			// drives them.
			ani.Stop();
		}
		
		if(sexe == "F"){
			// Each female clip replaces its default only when both the source and the replacement
			// are assigned.
			if(Jutsu && JutsuFemme){ Jutsu.clip = JutsuFemme; }
			if(JutsuQuick && JutsuQuickFemme){ JutsuQuick.clip = JutsuQuickFemme; }
			
			if(Rage && RageFemme){ Rage.clip = RageFemme; }
			if(Respiration && RespirationFemme){ Respiration.clip = RespirationFemme; }
			
			find = thisTransform.Find("Blood");
			if(find){
				find.GetComponent<AudioSource>().clip = BloodFemme;
			}
		}
		
		StartCoroutine("SetSkin");

		if(isNetwork){
			// Setup pauses here until Photon reports that the client is in a room. Only remote
			// copies then ask NetworkInit to initialise.
			while(!PhotonNetwork.InRoom){
				yield return null;
			}
			if(!isMine){
				NetworkInit.CallInit();
			}
		}

		SetActif();
		StartCoroutine(InitCurrent());
		
		// Set last, after the room wait and after InitCurrent has started, so the flag marks a
		// fully prepared player.
		isInstantiate = true;
    }
	
	public virtual IEnumerator InitCurrent()
	{

		// Création des variables.
		Arbre = false;
		
		// Records the spawn time, since this method also serves for each respawn.
		TimeRespawn = Time.time;
		
		alreadyDied = false;

		// Master cache les infos
		Memory.HidePermanentInfos();

		// Quelques variables en plus.
		vieActuelle = vieFinal;
		// Health and chakra are refilled to their final values together with their encoded copies,
		// and rage is emptied.
		vas = Cure.obfuscate (vieActuelle);
		jaugeRage = 0;
		chakraActuel = chakraFinal;
		cas = Cure.obfuscate (chakraFinal);

		if(Memory.MainCamera && isMine){ Memory.MainCamera.fieldOfView = Memory.GetFieldOfView(); }

		// On met les armes.
		munition1 = Memory.StartKunai;
		munition2 = Memory.StartKunaiExplo;
		munition3 = Memory.StartShuriken;
		munition4 = Memory.StartFuuma;
		munition5 = Memory.StartFumigene;
		munition6 = Memory.StartMakibishi;
		tirSecondaire = Cure.obfuscate(0);

		// Clears all held-key states so that no input carries over from before the respawn.
		keyFront = 0;
		keyBack = 0;
		keyRight = 0;
		keyLeft = 0;
		keyJump = 0;
		keyFire1 = 0;
		keyFire2 = 0;

		// Equips the Kunai first, matching the weapon shown on the HUD below.
		StartCoroutine(SetArme("Kunai"));

		// On force l'arrêt du bouclier au départ.
		StopForce();

		// On l'application des changements.
		if(isMine){
			
			if(deadInvincibilite){ deadInvincibilite.SetActive(false); }
			
			// The HUD may not exist yet at spawn, so the coroutine waits one frame at a time for
			// it to appear and then to report it is ready.
			while(!Memory.Interface2){
				yield return null;
			}
			while(!Memory.Interface2.isInterfaceOk){
				yield return null;
			}
			
			StartCoroutine(Memory.Interface2.UpdateRage(0f));
			StartCoroutine(Memory.Interface2.UpdateVie(vieFinal));
			StartCoroutine(Memory.Interface2.UpdateChakra(chakraFinal));
			
			StartCoroutine(Memory.Interface2.UpdateArme("Kunai"));
			// The six ammo names line up by position with munition1 to munition6.
			StartCoroutine(Memory.Interface2.UpdateMunition(new string[6] { "Kunai", "KunaiExplosif", "Shuriken", "ShurikenOmbre", "Fumigene", "Makibishi" }, new float[6] { Cure.deObfuscate(munition1), Cure.deObfuscate(munition2), Cure.deObfuscate(munition3), Cure.deObfuscate(munition4), Cure.deObfuscate(munition5), Cure.deObfuscate(munition6) }));
			StartCoroutine(Memory.Interface2.UpdateExperience());
			
		}
	}
}
