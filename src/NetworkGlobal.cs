/*
 * Runs the room-level networking of a Photon match. It reacts to players joining and leaving and
 * to master-client changes, publishes ping and group data every 30 seconds, and refreshes a lobby
 * listing. Chat, disconnect notices and game-mode state all travel through RPCs on one scene
 * PhotonView. When a player enters, the master pushes the current makibishi, chrono, scroll
 * (parchemin) or flag state to that player alone, and the matching [PunRPC] handler applies it.
 * Players are found by scanning the first NumJoueur entries of Global.ScoreBoard, and a leaving
 * player is removed by shifting that array down. The special enemy's spawn delay comes from a web
 * request, and the master performs the spawn in FixedUpdate.
 */
using UnityEngine;
using System.Collections;
using Photon;
using Photon.Pun;
using Global = Memory;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine.Rendering;
using UnityEngine.Networking;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using Hashtable = ExitGames.Client.Photon.Hashtable;

[System.Serializable]
public class NetworkGlobal : MonoBehaviourPunCallbacks {
	/// <summary>
	/// Assigned in Awake. Every RPC in this class goes through it, so the static senders need an
	/// instance to have woken first.
	/// </summary>
	public static PhotonView ScenePhotonView;
	/// <summary>
	/// Time.time at which the master instantiates the special enemy; 0 means nothing is scheduled.
	/// SpawnSpecial sets it, and OnMasterClientSwitched clears it on clients that are not master.
	/// </summary>
	public static float TimeToSpawnSpecial = 0;
	/// <summary>
	/// Next Time.time for the periodic player-data and ping pass, which runs every 30 seconds.
	/// </summary>
	private float TimeUpdatePing=0;
	private float TimeUpdateTimestamp=0;
	/// <summary>
	/// Raised when a remote player's getDecalage is negative. FixedUpdate then fetches the server
	/// timestamp at most once per 30 seconds.
	/// </summary>
	private bool AskForUpdateTimestamp=false;

	#region *** PHOTON_MONO_CALLBACKS_SURCHARGE ***
	public override void OnEnable() {
		base.OnEnable();
	}
	public override void OnDisable() {
		base.OnDisable();
	}
	public virtual void Awake () {
		// Looked up by type name; the result is null if the object has no PhotonView.
		ScenePhotonView = GetComponent("PhotonView") as PhotonView;
	}
	
	public virtual void OnApplicationQuit() {
		if (PhotonNetwork.IsMasterClient) PhotonNetwork.CloseConnection(PhotonNetwork.LocalPlayer);
	}
	
	public override void OnPlayerLeftRoom (Player player) {
		if (Memory.debug) Debug.Log("OnPlayerLeftRoom");
		// The player is resolved from NickName through the string overload, which runs
		// Convert.ToInt32, so the nickname must hold a numeric id.
		JoueurCompteur J = getJoueurCompteur(player.NickName);
		if (J != null) {
			// In RELIQUE mode, a leaver who carried the scroll releases it back onto the map
			// before the entry is removed.
			if (Global.partie == (int)GameMode.RELIQUE && Mathf.RoundToInt(Cure.deObfuscate(J.id)) == Global.parcheminOwner) UnsetParchemin();
			if (Global.partie == (int)GameMode.CTF) {
				// In CTF, each base is checked separately, and a flag carried by the leaver is
				// dropped at the leaver's leg position.
				if (Global.Base01.drapeauJoueur != null && Cure.deObfuscate(J.id) == Cure.deObfuscate(Global.Base01.drapeauJoueur.id)) StartCoroutine(Global.Base01.drapeauDrop(J.FPSParams.posJambe.position));
				if (Global.Base02.drapeauJoueur != null && Cure.deObfuscate(J.id) == Cure.deObfuscate(Global.Base02.drapeauJoueur.id)) StartCoroutine(Global.Base02.drapeauDrop(J.FPSParams.posJambe.position));
			}
			// Called directly rather than sent. Each client runs OnPlayerLeftRoom itself, so each
			// removes the entry from its own ScoreBoard.
			DisconnectedMessage(Mathf.RoundToInt(Cure.deObfuscate(J.id))); // RPC ALL
			
			// DestroyImmediate removes the avatar in this same frame, after its flag or scroll has
			// been released.
			if (J.transform) UnityEngine.Object.DestroyImmediate(J.transform.gameObject);
		}
		
		// The master, possibly newly elected, republishes the player list. A spectator that became
		// master goes through OnMasterClientSwitched, which makes it leave.
		if (PhotonNetwork.IsMasterClient) {
			SaveLobby();
			if (Global.isSpectateur) OnMasterClientSwitched(PhotonNetwork.LocalPlayer);
		}
	}

	public override void OnPlayerEnteredRoom (Player player) {
		if (Memory.debug) Debug.Log("OnPlayerEnteredRoom");
		
		if (PhotonNetwork.IsMasterClient) {
			// With a room password set, the joiner's "password" custom property must match.
			// Otherwise the connection is closed and no state is sent.
			if (Global.password != "" && (player.CustomProperties["password"] as string) != Global.password) {
				PhotonNetwork.CloseConnection(player);
				return;
			}
			// Makibishi state is sent in every mode; the mode-specific state follows it. CTF uses
			// a coroutine because the bases may not exist yet.
			SetMakibishi(player);
			if (Global.partie == (int)GameMode.CTF) StartCoroutine(SetDrapeau(player));
			else if (Global.partie == (int)GameMode.CHRONO) SetTimer(player);
			else if (Global.partie == (int)GameMode.RELIQUE) SetParchemin(player);
		}
	}
	
	public override void OnMasterClientSwitched(Player newMasterClient) {
		if (Memory.debug) Debug.Log("OnMasterClientSwitched");
		if (PhotonNetwork.IsMasterClient) {
			// A spectator cannot host. It leaves the room, or runs the LeftRoom cleanup directly
			// if no longer in one. A playing master restarts the special-enemy schedule instead.
			if (Global.isSpectateur) {
			    if (PhotonNetwork.InRoom) PhotonNetwork.LeaveRoom(true);
			    else LeftRoom();
			} else StartCoroutine(SpawnSpecial());
		} else TimeToSpawnSpecial = 0;
	}
	
	public override void OnJoinedRoom () {
		StartCoroutine(JoinRoom());
	}
	
	/// <summary>
	/// Waits for the local player object and a known MasterClient, stopping if the room is left
	/// meanwhile, then caches NetworkInit. The master reopens the room and initialises the mode:
	/// the chrono starts at PhotonNetwork.Time, or the scroll is put on the map (owner 0).
	/// </summary>
	public System.Collections.IEnumerator JoinRoom () {
		if (Memory.debug) Debug.Log("OnJoinedRoom");
		while (!Memory.PlayerOrigine) {
			if (!PhotonNetwork.InRoom) yield break;
			yield return null;
		}
		Global.NetworkInit = Global.PlayerOrigine.GetComponent("NetworkInit") as NetworkInit;
		while (PhotonNetwork.MasterClient == null) {
			if (!PhotonNetwork.InRoom) yield break;
			yield return null;
		}
		if (PhotonNetwork.IsMasterClient) {
			PhotonNetwork.CurrentRoom.IsOpen=true;
			PhotonNetwork.CurrentRoom.IsVisible=true;
			// Pushes the periodic lobby save 1000 seconds ahead. SaveLobby calls from enter and
			// leave events reset it to 5 minutes.
			Global.TimeUpdateLobby=Time.time + 1000;
			StartCoroutine(SpawnSpecial());
			if (Global.partie == (int)GameMode.CHRONO) Global.chronoTimer = PhotonNetwork.Time; // D√©marrage chrono
			else if (Global.partie == (int)GameMode.RELIQUE) Global.parcheminOwner = 0;
		}
	}
	
	public override void OnLeftRoom () {
		LeftRoom();
	}
	
	/// <summary>
	/// Static cleanup shared by OnLeftRoom and a spectator master that is no longer in a room. It
	/// removes the lobby entry, shows the disconnect error for 10 seconds, and destroys the local
	/// and remote avatars. Game state is reset to the Network page. Without a Menu it stops there;
	/// otherwise it also restores the menu and silences the map.
	/// </summary>
	public static void LeftRoom () {
		Global.DoCoroutine(Global.deleteFromLobby());
		if (Global.Interface1) {
			Global.Interface1.TimeError=Time.time + 10;
			Global.Interface1.NetworkError=Memory._TEXTES[299]; // SERVER DISCONNECTED
		}
		if (Global.PlayerOrigine) {
			// Lets any component under the local player handle normalEffect before the object is
			// destroyed. DontRequireReceiver avoids an error when none handles it.
			Global.PlayerOrigine.BroadcastMessage("normalEffect", null, SendMessageOptions.DontRequireReceiver); 
			UnityEngine.Object.Destroy(Global.PlayerOrigine);
		}
		for (int i = 0 ; i < Global.NumJoueur ; i++) {
			var J = Global.ScoreBoard[i];
			// Only the avatars are destroyed; NumJoueur and the ScoreBoard entries are left as
			// they are.
			if (J != null && J.transform) UnityEngine.Object.Destroy(J.transform.gameObject);
		}
		GameObject g = GameObject.Find("/CameraDead(Clone)");
		if (g) UnityEngine.Object.Destroy(g);
		g = GameObject.Find("/TonneauCasse");
		if (g) UnityEngine.Object.Destroy(g);
		Global.groupe=0;
		Global.CurrentPage=Page.Network;
		AudioListener.pause = false;
		if (!Global.Menu) return;
		Global.Menu.SetActive(true);
		Component[] AudioList;
		// With no Map an empty array is used, so the stop loop does nothing.
		AudioList=Global.Map ? Global.Map.GetComponentsInChildren(typeof(AudioSource)) : new Component[0];
		AudioSource audio=null;
		foreach (Component c in AudioList) {
			audio=c as AudioSource;
			if (audio.isPlaying) audio.Stop();
		}
		if (Global.Map) {
			Transform t = Global.Map.transform.Find("GUIElement");
			if (t) UnityEngine.Object.Destroy(t.gameObject);
		}
	}

	public virtual void FixedUpdate () {
		int i = 0;
		float ping = 0;
		float pingMoyen = 0;
		float nbreJoueur = 0;
		Hashtable customProperties=null;
		JoueurCompteur J=null;
		if (PhotonNetwork.InRoom) {
			if (PhotonNetwork.IsMasterClient) {
				// The delay must be set (above 0) and elapsed, and it is cleared before spawning
				// so the enemy spawns once. As a room object, the enemy belongs to the room rather
				// than to this player.
				if (TimeToSpawnSpecial < Time.time && TimeToSpawnSpecial > 0) {
					TimeToSpawnSpecial=0;
					PhotonNetwork.InstantiateRoomObject("Ninja/EnnemySpecial", Global.GetRespawn(), Quaternion.identity, 0, null);
				}
				// Periodic lobby refresh; SaveLobby schedules the next one 5 minutes later.
				if (Global.TimeUpdateLobby < Time.time) SaveLobby();
			}
			if (AskForUpdateTimestamp && TimeUpdateTimestamp < Time.time) {
				PhotonNetwork.FetchServerTimestamp();
				TimeUpdateTimestamp=Time.time + 30;
				AskForUpdateTimestamp=false;
			}
			// Every 30 seconds, republishes this client's ping and group. For each remote,
			// non-spectator, non-special player, a negative offset requests a timestamp fetch. A
			// group mismatch runs NetworkInit.G with true when the group is 1.
			if (TimeUpdatePing < Time.time) {
				TimeUpdatePing = Time.time + 30;
				UpdatePlayerData();
				for (i = 0 ; i < Global.NumJoueur ; i++) {
					J=Global.ScoreBoard[i];
					if (!J.spectateur && J.transform != Global.PlayerOrigine.transform && !J.FPSParams.AISpecial) {
					    if (!AskForUpdateTimestamp && J.getDecalage() < 0) AskForUpdateTimestamp=true;
						if (J.getGroupe() != J.FPSParams.groupe) StartCoroutine(J.FPSParams.NetworkInit.G(J.getGroupe() == 1));
					}
				}
				// The master averages only positive pings of non-spectators and writes "ping" to
				// the room only when it changed. Example: pings 0.05, 0.15 and 0 average to 0.2 /
				// 2 = 0.1.
				if (PhotonNetwork.IsMasterClient) {
					pingMoyen = 0;
					nbreJoueur = 0;
					for (i = 0 ; i < Global.NumJoueur ; i++) {
						J=Global.ScoreBoard[i];
						if (!J.spectateur) {
							ping=J.getPing();
							if (ping > 0) {
								pingMoyen += ping;
								nbreJoueur++;
							}
						}
					}
					if (nbreJoueur > 0) {
						pingMoyen = pingMoyen / nbreJoueur;
						if ((float)PhotonNetwork.CurrentRoom.CustomProperties["ping"] != pingMoyen) {
							customProperties = new Hashtable();
							customProperties.Add("ping", pingMoyen);
							PhotonNetwork.CurrentRoom.SetCustomProperties(customProperties);
						}
					}
				}
			}			
		}
	}
	
	public static void UpdatePlayerData () {
		// GetPing is in milliseconds, so dividing by 1000 gives seconds. For example, 120 ms
		// becomes 0.12, and the result is then capped at 1000.
		float ping = Mathf.Min(1000, PhotonNetwork.GetPing()/1000f);
		Hashtable customProperties = new Hashtable();
		customProperties.Add("ping", ping);
		customProperties.Add("groupe", Global.groupe);
		customProperties.Add("password", null); // sent on joining for the master's check only
		PhotonNetwork.LocalPlayer.SetCustomProperties(customProperties);
		Global.ActuelPing=ping;
	}
	
	/// <summary>
	/// Does nothing outside a room. Nicknames are joined with '-', so players "12" and "40" give
	/// "12-40". Any running updateLobby coroutine is halted first so that only the newest list is
	/// sent, and the next automatic refresh comes 300 seconds later.
	/// </summary>
	public virtual void SaveLobby () {
		if (!PhotonNetwork.InRoom) return;
		string Line="";
		foreach (Player player in PhotonNetwork.PlayerList) {
			Line+=(Line!="" ? "-" : "")+player.NickName;
		}
		Global.HaltCoroutine("Memory.updateLobby");
		Global.DoCoroutine(Global.updateLobby(Line));
		Global.TimeUpdateLobby=Time.time + 60*5;
	}

	/// <summary>
	/// The server replies "start|end" with times in yyyy-MM-dd HH:mm:ss. If start is before end, a
	/// client that is master at reply time schedules the spawn end−start seconds from now:
	/// 10:00:00|10:02:30 gives 150 seconds. Malformed dates are ignored, and any other reply leaves
	/// the timer as it was.
	/// </summary>
	public static System.Collections.IEnumerator SpawnSpecial () {
		UnityWebRequest webrequest = Request.SpawnSpecial();
		yield return Request.loadRequest(webrequest);
		if (webrequest.result == UnityWebRequest.Result.Success) {
		 	Request.getSID(webrequest);
		 	string[] data = webrequest.downloadHandler.text.Split(new char[] { '|' });
		 	if (data.Length == 2) {
				try {
	                DateTime start = DateTime.ParseExact(data[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	                DateTime end = DateTime.ParseExact(data[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		        	if (DateTime.Compare(start, end) < 0) {
						if (PhotonNetwork.IsMasterClient) TimeToSpawnSpecial=Time.time+(float)end.Subtract(start).TotalSeconds;
						else TimeToSpawnSpecial=0;
		        	}
    			}
        		catch(Exception) {/* Format error from server */}
    		}
		}
		// Reached on every path that does not throw, because parse errors are caught above.
		webrequest.Dispose();
	}
	#endregion

	#region *** TOUT_LES_AUTRES_RPC ***
	/// <summary>
	/// Sent to all clients, the sender included; colour 3 is the default.
	/// </summary>
	public static void SendChatMessage (string texte, short color = 3) {
		ScenePhotonView.RPC("ChatMessage", RpcTarget.All, texte, color);
	}

	public static void SendChatMessage (int id, string texte, short color) {
		ScenePhotonView.RPC("ChatMessagePlayer", RpcTarget.All, id, texte, color);
	}
	
	[PunRPC]
	public virtual void ChatMessagePlayer (int id, string texte, short color) {
		if (!Global.Interface2) return;
		for (int i = 0 ; i < Global.reports.Count ; i++) {
			if (Global.reports[i] == id) return; 
		}
		string login="?";
		JoueurCompteur J = getJoueurCompteur(id);
		if (J != null) login=Global.getLogin(J.clan, J.login);
		Global.Interface2.AddMessage(new Chat(login+" : "+texte, Global.ChatColor[Mathf.Min(color, Global.ChatColor.Length-1)]));
	}
	
	[PunRPC]
	public virtual void ChatMessage (string texte, short color) {
		if (!Global.Interface2) return;
		Global.Interface2.AddMessage(new Chat(texte, Global.ChatColor[Mathf.Min(color, Global.ChatColor.Length-1)]));
	}
	
	/// <summary>
	/// Waits until Interface2 exists, then posts text 301 with ##LOGIN## replaced.
	/// </summary>
	public static System.Collections.IEnumerator ReceiveConnectedMessage (string login) {
		while (!Global.Interface2) yield return null;
		Global.Interface2.AddMessage(new Chat(Memory._TEXTES[301].Replace("##LOGIN##", login), Global.ChatColor[2]));
	}

	[PunRPC]
	public virtual void DisconnectedMessage (int id) {
		JoueurCompteur J = getJoueurCompteur(id);
		if (J == null) return;
		string login=Global.getLogin(J.clan, J.login);
		for (int i = 0 ; i < Global.NumJoueur ; i++) {
			if (J==Global.ScoreBoard[i]) {
				for (int j = i ; j < Global.NumJoueur-1 ; j++) Global.ScoreBoard[j] = Global.ScoreBoard[j+1];
				Global.NumJoueur--;
				break;
			}
		}
		if (Global.Interface2) Global.Interface2.AddMessage(new Chat(Memory._TEXTES[302].Replace("##LOGIN##", login), Global.ChatColor[2]));
	}
	
	// Fonctions de timers, makibishi, parchemins, drapeaux etc.
	public virtual void SetMakibishi (Player player) { // Spawn Master to Client
		int i=0;
		if (player == null || !PhotonNetwork.InRoom) return;
		Makibishi m=null;
		GameObject maki=null;
		object[] list = Global.MakibishiPool.GetActive();
		if (list.Length>0) {
			short[] makis = new short[list.Length*4];
			for (i=0; i < list.Length; i++) {
				maki=list[i] as GameObject;
				makis[i*4]=System.Convert.ToInt16((maki.transform.position.x - Global.TerrainPos.x) * 10);
				makis[i*4+1]=System.Convert.ToInt16((maki.transform.position.y - Global.TerrainPos.y) * 10);
				makis[i*4+2]=System.Convert.ToInt16((maki.transform.position.z - Global.TerrainPos.z) * 10);
				m=maki.GetComponent("Makibishi") as Makibishi;
				makis[i*4+3]=System.Convert.ToInt16(m.origine.name);
			}
			ScenePhotonView.RPC("Makibishi", player, makis);
		}
	}
	
	[PunRPC]
	public virtual void Makibishi (short[] makis) { // Spawn Client from Client
		int i=0;
		FPSParams player=null;
		GameObject owner=null;
		if (makis.Length>0) {
			for (i=0; i < makis.Length; i+=4) {
				owner=GameObject.Find("/"+makis[i+3]);
				if (owner) {
					player=owner.GetComponent("FPSParams") as FPSParams;
					Makibishi m = Global.MakibishiPool.Spawn(new Vector3((float)makis[i+0]/10+Global.TerrainPos.x, (float)makis[i+1]/10+Global.TerrainPos.y, (float)makis[i+2]/10+Global.TerrainPos.z), Quaternion.identity).GetComponent("Makibishi") as Makibishi;
					m.fromTransform=null;
					m.FPSParams=player;
				}
			}
		}
	}

	/// <summary>
	/// Sends the master's chrono start, a PhotonNetwork.Time value, so the newcomer counts from the
	/// same moment.
	/// </summary>
	public virtual void SetTimer (Player player) {
		if (player == null || !PhotonNetwork.InRoom) return;
		ScenePhotonView.RPC("Timer", player, Global.chronoTimer);
	}
	
	[PunRPC]
	public virtual void Timer (double timer) {
		Global.chronoTimer = timer;
	}
	
	/// <summary>
	/// The position is sent only while the scroll lies on the map (owner 0). A carried scroll is
	/// re-attached by PlayerParchemin on receipt.
	/// </summary>
	public virtual void SetParchemin (Player player) {
		if (player == null || !PhotonNetwork.InRoom) return;
		if (Global.parcheminOwner==0) {
			ScenePhotonView.RPC("ParcheminPos", player, Global.ParcheminOrigine.transform.position);
		}
		ScenePhotonView.RPC("Parchemin", player, Global.parcheminOwner, Global.parcheminPancarteNum, Global.parcheminTimer, Global.parcheminStayTimer);
	}
	
	[PunRPC]
	public virtual void ParcheminPos (Vector3 pos) {
		Global.ParcheminOrigine.transform.position=pos;
	}
	
	[PunRPC]
	public virtual void Parchemin (int owner, int num, double timer1, double timer2) {
		Global.parcheminOwner = owner;
		Global.parcheminTimer = timer1;
		Global.parcheminStayTimer = timer2;
		Global.parcheminPancarteNum=num;
		if (Global.parcheminPancarte) Global.parcheminPancarte.SetActive(false);
		if (Global.parcheminPancarteNum >= 0 && Global.parcheminOwner != 0) {
			Global.parcheminPancarte = Global.parcheminPancartes[Global.parcheminPancarteNum];
			Global.parcheminPancarte.SetActive(true);
			float facteur=1+Global.NumJoueur*0.15f;
			Global.parcheminPancarte.transform.localScale = new Vector3(0.444f, 0.444f, 1.649f)*facteur;
			Projector p = Global.parcheminPancarte.transform.Find("sceau").GetComponent(typeof(Projector)) as Projector;
			p.orthographicSize=32*facteur;
			Global.parcheminPancarte.GetComponent<AudioSource>().enabled=true;
		}
		PlayerParchemin();
	}
	
	/// <summary>
	/// Shows layer 21 again, returns the scroll to the map one unit lower and clears the owner.
	/// Only when NetworkInit.restart is set does it also reset the sign and timers and send the
	/// state to the other clients.
	/// </summary>
	public static void UnsetParchemin () {
		Global.MainCamera.cullingMask |= (1 << 21);
		Global.ParcheminOrigine.transform.parent= Global.Map.transform;
		Vector3 trans= Global.ParcheminOrigine.transform.position;
		trans.y-=1;
		Global.ParcheminOrigine.transform.position = trans;
		Global.parcheminOwner = 0;
		if (Global.NetworkInit && Global.NetworkInit.restart) {
			if (Global.parcheminPancarte) Global.parcheminPancarte.SetActive(false);
			Global.parcheminPancarte = null;
			Global.parcheminTimer = -1;
			Global.parcheminStayTimer = -1;
			ScenePhotonView.RPC("Parchemin", RpcTarget.Others, Global.parcheminOwner, Global.parcheminPancarteNum, Global.parcheminTimer, Global.parcheminStayTimer);
			ScenePhotonView.RPC("ParcheminPos", RpcTarget.Others, Global.ParcheminOrigine.transform.position);
		}
	}
	
	/// <summary>
	/// Attaches the scroll to the first non-spectator whose id matches, on the back bone for their
	/// sexe if found, else at a fixed offset on the root. It hides layer 21 from the carrier's own
	/// camera. If nobody matches, or the owner is 0, the scroll returns to the map with timers -1.
	/// </summary>
	public static void PlayerParchemin () {
		JoueurCompteur J = null;
		int i = 0;
		bool owned=false;
		Transform nTrans=null;
		while (i < Global.NumJoueur && Global.parcheminOwner != 0 && owned != true) {
			J=Global.ScoreBoard[i];
			if (!J.spectateur && Cure.deObfuscate(J.id) == Global.parcheminOwner) {
				J.FPSParams.PlayParchemin();
				Global.ParcheminOrigine.transform.parent = J.transform;
				nTrans = J.transform.Find("ninja"+J.FPSParams.sexe+"/Master_C/Hanche_C/Taille01/Taille02/Dos01/Dos02");
				if (!nTrans) {
					Global.ParcheminOrigine.transform.parent = J.transform;
					Global.ParcheminOrigine.transform.localPosition = new Vector3(-0.307f, 0.2570f, -0.84f);
					Global.ParcheminOrigine.transform.localEulerAngles = new Vector3(0, 90, 0);
				} else {
					Global.ParcheminOrigine.transform.parent = nTrans;
					Global.ParcheminOrigine.transform.localPosition = new Vector3(0.283530211f, -0.664759541f, -0.444054455f);
					Global.ParcheminOrigine.transform.localEulerAngles = Vector3.zero;
				}
				owned=true;
				if (((PhotonView)J.transform.gameObject.GetComponent(typeof(PhotonView))).IsMine) Global.MainCamera.cullingMask &= ~(1 << 21); // Le joueur ne le vois pas.
			}
			i++;
		}
		if (!owned) {
			Global.ParcheminOrigine.transform.parent= Global.Map.transform;
			Global.parcheminOwner = 0;
			Global.parcheminTimer = -1;
			Global.parcheminStayTimer = -1;
		}
	}
	
	[PunRPC]
	public virtual void ParcheminStay (double time) {
		Global.parcheminStayTimer = time;
	}
	
	/// <summary>
	/// Waits for both bases, then sends for each one its flag position, carrier id (0 if none),
	/// whether the flag is in base, and the capture count.
	/// </summary>
	public virtual System.Collections.IEnumerator SetDrapeau (Player player) {
		if (player == null || !PhotonNetwork.InRoom) yield break;
		while (!Global.Base01 || !Global.Base02) yield return null;
		ScenePhotonView.RPC("Drapeau", player, Global.Base01.drapeauTransform.position, Global.Base01.drapeauJoueur != null ? Mathf.RoundToInt(Cure.deObfuscate(Global.Base01.drapeauJoueur.id)) : 0, Global.Base01.drapeauIn, Global.NumCapture01, Global.Base02.drapeauTransform.position, Global.Base02.drapeauJoueur != null ? Mathf.RoundToInt(Cure.deObfuscate(Global.Base02.drapeauJoueur.id)) : 0, Global.Base02.drapeauIn, Global.NumCapture02);
	}
	
	[PunRPC]
	public virtual void Drapeau (Vector3 pos01, int owner01, bool in01, short capt01, Vector3 pos02, int owner02, bool in02, short capt02) {
		Global.NumCapture01 = capt01;
		Global.NumCapture02 = capt02;
		if (owner01 != 0) Global.Base01.drapeauTrigger(owner01);
		else if (!in01) StartCoroutine(Global.Base01.drapeauDrop(pos01));
		else StartCoroutine(Global.Base01.drapeauReInit());
		if (owner02 != 0) Global.Base02.drapeauTrigger(owner02);
		else if (!in02) StartCoroutine(Global.Base02.drapeauDrop(pos02));
		else StartCoroutine(Global.Base02.drapeauReInit());
	}

	[PunRPC]
	public virtual void DrapeauDrop01 (Vector3 pos) {StartCoroutine(Global.Base01.drapeauDrop(pos));}
	
	[PunRPC]
	public virtual void DrapeauDrop02 (Vector3 pos) {StartCoroutine(Global.Base02.drapeauDrop(pos));}

	[PunRPC]
	public virtual void Drapeau01Trigger (int owner) {Global.Base01.drapeauTrigger(owner);}

	[PunRPC]
	public virtual void Drapeau02Trigger (int owner) {Global.Base02.drapeauTrigger(owner);}
	#endregion

	#region *** ADDITIONNAL_PHOTON_ACCESS ***
	/// <summary>
	/// Turns statistics on during the first call, so counts start from then.
	/// </summary>
	public static string GetStatistics () {
		if (!PhotonNetwork.NetworkStatisticsEnabled) PhotonNetwork.NetworkStatisticsEnabled = true;
		return PhotonNetwork.NetworkStatisticsToString();
	}
	#endregion

	/// <summary>
	/// Linear search over the first NumJoueur entries, comparing rounded ids; returns null when
	/// none matches.
	/// </summary>
	public virtual JoueurCompteur getJoueurCompteur (int id) {
		JoueurCompteur J = null;
		for (int i = 0 ; i < Global.NumJoueur ; i++) {
			J=Global.ScoreBoard[i];
			if (Mathf.RoundToInt(Cure.deObfuscate(J.id)) == id) return J;
		}
		return null;
	}
	
	public virtual JoueurCompteur getJoueurCompteur (string id) {
		// Convert.ToInt32 gives 0 for a null string and throws on non-numeric text.
		return getJoueurCompteur(System.Convert.ToInt32(id));
	}
}
