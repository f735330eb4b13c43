/*
 * Synchronizes one networked player avatar over Photon PUN. When a copy owned by another client is
 * instantiated, PhotonInstantiate checks the sender's instantiation data, has the master client
 * disconnect malformed, banned or duplicate players, and copies stats and skin into the FPSParams
 * component on the same object. OnPhotonSerializeView streams compact position ticks from the
 * owner, while the Call methods send discrete input and ability events as RPCs that receivers hold
 * back in Checking by a latency margin before applying. On the owner, FixedUpdate detects the end
 * of a timed round and runs StopAndReset, which shows the scoreboard, awards experience, resets
 * scores and restarts the mode. Shared state lives in the static Memory class and in FPSParams.
 */
using UnityEngine;
using System.Collections;
using Photon.Pun;

[System.Serializable]
public class NetworkInit : MonoBehaviour, IPunObservable, IPunInstantiateMagicCallback
{
    /// <summary>
    /// Cached in Awake and used by almost every method; PhotonInstantiate stops at once if it is
    /// missing.
    /// </summary>
    private FPSParams FPSParams;
    /// <summary>
    /// True while a round runs; StopAndReset clears it on entry and sets it back at the end, so
    /// FixedUpdate cannot start a second reset while one is in progress.
    /// </summary>
    [System.NonSerialized]
    public bool restart = true;
    private Transform thisTransform;
    /// <summary>
    /// Assigned only in PhotonInstantiate, after FPSParams is found; FixedUpdate tests it before
    /// use.
    /// </summary>
    [System.NonSerialized]
    public PhotonView thisNetworkView;
    /// <summary>
    /// Minimap marker for this remote player, created by UpdateShaderForGroupe while the player is
    /// a teammate or the local user spectates, and destroyed otherwise.
    /// </summary>
    private GameObject cibleMinimap;
    /// <summary>
    /// Last tick written to the stream; a new one is sent only when it differs from this or
    /// forceUpdate is set.
    /// </summary>
    private Tick tick;
    public GameObject soundSuccess;
    /// <summary>
    /// Set by Init so the next serialization resends the current tick even if unchanged, giving the
    /// requester a position.
    /// </summary>
    private bool forceUpdate = false;

    /// <summary>
    /// Five shorts read from the stream, in the order aX, aY, posX, posY, posZ used by the writer.
    /// </summary>
    short[] receivedTick;

    public virtual void Awake()
    {
        thisTransform = transform;
        // Looked up by type name; if the component is absent the cast gives null and
        // PhotonInstantiate stops early.
        FPSParams = GetComponent("FPSParams") as FPSParams;
    }

    /// <summary>
    /// Photon calls this once the networked object exists; the work runs as a coroutine because it
    /// must wait for the owner's custom properties and for FPSParams to finish instantiating.
    /// </summary>
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (Memory.debug) Debug.Log("OnPhotonInstantiate");
        StartCoroutine(PhotonInstantiate(info));
    }

    public IEnumerator PhotonInstantiate(PhotonMessageInfo info)
    {
        if (!FPSParams) yield break;

        thisNetworkView = GetComponent("PhotonView") as PhotonView;

        // Naming the object after the owner's actor number lets other code find it by name, as SO
        // does with "/" plus the number.
        gameObject.name = (thisNetworkView.Owner.ActorNumber).ToString();

        // Checks and stat copying run only for copies owned by another client; the local player's
        // own FPSParams is left as is and goes straight to the waits below.
        if (thisNetworkView.IsMine == false)
        {
            //DESTRUCTION pour éviter les ralentissements PhotonNetIntanciate empêche la destruction des camera immédiate
            Destroy(thisTransform.Find("Main Camera").gameObject);

            // Expected layout: element 0 is a string array of 35 entries and element 1 an int
            // array of 6 skin values.
            object[] instantiationData = thisNetworkView.InstantiationData;

            string[] DATA = instantiationData[0] as string[];
            int[] SKIN = instantiationData[1] as int[];

            int userId = 0;
            // The owner's nickname is parsed as the numeric user id, and only when DATA has the
            // full 35 entries; otherwise userId stays 0.
            if (DATA.Length == 35) userId = int.Parse(thisNetworkView.Owner.NickName);

            FPSParams.isVisiteur = SKIN.Length == 0;

            // Each failed check here disconnects the sender only when this client is master, while
            // on any client the coroutine ends without configuring the object.
            if (DATA.Length != 35 || SKIN.Length != 6)
            {
                if (PhotonNetwork.IsMasterClient)
                    PhotonNetwork.CloseConnection(info.Sender);
                yield break;
            }

            if (DATA[0] == "")
            {
                if (PhotonNetwork.IsMasterClient)
                    PhotonNetwork.CloseConnection(info.Sender);
                yield break;
            }

            // Only non-visitors are checked for a non-zero user id, a ban and a second login with
            // the same id.
            if (!FPSParams.isVisiteur)
            {
                if (userId == 0)
                {
                    if (PhotonNetwork.IsMasterClient)
                        PhotonNetwork.CloseConnection(info.Sender);
                    yield break;
                }
                // The room's banned property is a '|'-separated list of user ids built by Report;
                // for "12|40" a user id of 40 matches and the sender is dropped.
                string[] banned = ((string)PhotonNetwork.CurrentRoom.CustomProperties["banned"]).Split(new char[]{'|'});
                foreach (string b in banned)
                    if (b == userId.ToString())
                    {
                        if (PhotonNetwork.IsMasterClient)
                            PhotonNetwork.CloseConnection(info.Sender);
                        yield break;
                    }
                // A scoreboard entry already carrying this user id means the same account is
                // present twice; the master disconnects both the existing owner and the new
                // sender.
                for (int i = 0; i < Memory.NumJoueur; i++)
                    if (Cure.deObfuscate(Memory.ScoreBoard[i].id) == userId)
                    {
                        if (PhotonNetwork.IsMasterClient)
                        {
                            PhotonView v=(PhotonView)Memory.ScoreBoard[i].transform.gameObject.GetComponent(typeof(PhotonView));
                            if (v) PhotonNetwork.CloseConnection(v.Owner);
                            PhotonNetwork.CloseConnection(info.Sender);
                        }
                        yield break;//autre joueur deja existant avec le meme numero ?
                    }
            }
            FPSParams.id = Cure.obfuscate(userId);
            FPSParams.classeFinal = Calculate.GetClasse(DATA[1]);
            // Any value other than "H" or "F" falls back to "H".
            FPSParams.sexe = DATA[2] != "H" && DATA[2] != "F" ? "H" : DATA[2];
            // xp stays in its received string form; it is decoded with Cure.decryptAES further
            // down to compute the level.
            FPSParams.xp = DATA[3];
            FPSParams.grade = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[4])));
            FPSParams.course = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[5])));
            FPSParams.assassinnat = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[6])));
            FPSParams.vie = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[7])));
            FPSParams.force = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[8])));
            // An assassinnat value of 25 or more adds 5 to force, so a force of 10 becomes 15.
            if (Cure.deObfuscate(FPSParams.assassinnat) >= 25) FPSParams.force = Cure.obfuscate(Cure.deObfuscate(FPSParams.force) + 5);
            FPSParams.vitesse = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[9])));
            // A course value of 40 or more adds 5 to vitesse; the same threshold adds 5 to
            // marcherMur further down.
            if (Cure.deObfuscate(FPSParams.course) >= 40) FPSParams.vitesse = Cure.obfuscate(Cure.deObfuscate(FPSParams.vitesse) + 5);
            FPSParams.bouclier = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[10])));
            FPSParams.boule = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[11])));
            FPSParams.deflagration = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[12])));
            FPSParams.changerObjet = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[13])));
            FPSParams.multishoot = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[14])));
            FPSParams.invisibleman = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[15])));
            FPSParams.resistanceExplosion = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[16])));
            FPSParams.phoenix = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[17])));
            FPSParams.vague = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[18])));
            FPSParams.tornade = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[19])));
            FPSParams.teleportation = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[20])));
            FPSParams.pieux = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[21])));
            FPSParams.chakra = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[22])));
            FPSParams.marcherMur = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[23])));
            if (Cure.deObfuscate(FPSParams.course) >= 40) FPSParams.marcherMur = Cure.obfuscate(Cure.deObfuscate(FPSParams.marcherMur) + 5);
            FPSParams.doubleSaut = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[24])));
            FPSParams.transformationAqueuse = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[25])));
            FPSParams.kusanagi = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[26])));
            FPSParams.chakraVie = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[27])));
            FPSParams.acierRenforce = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[28])));
            // DATA[29] is skipped here because it holds the clan, assigned at the end.
            FPSParams.kamiFujin = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[30])));
            FPSParams.kamiRaijin = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[31])));
            FPSParams.kamiSarutahiko = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[32])));
            FPSParams.kamiSusanoo = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[33])));
            FPSParams.kamiKagutsuchi = Cure.obfuscate(Mathf.RoundToInt(Cure.deObfuscate(DATA[34])));
            // The level is computed from the decoded xp number and the raw DATA[4] value, not from
            // the rounded grade stored above.
            FPSParams.niveau = Cure.obfuscate(Calculate.GetNiveau(System.Convert.ToDouble(Cure.decryptAES(FPSParams.xp)), (int)Cure.deObfuscate(DATA[4])).niveau);
            // SKIN indices 0 to 5 fill masque, costume, couleurCostume, detailCostume,
            // couleurMasque and detailMasque in that order.
            FPSParams.masque = SKIN[0];
            FPSParams.costume = SKIN[1];
            FPSParams.couleurCostume = SKIN[2];
            FPSParams.detailCostume = SKIN[3];
            FPSParams.couleurMasque = SKIN[4];
            FPSParams.detailMasque = SKIN[5];
            FPSParams.login = DATA[0];
            FPSParams.clan = DATA[29];
            // Started only after every field is set, so OnInstantiate sees the final stats.
            StartCoroutine(FPSParams.OnInstantiate());
        }
        while (thisNetworkView.Owner.CustomProperties["ping"] == null) yield return null;
        while (FPSParams.isInstantiate == false) yield return null;
        // Both local and remote copies reach this once the owner's ping property exists and
        // FPSParams reports isInstantiate; the group is then read from the owner's groupe
        // property.
        FPSParams.groupe = System.Convert.ToInt16(thisNetworkView.Owner.CustomProperties["groupe"]);
        StartCoroutine("UpdateShaderForGroupe");
		// Only the master runs Memory.checkPlayer for the sender.
		if(PhotonNetwork.IsMasterClient) StartCoroutine(Memory.checkPlayer(FPSParams,info.Sender));
		StartCoroutine(NetworkGlobal.ReceiveConnectedMessage(Memory.getLogin(FPSParams.clan,FPSParams.login)));
    }

    /// <summary>
    /// The owner writes at most one short[5] per call and nothing when the tick is unchanged;
    /// readers push each received array into FPSParams with its server send time and record the
    /// delay in the compteur's rolling window.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            Tick current = FPSParams.FirstTick();
            if (current != null && (forceUpdate || !current.Equals(tick)))
            {
                tick = current;
                // Values travel as shorts, so each must fit between -32768 and 32767 in whatever
                // units Tick uses.
                stream.SendNext(new short[] { tick.aX, tick.aY, tick.posX, tick.posY, tick.posZ });
                forceUpdate = false;
            }
        }
        else if (stream.IsReading && stream.Count > 0)
        {
            // The indices below must match the SendNext order on the writing side.
            receivedTick = (short[])stream.ReceiveNext();
            FPSParams.AddTick(receivedTick[0], receivedTick[1], receivedTick[2], receivedTick[3], receivedTick[4], info.SentServerTime);
            if (FPSParams && FPSParams.thisJoueurCompteur != null)
            {
                JoueurCompteur compteur = FPSParams.thisJoueurCompteur;
                // numDecalage grows by one up to the array length, then older delays shift one
                // slot right, dropping the oldest once full. With length 3, count 3 and [a,b,c],
                // the loop gives [a,a,b] and slot 0 then takes the new delay.
                compteur.numDecalage = Mathf.Min(compteur.numDecalage + 1, compteur.decalage.Length);
                for (int i = compteur.numDecalage - 1; i > 0; i--)
                    compteur.decalage[i] = compteur.decalage[i - 1];
                // The delay is current server time minus send time, in the seconds
                // PhotonNetwork.Time uses.
                compteur.decalage[0] = (float)(PhotonNetwork.Time - info.SentServerTime);
            }
        }
    }

    /// <summary>
    /// Only the owner with restart true watches the round clocks; once the chrono or relique period
    /// has elapsed StopAndReset starts, and its clearing of restart stops repeats.
    /// </summary>
    public virtual void FixedUpdate() 
    {
        if (thisNetworkView)
        if (thisNetworkView.IsMine && restart)
        {
	        if (Memory.partie == (int)GameMode.CHRONO)
	        {
		        // A chronoTimer of zero or more marks a running chrono round; started at 100 with
		        // a duration of 300, the reset fires once server time reaches 400.
		        if ((PhotonNetwork.Time - Memory.chronoTimer >= Memory.chronoTimerDuration) && (Memory.chronoTimer >= 0))
		        {
			        StartCoroutine("StopAndReset");
		        }
	        }
	        else if(Memory.partie == (int)GameMode.RELIQUE)
	        {
		        // A parcheminStayTimer of -1 means no holding period is running; StopAndReset sets
		        // it back to -1.
		        if ((PhotonNetwork.Time - Memory.parcheminStayTimer >= Cure.deObfuscate( Memory.parcheminStayDuration)) && (Memory.parcheminStayTimer != -1))
		        {
			        StartCoroutine("StopAndReset");
		        }
	        }
        }
    }

    //SYNCH
    public IEnumerator Checking(PhotonMessageInfo info)
    {
        // Holds the caller until server time minus Memory.Latence divided by Memory.SendRate
        // reaches the send time. With Latence 200 and SendRate 20, an RPC sent at 50 is released
        // once server time reaches 60.
        while ((PhotonNetwork.Time - (Memory.Latence / Memory.SendRate)) < info.SentServerTime)
        {
            yield return null;
        }
        if (!FPSParams.isInstantiate) yield break;
    }

    /// <summary>
    /// Ends a round on this client: blocks further resets, clears deflagrations, announces the
    /// result, shows the scoreboard for about ten seconds, then resets scores and the mode's state
    /// before setting restart back.
    /// </summary>
    public virtual IEnumerator StopAndReset()
    {
        int n;

        restart = false;
        // Every Deflagration in the scene is destroyed immediately, then one frame passes before
        // continuing.
        Deflagration[] tabDeflagration = (Deflagration[])GameObject.FindObjectsOfType(typeof(Deflagration));
        foreach (Deflagration d in tabDeflagration) GameObject.DestroyImmediate(d.gameObject);
        yield return null;

        JoueurCompteur winner = null;
        // On annonce le gagnant pour les jouttes à vissage et on donne les xps
        if (PhotonNetwork.IsMasterClient)
        {
            // Only the master announces the result, so chat gets a single message.
            if (Memory.partie == (int)GameMode.CHRONO)
            {
                NetworkGlobal.SendChatMessage(Memory._TEXTES[295]);
            }
            else if (Memory.partie == (int)GameMode.RELIQUE)
            {
                string gagnant = "";
                for (int i = 0; i < Memory.NumJoueur; i++)
                {
                    // The winner is the first non-spectator entry whose id equals parcheminOwner;
                    // if none matches, gagnant stays blank and no experience is saved.
                    winner = Memory.ScoreBoard[i];
                    if (!winner.spectateur && Cure.deObfuscate(winner.FPSParams.id) == Memory.parcheminOwner)
                    {
                        gagnant = winner.FPSParams.login;
                        break;
                    }
                }
                // The reward is 250 per other player, so 4 players give 750; a lone player gets 0,
                // which skips the save.
                short xp = (short)((Memory.NumJoueur - 1) * 250);
                NetworkGlobal.SendChatMessage(Memory._TEXTES[296].Replace("##GAGNANT##", Cure.fromBase64(gagnant)).Replace("##XP##", xp.ToString()));
                if (xp > 0 && gagnant != "")
                {
                    ((NetworkInit)winner.transform.gameObject.GetComponent(typeof(NetworkInit))).saveExperience(xp);
                }
            }
        }


        GameObject sound;
        
        sound=GameObject.Instantiate(soundSuccess,Vector3.zero,Quaternion.identity);
        
        Memory.CurrentPage=Page.ScoreBoard;
        // Layer 21 is added with a bitwise or, so layers already shown stay visible.
        Memory.MainCamera.cullingMask=Memory.MainCamera.cullingMask | (1<<21);

        FPSParams.SetInactif();

        // Chrono and relique wait until ten seconds of server time past the end of their period,
        // so a chrono started at 100 with duration 300 waits until 410; CTF waits ten local
        // seconds and clears both capture counters; other modes do not wait.
        if (Memory.partie == (int)GameMode.CHRONO)
        {
	        while ((PhotonNetwork.Time - Memory.chronoTimer - Memory.chronoTimerDuration) < 10) yield return null;
        }
        else if(Memory.partie == (int)GameMode.RELIQUE)
        {
	        while ((PhotonNetwork.Time - Memory.parcheminStayTimer - Cure.deObfuscate(Memory.parcheminStayDuration)) < 10) yield return null;
        }
        else if(Memory.partie == (int)GameMode.CTF)
        {
	        yield return new WaitForSeconds(10);
	        Memory.NumCapture01 = 0;
	        Memory.NumCapture02 = 0;
        }
        
        // FPSParams.Dy is started with null arguments and a blank weapon name.
        StartCoroutine(FPSParams.Dy(null,null,""));

        GameObject.Destroy(sound);

        // The cursor is locked again as the scoreboard closes.
        Cursor.lockState = CursorLockMode.Locked;

        Memory.CurrentPage = Page.None;

        //RAZ Scores
        for (n = 0; n < Memory.NumJoueur; n++)
        {
            // Score and deaths of each of the first NumJoueur scoreboard entries are zeroed.
            winner = Memory.ScoreBoard[n];
            winner.score = 0;
            winner.mort = 0;
        }
        // Two frames pass before the mode is restarted.
        yield return null;

        yield return null;
        if (Memory.partie == (int)GameMode.CHRONO)
        {
	        // Restarting the chrono at the current server time keeps FixedUpdate's end check false
	        // until a full duration has passed again.
	        Memory.chronoTimer = PhotonNetwork.Time;
        }
        else if (Memory.partie == (int)GameMode.RELIQUE)
        {
	        // The relique object is created only if missing, then placed under the map while the
	        // holder state is cleared to 0 and -1.
	        if (!Memory.ParcheminOrigine)
	        {
		        Memory.ParcheminOrigine=GameObject.Instantiate(Memory.Parchemin,Vector3.zero,Quaternion.identity);
	        }
	        
	        Memory.ParcheminOrigine.transform.parent = Memory.Map.transform;
	        if (Memory.parcheminPancarte) Memory.parcheminPancarte.SetActive(false);
	        Memory.parcheminPancarte = null;
	        Memory.parcheminOwner = 0;
	        Memory.parcheminTimer = -1;
	        Memory.parcheminStayTimer = -1;
	        
	        if (PhotonNetwork.IsMasterClient)
	        {
		        // The master pushes the cleared relique state to the others, then picks a new
		        // spawn point.
		        NetworkGlobal.ScenePhotonView.RPC("Parchemin", RpcTarget.Others,Memory.parcheminOwner,Memory.parcheminPancarteNum,Memory.parcheminTimer,Memory.parcheminStayTimer);
		        
		        Transform respawnsP = Memory.Map.transform.Find("RespawnsPancartes");
		        
		        // Only children away from the origin are kept, packed at the front of vecs;
		        // Random.Range with int bounds excludes n. With 4 children and one at zero, n is 3
		        // and the index is 0, 1 or 2.
		        Vector3[] vecs = new Vector3[respawnsP.childCount];
		        n = 0;
		        foreach (Transform t in respawnsP)
		        {
			        //Test auto retrait de pancarte
			        if(t.position!=Vector3.zero){
				        vecs[n] = t.position;
				        n++;
			        }
		        }
		        
		        Memory.ParcheminOrigine.transform.position = vecs[UnityEngine.Random.Range(0, n)];
		        NetworkGlobal.ScenePhotonView.RPC("ParcheminPos", RpcTarget.Others,Memory.ParcheminOrigine.transform.position);
	        }
        }
        // restart goes true only after everything is reset, letting FixedUpdate watch the new
        // round.
        restart = true;
        Memory.HidePermanentInfos();
    }

    /// <summary>
    /// Asks this avatar's owner for its current state; the owner answers in Init with a DeltaValues
    /// RPC to the caller.
    /// </summary>
    public virtual void CallInit()
    {
        thisNetworkView.RPC("Init", thisNetworkView.Owner);
    }
	
	//RPC//SYNCH
	[PunRPC]
	public void Init(PhotonMessageInfo info)
	{
		// A kami counts as active while timeKami lies in the future; its position comes from the
		// kami chosen by the first entry of classeFinal, with KamiSusanoo for any other value.
		float kamiTime= FPSParams.timeKami;
		 Vector3 kamiPos=Vector3.zero;
		 if(kamiTime>Time.time)
		{
			if(FPSParams.classeFinal[0]=="Doton")
                kamiPos = FPSParams.KamiSarutahiko.gameObject.transform.position;
			else if(FPSParams.classeFinal[0]=="Katon")
                kamiPos = FPSParams.KamiKagutsuchi.gameObject.transform.position;
			else if(FPSParams.classeFinal[0]=="Raiton")
                kamiPos = FPSParams.KamiRaijin.gameObject.transform.position;
			else if(FPSParams.classeFinal[0]=="Futon")
                kamiPos = FPSParams.KamiFujin.gameObject.transform.position;
			else
                kamiPos = FPSParams.KamiSusanoo.gameObject.transform.position;
		}

        // Remaining durations are sent in tenths of a second as shorts, clamped at zero; a shield
        // ending 1.26 s from now gives 12.6, which Convert.ToInt16 rounds to 13. Keys go as bytes,
        // control as 1 or 0 and the weapon as its Memory.GetArme id.
        thisNetworkView.RPC("DeltaValues", info.Sender, new short[] {System.Convert.ToInt16(Mathf.Max(FPSParams.timeBouclier - Time.time, 0)*10),
                                                                     System.Convert.ToInt16(Mathf.Max(FPSParams.timeAcierRenforce - Time.time, 0)*10),
                                                                     System.Convert.ToInt16(Mathf.Max(FPSParams.timeChakraVie - Time.time, 0)*10),
                                                                     System.Convert.ToInt16(Mathf.Max(FPSParams.timeMarcherMur - Time.time, 0)*10),
                                                                     System.Convert.ToInt16(Mathf.Max(FPSParams.J1ETime - Time.time, 0)*10),
                                                                     System.Convert.ToInt16(Mathf.Max(kamiTime - Time.time, 0)*10)},
                                                                     new byte[] { FPSParams.keyFront,
                                                                                 FPSParams.keyBack,
                                                                                 FPSParams.keyRight,
                                                                                 FPSParams.keyLeft,
                                                                                 FPSParams.keyFire1,
                                                                                 FPSParams.keyFire2},
                                                                     kamiPos,
                                                                     (FPSParams.isControllable)?System.Convert.ToByte(1):System.Convert.ToByte(0),
                                                                     Memory.GetArme(FPSParams.ArmeActuelle));
		// The next serialization resends the tick even if unchanged, so the requester also gets a
		// position.
		forceUpdate=true;
	}

	/// <summary>
	/// Runs on the requester: sets the weapon and visibility, replays held keys, and starts each
	/// timed effect with its remaining time unless it is already active.
	/// </summary>
	[PunRPC]
	public void DeltaValues(short[] delta,byte[] keys,Vector3 position,byte isControllable,short arme)
	{
		float t=0;
		
		StartCoroutine(FPSParams.SetArme(Memory.GetArme(arme)));
		
		if(isControllable==1) FPSParams.ShowPlayer();
		else FPSParams.HidePlayer();
		
		// A key byte of 1 starts that action and any other value stops it; arrays of another
		// length are ignored.
		if(keys.Length==6){
			if(keys[0]==1)FPSParams.frontGo();
			else FPSParams.frontStop();
			if(keys[1]==1)FPSParams.backGo();
			else FPSParams.backStop();
			if(keys[2]==1)FPSParams.rightGo();
			else FPSParams.rightStop();
			if(keys[3]==1)FPSParams.leftGo();
			else FPSParams.leftStop();
			if(keys[4]==1)FPSParams.fire1Go();
			else FPSParams.fire1Stop();
			if(keys[5]==1)FPSParams.fire2Go();
			else FPSParams.fire2Stop();
		}
		
		// Each delta is divided by 10 back to seconds, so 13 becomes 1.3; a zero entry leaves that
		// effect alone, and the last one also needs a non-zero kami position.
		if(delta.Length==6)
		{
			t=System.Convert.ToSingle(delta[0])/10;
			if(t>0 && !FPSParams.bouclierActif)FPSParams.Bouclier(t);
			t=System.Convert.ToSingle(delta[1])/10;
			if(t>0 && !FPSParams.acierRenforceActif)FPSParams.AcierRenforce(t);
			t=System.Convert.ToSingle(delta[2])/10;
			if(t>0 && !FPSParams.chakraVieActif)FPSParams.ChakraVie(t);
			t=System.Convert.ToSingle(delta[3])/10;
			if(t>0 && !FPSParams.marcherMurActif)FPSParams.MarcherMur(t);
			t=System.Convert.ToSingle(delta[4])/10;
			if(t>0) FPSParams.J1E(true,t);
			t=System.Convert.ToSingle(delta[5])/10;
			if(t>0 && position != Vector3.zero) FPSParams.J3E(position,t);
		}
	}
	
	
	/// <summary>
	/// Like the other input RPCs below, it waits in Checking before applying, so remote input is
	/// replayed after the latency margin instead of on arrival.
	/// </summary>
	[PunRPC]
	public IEnumerator Front(bool go,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		if(go)FPSParams.frontGo();
		else FPSParams.frontStop();
	}
	/// <summary>
	/// Only the owner broadcasts; the Call methods through CallMM follow this same pattern.
	/// </summary>
	public virtual void CallFront(bool go)
	{
		if (thisNetworkView.IsMine)
		    thisNetworkView.RPC("Front", RpcTarget.Others, go);
	}
	
	
	[PunRPC]
	public IEnumerator Back(bool go,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		if(go)FPSParams.backGo();
		else FPSParams.backStop();
	}
	public virtual void CallBack(bool go)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("Back", RpcTarget.Others, go);
	}
	
	
	[PunRPC]
	public IEnumerator Right(bool go,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		if(go)FPSParams.rightGo();
		else FPSParams.rightStop();
	}
	public virtual void CallRight(bool go)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("Right", RpcTarget.Others, go);
	}
	
	
	[PunRPC]
	public IEnumerator Left(bool go,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		if(go)FPSParams.leftGo();
		else FPSParams.leftStop();
	}
	public virtual void CallLeft(bool go)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("Left", RpcTarget.Others, go);
	}
	
	
	[PunRPC]
	public IEnumerator FirstJump(PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		FPSParams.firstJump();
	}
	public virtual void CallFirstJump()
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("FirstJump", RpcTarget.Others);
	}
	
	
	[PunRPC]
	public IEnumerator SecondJump(PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		FPSParams.secondJump();
	}
	public virtual void CallSecondJump()
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("SecondJump", RpcTarget.Others);
	}
	
	
	[PunRPC]
	public IEnumerator Fire1(bool firing,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		if(firing)FPSParams.fire1Go();
		else FPSParams.fire1Stop();
	}
	public virtual void CallFire1(bool firing)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("Fire1", RpcTarget.Others, firing);
	}
	
	
	[PunRPC]
	public IEnumerator Fire2(bool firing,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
      	if(firing)FPSParams.fire2Go();
        else FPSParams.fire2Stop();
	}
	public virtual void CallFire2(bool firing)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("Fire2", RpcTarget.Others, firing);
	}
	
	
	[PunRPC]
	public IEnumerator SetArme(short arme,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		StartCoroutine(FPSParams.SetArme(Memory.GetArme(arme)));
	}
	/// <summary>
	/// The weapon name is turned into a short id with Memory.GetArme; receivers map it back with
	/// the same call.
	/// </summary>
	public virtual void CallSetArme(string arme)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("SetArme", RpcTarget.Others, Memory.GetArme(arme));
	}

    /// <summary>
    /// Finds the target by the root object name PhotonInstantiate gives each player, its owner's
    /// actor number.
    /// </summary>
    [PunRPC]
    public IEnumerator SO(int cible, PhotonMessageInfo info)
    {
        yield return Checking(info);

        FPSParams.ShurikenOmbre(GameObject.Find("/" + cible.ToString()));
    }
    public virtual void CallShurikenOmbre(GameObject cibleActu)
    {
        // cibleActu's name must parse as an integer, which holds for player objects named in
        // PhotonInstantiate.
        if (thisNetworkView.IsMine)
            thisNetworkView.RPC("SO", RpcTarget.Others, System.Convert.ToInt32(cibleActu.name));
    }
	
	
	
	[PunRPC] 
	public IEnumerator J3E(Vector3 cible,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		FPSParams.J3E(cible);
	}
	public virtual void CallJ3E(Vector3 cible)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("J3E", RpcTarget.Others, cible);
	}
	
	
	[PunRPC]
	public IEnumerator J2E(Vector3 cible,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		FPSParams.J2E(cible);
	}
	public virtual void CallJ2E(Vector3 cible)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("J2E", RpcTarget.Others, cible);
	}
	
	
	[PunRPC]
	public IEnumerator T(PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		StartCoroutine(FPSParams.Teleportation());
	}
	public virtual void CallTeleportation()
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("T", RpcTarget.Others);
	}
	
	
	[PunRPC]
	public IEnumerator J1E(bool state,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		// Passes 0 as the duration, while DeltaValues passes the remaining time.
		FPSParams.J1E(state,0);
	}
	public virtual void CallJ1E(bool state)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("J1E", RpcTarget.Others, state);
	}

	[PunRPC]
	public IEnumerator MM(bool state,PhotonMessageInfo info)
	{
		yield return Checking(info);
		
		// Has an effect only when the marcherMur stat is above zero; switching on sets the end
		// time from marcherMurFinal.last and clears m_SlideForce.
		if(Cure.deObfuscate(FPSParams.marcherMur)>0)
		{
			FPSParams.Animate("sortKyuchuse",0.8f);
			
			FPSParams.marcherMurActif=state;
			if(state){
				FPSParams.timeMarcherMur=Time.time+FPSParams.marcherMurFinal.last;
				FPSParams.m_SlideForce = Vector3.zero;
			}
		}
	}
	public virtual void CallMM()
	{
		// Sends the owner's marcherMurActif at call time, so remote copies mirror whatever state
		// it holds then.
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("MM", RpcTarget.Others, FPSParams.marcherMurActif);
	}
	
	[PunRPC]
	public void Hit(float damage,int origine,short arme)
	{
		if (!FPSParams)
		{
		    return;
		}
		
		JoueurCompteur aggresseur=null;
		
		bool trouve=false;
		// The attacker is looked up among non-spectator entries by id; an unknown or spectating
		// origine applies no damage.
		for(int i=0;i<Memory.NumJoueur && !trouve;i++){
			aggresseur=Memory.ScoreBoard[i];
			if(!aggresseur.spectateur && Cure.deObfuscate(aggresseur.id)==origine)trouve=true;
		}
		
		if(trouve)FPSParams.RemovePtsVie(damage,aggresseur.transform.gameObject,Memory.GetArme(arme),true);
	}

    public virtual void CallHit(float damage, int origine, short arme)
    {
        // Sent whether or not this client owns the avatar, so any client can report a hit on it.
        thisNetworkView.RPC("Hit", RpcTarget.Others, damage, origine, arme);
    }
	
	[Photon.Pun.PunRPC] public void Dead(int killer,short arme) 
	{
		if (!FPSParams) return;
		
		JoueurCompteur aggresseur=null;
		
		bool trouve=false;
		// Same lookup as Hit; the kill is replayed only when a non-spectator entry has the killer
		// id.
		for(int i=0;i<Memory.NumJoueur && !trouve;i++){
			aggresseur=Memory.ScoreBoard[i];
			if(!aggresseur.spectateur && Cure.deObfuscate(aggresseur.id)==killer)trouve=true;
		}
		
		if(trouve)StartCoroutine(FPSParams.Dy(aggresseur.FPSParams,aggresseur.transform.gameObject,Memory.GetArme(arme)));
    }
	public virtual void CallDead(int killer,short arme)
	{
		if (thisNetworkView.IsMine)
			thisNetworkView.RPC("Dead", RpcTarget.Others, killer, arme);
	}
	
	
	
	[Photon.Pun.PunRPC] public void Respawn(Vector3 position) 
	{	
		// Ignored until FPSParams has its Renderers; otherwise it moves to position, restarts
		// InitCurrent and shows the player.
		if (!FPSParams || FPSParams.Renderers == null) return;
        FPSParams.DoTeleport(position, 0);
        StartCoroutine(FPSParams.InitCurrent());
        FPSParams.ShowPlayer();
    }
	public virtual void CallRespawn(Vector3 position)
	{
	    if (thisNetworkView.IsMine)
            thisNetworkView.RPC("Respawn", RpcTarget.Others, position);
	}
	

	[PunRPC] public void LL(bool state)
    {
        FPSParams.LowLifeLocal(state);
    }
    public virtual void LowLifeLocal(bool state)
    {
        // Sends LL to other clients only when this client owns the avatar.
        if (thisNetworkView.IsMine)
            GetComponent<PhotonView>().RPC("LL", RpcTarget.Others, state);
    }

    [PunRPC]
    public virtual void R()
    {
        FPSParams.PlayRage();
    }
    public virtual void RageLocal()
    {
        if (thisNetworkView.IsMine)
            GetComponent<PhotonView>().RPC("R", RpcTarget.Others);
    }
	
	//GROUPE
	[PunRPC] 
	public IEnumerator G(bool isGroupe1)
	{
		while(FPSParams.isInstantiate==false)yield return null;
		
		// Waits for isInstantiate first, so a G arriving early applies once the avatar is ready;
		// group 1 or 2 is stored, and the owner also updates Memory.groupe and its player data.
		FPSParams.groupe=(short)(isGroupe1?1:2);
        if (thisNetworkView.IsMine)
        {
            Memory.groupe = (short)(isGroupe1 ? 1 : 2);
            NetworkGlobal.UpdatePlayerData();
        }

        StartCoroutine(UpdateShaderForGroupe());

        var kamiList = FPSParams.kamiList;
        var kamiCount = FPSParams.kamiList.Count;
        GameObject kami = null;
        // Each kami in kamiList gets Deactivate then Activate so it picks up the new group.
        for (var i = 0; i < kamiCount; i++)
        {
            kami = kamiList[i];
            if (kami)
            {
                kami.SendMessage("Deactivate", FPSParams);
                kami.SendMessage("Activate", FPSParams);
            }
        }
    }
	public virtual void CallGroupe(short groupe)
	{
	    // Any value other than 1 is sent as group 2.
	    thisNetworkView.RPC("G", RpcTarget.Others, groupe == 1);
	}

    public virtual void SwitchGroupe()
    {
		// Toggles between groups 1 and 2; in CTF the player first takes 1000 Poison damage. The
		// change is applied locally and sent to others, then each non-spectator avatar is
		// recolored, since the local group has changed.
		short groupe = (short)(FPSParams.groupe==1 ? 2 : 1);

		if (Memory.partie == (int)GameMode.CTF)
		{
			FPSParams.RemovePtsVie(1000, gameObject, "Poison", false);
		}

		StartCoroutine(G(groupe==1));
		
		thisNetworkView.RPC("G", RpcTarget.Others, groupe == 1);
        
        JoueurCompteur c = null;
        NetworkInit n=null;
        for (int j = 0; j < Memory.NumJoueur; j++)
        {
	        c=Memory.ScoreBoard[j];
	        if (c!=null && !c.spectateur && c.transform){
		        n = c.transform.gameObject.GetComponent("NetworkInit") as NetworkInit;
		        StartCoroutine(n.UpdateShaderForGroupe());
	        }
        }
    }
	
	#region SHADER RENDER

	/// <summary>
	/// Recolors a remote avatar for the local viewer: teammates, or anyone when spectating, get the
	/// silhouette shader and a minimap marker, while opponents get the diffuse shader, or the
	/// transparent one while J1E is active with type Invisibilite. It returns early for the own
	/// avatar, or when the local group is 0 and the user is not spectating.
	/// </summary>
	public virtual IEnumerator UpdateShaderForGroupe()
	{
		int i;  
		
		if(thisNetworkView.IsMine)yield break;
		if(Memory.groupe==0 && !Memory.isSpectateur)yield break;

		if(FPSParams.LoginMesh && Memory.groupe>0)
		{
			// The login text becomes pure red for group 1, pure blue for group 2 and black
			// otherwise, keeping its alpha.
			Color loginColor=FPSParams.LoginMesh.GetComponent<Renderer>().material.color;
			loginColor.r=(FPSParams.groupe==1)?1:0;
			loginColor.g=0;
			loginColor.b=(FPSParams.groupe==2)?1:0;
			FPSParams.LoginMesh.GetComponent<Renderer>().material.color=loginColor;
		}

		while (FPSParams.Renderers == null) yield return null;


		if(!thisNetworkView.IsMine){
			if(FPSParams.groupe==Memory.groupe||Memory.isSpectateur){
				if(!cibleMinimap){
					cibleMinimap=Instantiate(Memory.MinimapOther,thisTransform.position,Quaternion.identity);
					cibleMinimap.transform.eulerAngles=new Vector3(90,0,0);
					((cibleMinimap.GetComponent("Curseur") as Curseur)).perso=thisTransform;
				}
			} else {
				if(cibleMinimap)Destroy(cibleMinimap);
			}
		}
		
		Renderer rendererTmp=null;
		string rendererName=null;
		foreach (Component renderer in FPSParams.Renderers) 
		{			
			rendererTmp = (renderer as Renderer);
			if(rendererTmp)
			{
				rendererName=rendererTmp.name;
				// Renderers named epee, KusanagiEffect, Trail or grade keep their shaders.
				if (rendererName!="epee" && rendererName!="KusanagiEffect" && rendererName!="Trail" && rendererName!="grade") 
				{
					for (i = 0; i < rendererTmp.materials.Length; i++)
					{
						if(FPSParams.groupe==Memory.groupe||Memory.isSpectateur){
							// When the silhouette shader is unsupported, teammate materials are
							// left as they are; the outline is red for group 1 and blue otherwise.
							if(Memory.shaderSilouhette.isSupported){
								rendererTmp.materials[i].shader=Memory.shaderSilouhette;
								rendererTmp.materials[i].SetColor("_OutlineColor",(FPSParams.groupe==1)?Color.red:Color.blue);
							}
						}
						else
						{
							if(FPSParams.J1EActif && FPSParams.J1EType=="Invisibilite"){
								rendererTmp.materials[i].shader=Memory.shaderTransparent;
							}else
							{
								rendererTmp.materials[i].shader=Memory.shaderDiffuse;
							}
						}
					}
					
				}
			}
		}
	}
	
	#endregion
	
	#region Anti-Cheat/DDos
	
	/// <summary>
	/// Adds poids to the reports of the entry with this id and puts the id in Memory.forbidden.
	/// When the master sees j.report reach half the player count, the id is added to the room's
	/// banned list and its owner is disconnected; with 6 players that takes 3.
	/// </summary>
	[PunRPC]
	public void Report(int id,short poids,PhotonMessageInfo info)
	{
        JoueurCompteur j = null;
        if (info.Sender != null) poids = 1; // another player's role cannot be checked here: its report weighs as a player's
        
        for (int i = 0; i < Memory.NumJoueur; i++)
        {
            j = Memory.ScoreBoard[i];
            if (Cure.deObfuscate(j.id) == id)
            {
                j.addReport(poids);

                Memory.forbidden.Add(id);

                if (PhotonNetwork.IsMasterClient && j.report >= Memory.NumJoueur / 2.0f)
				{
					string banned = (string)PhotonNetwork.CurrentRoom.CustomProperties["banned"];
					// The id is appended with a '|' separator unless the list is blank, so "12"
					// becomes "12|40", the format PhotonInstantiate splits.
					banned += (banned != "" ? "|" : "") + id;
					ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
					props.Add("banned", banned);
					PhotonNetwork.CurrentRoom.SetCustomProperties(props);
					PhotonView v=(PhotonView)j.transform.gameObject.GetComponent(typeof(PhotonView));
					if (v) PhotonNetwork.CloseConnection(v.Owner);
				}
                return;
            }
        }
	}
	public virtual void ReportLocal(int id)
	{
		// The weight follows the last matching role in list order: 20 for ROLE_ADMIN or
		// ROLE_SUPER_ADMIN, 1 for ROLE_STAFF, and 1 when none matches.
		short roleBase = 1;
		foreach(string role in Memory.roles){
			if(role == "ROLE_STAFF"){
                roleBase = 1;
			}
			if(role == "ROLE_ADMIN"||role == "ROLE_SUPER_ADMIN"){
                roleBase = 20;
			}
		}
		if (thisNetworkView.IsMine)
		{
			thisNetworkView.RPC("Report",RpcTarget.Others, id, roleBase);
			// The local call uses a default PhotonMessageInfo, whose Sender is null, so the role
			// weight is kept rather than forced to 1.
			Report(id,roleBase,new PhotonMessageInfo());
		}
	}
	#endregion
	
	#region XP
	
	[PunRPC]
	public void XP(short xp)
	{
        // Runs on the owner, who stores the experience through Memory.saveExp.
        Memory.saveExp(Cure.obfuscate(xp));
    }

	public virtual void saveExperience(short xp){
		// Owners save directly; otherwise the xp goes as an RPC to the avatar's owner, whose XP
		// handler saves it.
		if (thisNetworkView.IsMine)
            Memory.saveExp(Cure.obfuscate(xp));
        else
            thisNetworkView.RPC("XP", thisNetworkView.Owner, xp);
	}
	#endregion
}
