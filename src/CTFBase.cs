using UnityEngine;

using System.Collections;

using Photon.Pun;

[System.Serializable]
public class CTFBase : MonoBehaviour
{
	[System.NonSerialized]
	public GameObject drapeau;
	[System.NonSerialized]
	public Transform drapeauTransform;
	AudioSource drapeauAudio;
	[System.NonSerialized]
	public bool drapeauIn;
	[System.NonSerialized]
	public Vector3 drapeauInit;
	[System.NonSerialized]
	public JoueurCompteur drapeauJoueur;

	[System.NonSerialized]
	public short groupe;
	
	Transform thisTransform;	
	CTFBase baseAdverse;
	
	RaycastHit hit;
	float terrainX;
	float terrainY;
	float terrainZ;
	
	NetworkInit NetworkInit;
	
	bool initialized;
	
	public virtual IEnumerator Initialize ()
	{
		initialized = true;
		
		// Both bases must exist before the opposing base can be resolved, so this waits a frame at
		// a time until Memory holds both.
		while ((!Memory.Base01) || (!Memory.Base02)) {
			yield return null;
		}
		
		thisTransform = transform;
		
		// Calcul de l'id de ce script.
		groupe = (short) (gameObject.name == "base01" ? 1 : 2);
		// Any object not named "base01" becomes team 2, so a misnamed first base silently joins
		// team 2 and both bases share a group.
		baseAdverse = (groupe == 1 ? Memory.Base02 : Memory.Base01);

		drapeauIn = true;
		drapeauJoueur = null;

		// The base position at initialization becomes the flag's home, used by CreateFlag,
		// drapeauReInit and GetRespawn.
		drapeauInit = thisTransform.position;
		
		while (!Memory.PlayerOrigine)
			yield return new WaitForSeconds(0.1f);
		
		// NetworkInit stays null until the local player exists; EndGame checks it before stopping
		// the match.
		NetworkInit = Memory.PlayerOrigine.GetComponent("NetworkInit") as NetworkInit;
	}
	
	public virtual void OnDisable ()
	{
		initialized = false;
	}
	
	public virtual void FixedUpdate ()
	{
		// Initialization restarts after every disable, since OnDisable clears the flag that guards
		// it.
		if (!initialized)
			StartCoroutine(Initialize());
			
		// groupe is 0 until Initialize has resolved the bases, so no flag is created before
		// drapeauInit is set.
		if ((drapeau == null) && (groupe > 0))
			CreateFlag ();
	}
	
	public virtual void CreateFlag ()
	{
		drapeau = Instantiate( groupe == 1 ? Memory.Drapeau01 : Memory.Drapeau02, drapeauInit, Quaternion.identity );
		CTFFlag ctfFlag = drapeau.GetComponent("CTFFlag") as CTFFlag;
		if (ctfFlag) ctfFlag.@base = this;
		drapeauTransform = drapeau.transform;
		drapeauAudio = drapeau.GetComponentInChildren(typeof(AudioSource)) as AudioSource;
		// The flag is parented to the map rather than the base, so it follows map transforms and
		// not the base object.
		drapeauTransform.parent = Memory.Map.transform;
	}
	
	public virtual Vector3 GetRespawn ()
	{
		return drapeauInit + Vector3.up;
	}
	
	public virtual void EndGame ()
	{
		int i = 0;
		
		Memory.ShowPermanentInfos(Memory._TEXTES[411].Replace("##TEAM##", groupe == 1 ? Memory._TEXTES[280].ToLower() : Memory._TEXTES[281].ToLower()));
		
		if (NetworkInit)
			StartCoroutine(NetworkInit.StopAndReset());
			
		// Définissez au départ si vous êtes le client offline primordial ou le serveur online primordial
		if (PhotonNetwork.IsMasterClient) {
			
			// Récompensez les joueurs participants de points d'expérience.
			short playerXP = (short) ((Memory.NumJoueur-1) * 80 + Memory.TotalCapture * 150);
			
			if (playerXP > 0) {
				NetworkGlobal.SendChatMessage(
					Memory._TEXTES[413].Replace("##TEAM##", groupe == 1 ? Memory._TEXTES[280].ToLower() : Memory._TEXTES[281].ToLower())
					.Replace("##XP##", playerXP.ToString()), 0);
			}
			
			JoueurCompteur jc = null;
			
			// Only the master client saves experience, and only for non-spectators on this base's
			// team.
			for (i = 0; i < Memory.NumJoueur; i++) {
				jc = Memory.ScoreBoard[i];
				
				if (jc.spectateur == false) {
					if (jc.FPSParams.groupe == groupe) {
						NetworkInit networkInit = jc.transform.gameObject.GetComponent("NetworkInit") as NetworkInit;
						networkInit.saveExperience (playerXP);
					}
				}
			}
		}
		// Both flags return home so the next match starts from a clean state.
		StartCoroutine(drapeauReInit());
		StartCoroutine(baseAdverse.drapeauReInit());
	}
	
	public virtual IEnumerator drapeauDrop (Vector3 pos)
	{
		while ((!Memory.Map) || (!drapeauTransform))
			yield return null;

		Memory.ShowInfos(Memory._TEXTES[412].Replace("##TEAM##", groupe == 1 ? Memory._TEXTES[280].ToLower() : Memory._TEXTES[281].ToLower()));
		
		drapeauIn = false;

		// Placer les drapeaux sur le terrain
		float height = drapeau.GetComponent<Collider>().bounds.size.y / 2;
		
		// When the carrier's collider is a trigger, the flag is lifted 100 units higher so the
		// later terrain and raycast steps set its height (the raycast reaches as far below).
		if ((drapeauJoueur != null) && (drapeauJoueur.collider.isTrigger == true))
			height += 100;
		
		// The carrier is cleared before repositioning so the flag counts as on the ground and can
		// be picked up again.
		drapeauJoueur = null;
		
		drapeauTransform.parent = Memory.Map.transform;
		drapeauTransform.localEulerAngles = Vector3.zero;
		drapeauTransform.localPosition = Vector3.zero;
		drapeauTransform.position = pos + Vector3.up * height;
		
		// Placer les drapeaux sur le terrain
		// if flag is outside terrain, put it back in its base
		if (Memory.TerrainData) {
			terrainX = drapeauTransform.position.x - Memory.TerrainPos.x;
			terrainZ = drapeauTransform.position.z - Memory.TerrainPos.z;
			// A drop outside the terrain rectangle sends the flag back to its base instead of
			// leaving it unreachable.
			if ((terrainX > Memory.TerrainData.size.x) || (terrainX < 0) || (terrainZ > Memory.TerrainData.size.z) || (terrainZ < 0)){
				StartCoroutine(drapeauReInit());
				yield break;
			}
		}
		
		// Without a terrain the water level plus 10 serves as the floor.
		if (Memory.Terrain)
			terrainY = Memory.Terrain.SampleHeight(drapeauTransform.position) + Memory.TerrainPos.y;
		else
			terrainY = Memory.WaterLevel + 10;
		
		if (drapeauTransform.position.y < terrainY)
			drapeauTransform.position = new Vector3(drapeauTransform.position.x, terrainY, drapeauTransform.position.z);
	
		// Check if there is a collider below the flag
		// if so, place the flag on it
		if (Physics.Raycast( drapeauTransform.position + (Vector3.up * drapeau.GetComponent<Collider>().bounds.size.y), -Vector3.up, out hit, 30 + height + drapeau.GetComponent<Collider>().bounds.size.y / 2, 2304 )){
			drapeauTransform.position = hit.point - Vector3.up;
		}
	}
	
	public virtual void drapeauReturn (bool message)
	{
		if (message)
			Memory.ShowInfos(Memory._TEXTES[409].Replace("##TEAM##", groupe == 1 ? Memory._TEXTES[280].ToLower() : Memory._TEXTES[281].ToLower()));

		drapeauAudio.Play();
		StartCoroutine(drapeauReInit());
	}
	
	public virtual IEnumerator drapeauReInit ()
	{
		while ((!Memory.Map) || (!drapeauTransform))
			yield return null;

		drapeauIn = true;
		drapeauJoueur = null;
		
		drapeauTransform.parent = Memory.Map.transform;
		drapeauTransform.localEulerAngles = Vector3.zero;
		drapeauTransform.localPosition = Vector3.zero;
		drapeauTransform.position = drapeauInit;
	}
	
	public virtual IEnumerator drapeauCapture (JoueurCompteur jc)
	{
		Transform parent;
		
		while ((!Memory.Map) || (!drapeauTransform))
			yield return null;
		
		if (jc.FPSParams.isMine)
			Memory.ShowPermanentInfos(Memory._TEXTES[408]);
		else
			Memory.ShowInfos(Memory._TEXTES[410].Replace("##TEAM##", groupe == 1 ? Memory._TEXTES[280].ToLower() : Memory._TEXTES[281].ToLower()));
		
		drapeauIn = false;
		drapeauJoueur = jc;
		
		// The flag is attached to a bone of the character rig when found; otherwise it hangs from
		// the player root with a fixed offset.
		parent = jc.transform.Find("ninja" + jc.FPSParams.sexe + "/Master_C/Hanche_C/Taille01/Taille02/Dos01/Dos02");
		
		if (!parent) {
			drapeauTransform.parent = jc.transform;
			drapeauTransform.localPosition = new Vector3(0, -2.8f, -1.1f);
			drapeauTransform.localEulerAngles = Vector3.zero;
		} else {
			drapeauTransform.parent = parent;
			drapeauTransform.localPosition = new Vector3(4, -0.6f, 0);
			drapeauTransform.localEulerAngles = new Vector3(-90, 0, 90);
		}
		
		// Carrying the flag cancels wall walking and records the time it ended.
		if (jc.FPSParams.marcherMurActif) {
			jc.FPSParams.marcherMurActif = false;
			jc.FPSParams.timeMarcherMur = Time.time;
			
			// Cache les icones de chute sur les murs invisibles
			if (Memory.Interface2 && jc.FPSParams.isMine)
				StartCoroutine(Memory.Interface2.StopTimeout("MarcherMur"));
		}
		
		drapeauAudio.Play();
	}
	
	public virtual void drapeauTrigger (int joueur)
	{
		JoueurCompteur jc = null;
		int i = 0;

		JoueurCompteur adversaire = null;
		
		for (i = 0; i < Memory.NumJoueur; i++) {
			jc = Memory.ScoreBoard[i];
			// Players are matched by their decoded id, and spectators are skipped.
			if ((jc.spectateur == false) && (Cure.deObfuscate(jc.id) == joueur)) {
				
				// Cas 1: Joueur trigger sa propre base
				if (groupe == jc.FPSParams.groupe) {
					
					// Son drapeau adverse alors on ne fait rien !
					if (drapeauIn == false) {
						
						// Touching your own base while its flag is on the ground returns it; while
						// an enemy carries it, nothing happens.
						if (drapeauJoueur == null) {
							drapeauReturn(true);
							return;
						}
						
					// Son drapeau est dans la base, Capture ON !
					} else {
						
						// A capture counts only when this player is carrying the enemy flag and
						// your own flag is home.
						if ((baseAdverse.drapeauJoueur != null) && (Cure.deObfuscate(baseAdverse.drapeauJoueur.id) == Cure.deObfuscate(jc.id))) {
							
							// On vérifie que la team adverse est encore en jeu
							// Sinon ça compte pas :)
							bool teamAdverseActive = false;
							
							// This reuses the outer loop index, so the outer search always ends
							// through the return below.
							for (i = 0; i < Memory.NumJoueur; i++) {
								adversaire = Memory.ScoreBoard[i];
								
								if (groupe != adversaire.FPSParams.groupe) {
									teamAdverseActive = true;
									break;
								}
							}
							
							if (teamAdverseActive == true)
							{
								if (jc.FPSParams.isMine)
									Memory.HidePermanentInfos();
							
								Memory.ShowInfos(Memory._TEXTES[415].Replace("##TEAM##", groupe == 1 ? Memory._TEXTES[280].ToLower() : Memory._TEXTES[281].ToLower()));
								
								// The capture count is tested against the target after each
								// increment; EndGame resets both flags.
								if (groupe == 1) {
									Memory.NumCapture01++;
									if (Memory.NumCapture01 >= Memory.TotalCapture)
										EndGame();
								} else {
									Memory.NumCapture02++;
									if (Memory.NumCapture02 >= Memory.TotalCapture)
										EndGame();
								}
								
								drapeauAudio.Play();
								
								// The enemy flag goes back home silently, since a capture message
								// is already shown.
								baseAdverse.drapeauReturn(false);
							}
							else
								Memory.ShowInfos(Memory._TEXTES[416]);
							
							return;
						}
					}
					
				// Cas 2: Joueur trigger une base adverse, on capture !
				} else {
					// On vérifie que le drapeau n'a pas déjà été capturé.
					if (drapeauJoueur == null)
						StartCoroutine(drapeauCapture(jc));
				}
				
				return;
			}
		}
	}
	
	// <summary>
	// Détecte une collision avec drapeau adverse
	// </summary>
	public virtual void OnDrapeauTriggerEnter (Collider collid)
	{
		// On vérifie que le drapeau n'a pas déjà été capturé.
		if ((drapeauJoueur == null) && (!collid.isTrigger)) {
			// on récupère la référence du joueur qui vient de toucher le flag
			GameObject go = collid.gameObject;
			
			if (go.tag == "Player") {
				FPSParams fpsParams = go.GetComponent("FPSParams") as FPSParams;
				
				if (fpsParams) {
					int joueur = (int) Cure.deObfuscate(fpsParams.id);
					
					// Envoi de la capture aux autres joueurs
					drapeauTrigger(joueur); 
					
					// The trigger is applied here first, then relayed to the other clients with
					// the same player id so every client updates the same way.
					if (groupe == 1)
						NetworkGlobal.ScenePhotonView.RPC("Drapeau01Trigger", RpcTarget.Others, joueur);
					else
						NetworkGlobal.ScenePhotonView.RPC("Drapeau02Trigger", RpcTarget.Others, joueur);
				}
			}
		}
	}
}
