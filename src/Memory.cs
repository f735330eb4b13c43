using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using Photon.Pun;
using Photon.Realtime;

/// <summary>
/// The game's global state: prefabs and pools (set by Interface0), the profile and server tables
/// (set by the login), settings and key bindings (read back from PlayerPrefs here), room and HUD
/// state, and the helpers static code needs: a coroutine host, the texts, skins, xp, achievements
/// and lobby calls to the game server, and level loading.
/// </summary>
public static class Memory
{
	// Prefabs (Resources.Load in Interface0.Start)
	public static GameObject EpeePrefab, KunaiPrefab, KunaiExplosifPrefab, BoulePrefab, BouclierPrefab, DeflagrationPrefab, ShurikenPrefab, PhoenixPrefab, VaguePrefab, PieuxPrefab, TornadePrefab, ShurikenOmbrePrefab, FumeePrefab, MakibishiPrefab, FumigenePrefab, KusanagiPrefab, AcierRenforcePrefab, ChakraViePrefab, RaijinPrefab, SarutahikoPrefab, FujinPrefab, SusanooPrefab, KagutsuchiPrefab;
	public static GameObject Player, PlayerN, Ennemy, EnnemySpecial, LevelUp, CameraDead, Minimap, MinimapOther, Teleportation, Cible, Parchemin, Drapeau01, Drapeau02;
	public static Transform DeadH, DeadF;
	public static Light Lighting;

	// Pools and masks
	public static GameObjectPool KunaiPool, KunaiExplosifPool, ShurikenPool, ShurikenOmbrePool, BoulePool, FumeePool, MakibishiPool, FumigenePool, KusanagiPool;
	public static GameObjectPool Jump, Blood, BloodReal, ProjectionBlood, ProtectionFeu, TransformationAqueuse, ProtectionBL, GroundImpact, DirtDust, EauImpact, Etincelle, Explosion, ExplosionTonneau, ExplosionPhoenix, EauMarche, ArbreMarche;
	public static LayerMask LayerDontGoThroughtThings, LayerWalkable, PlayerMask;
	public static Shader shaderDiffuse = Shader.Find("Legacy Shaders/Diffuse");
	public static Shader shaderDiffuseDouble = Shader.Find("Custom/DiffuseDoubleSided");
	public static Shader shaderDiffuseInk = Shader.Find("Custom/DiffuseInk");
	public static Shader shaderSilouhette = Shader.Find("Outlined/Silhouetted Diffuse");
	public static Shader shaderTransparent = Shader.Find("Legacy Shaders/Transparent/Diffuse");
	public static Shader shaderTransparentDouble = Shader.Find("Custom/TransparentDoubleSided");

	// Obfuscated game constants (Interface0.Start sets the same values)
	public static string StartKunai = Cure.obfuscate(50), StartKunaiExplo = Cure.obfuscate(20), StartShuriken = Cure.obfuscate(80), StartFuuma = Cure.obfuscate(1);
	public static string StartFumigene = Cure.obfuscate(5), StartMakibishi = Cure.obfuscate(3), MaxMakibishiByMap = Cure.obfuscate(3), CurrentMakibishi = Cure.obfuscate(0);
	public static string StartMaxTirSecondaire = Cure.obfuscate(5), parcheminStayDuration = Cure.obfuscate(45);

	// Profile (login reply)
	public static string login, classe, langue = "fr", sexe, clan, accomplissement = "", id, maxid, xp, grade;
	public static string xpToSave = Cure.obfuscate(0);
	public static string vie, chakra, vitesse, force, transformationAqueuse, boule, doubleSaut, bouclier, marcherMur, deflagration, resistanceExplosion, phoenix, kamiKagutsuchi, vague, kamiSusanoo, changerObjet, pieux, kamiSarutahiko, multishoot, teleportation, kamiRaijin, invisibleman, tornade, kamiFujin, kusanagi, acierRenforce, chakraVie, assassinnat, course;
	public static int age, masque, costume, couleurCostume, detailCostume, couleurMasque, detailMasque;
	public static int pegi12 = 12;
	public static string[] roles, friends = new string[0];
	public static Texture2D avatar;
	public static bool isVisiteur;
	public static int levelUpCapacite, levelUpAptitude, levelUpCapaciteD, levelUpAptitudeD;

	// Server tables (login reply) and text tables (getTexte)
	public static List<string[]> langues = new List<string[]>(), classeLevel = new List<string[]>();
	public static string[] gradeLevel;
	// Server class value -> class key (the class name of classeLevel -> its text index); other values are kept as they are.
	public static string[] classesElt = { "Katon", "Suiton", "Doton", "Raiton", "Futon" };
	public static string[] classesIndice = { "355", "356", "357", "358", "359" };
	public static List<Jutsu> experienceLevel = new List<Jutsu>(), forceLevel = new List<Jutsu>(), vieLevel = new List<Jutsu>(), vitesseLevel = new List<Jutsu>(), chakraLevel = new List<Jutsu>();
	public static List<Jutsu> marcherMurLevel = new List<Jutsu>(), doubleSautLevel = new List<Jutsu>(), bouleLevel = new List<Jutsu>(), bouclierLevel = new List<Jutsu>(), deflagrationLevel = new List<Jutsu>();
	public static List<Jutsu> kusanagiLevel = new List<Jutsu>(), acierRenforceLevel = new List<Jutsu>(), chakraVieLevel = new List<Jutsu>(), changerObjetLevel = new List<Jutsu>(), multishootLevel = new List<Jutsu>();
	public static List<Jutsu> invisiblemanLevel = new List<Jutsu>(), resistanceExplosionLevel = new List<Jutsu>(), transformationAqueuseLevel = new List<Jutsu>(), phoenixLevel = new List<Jutsu>(), vagueLevel = new List<Jutsu>();
	public static List<Jutsu> pieuxLevel = new List<Jutsu>(), teleportationLevel = new List<Jutsu>(), tornadeLevel = new List<Jutsu>(), kamiRaijinLevel = new List<Jutsu>(), kamiSarutahikoLevel = new List<Jutsu>();
	public static List<Jutsu> kamiFujinLevel = new List<Jutsu>(), kamiSusanooLevel = new List<Jutsu>(), kamiKagutsuchiLevel = new List<Jutsu>();
	public static int[] map, mapE;
	public static string[] mapS;
	public static bool[] mapCTF;
	// Rows object[] { label, folder, List<object> colours, List<object> details }, each inner row object[] { label, folder }.
	public static ArrayList skinsH = new ArrayList(), skinsF = new ArrayList(), masquesH = new ArrayList(), masquesF = new ArrayList();
	public static string[] _TEXTES, accomplissementName = new string[0], accomplissementDescription = new string[0], assassinatDescription = new string[0], courseDescription = new string[0], PrenomJaponaisH = new string[0], PrenomJaponaisF = new string[0];

	// Settings and bindings (PlayerPrefs "nt_*")
	public static float Quality, Sensitivity, FieldOfView, VolumeMusique, VolumeSonore;
	public static int AxeH, AxeV, MouseAcceleration;
	public static bool DepthOfField;
	public static bool ForceQualityUpdate, debug, showLog;
	// Set while the game runs and cleared on a clean exit, so it is still set at the next start after a crash.
	public static bool HasCrashed;
	// Shown in the controls pages in this order; 14 to 23 are the skills greyed when not owned.
	public static string[] InputsName = { "avancer", "reculer", "gauche", "droite", "sauter", "tirer", "tirersecondaire", "epee", "kunai", "kunaiexplosif", "shuriken", "shurikenombre", "fumigene", "makibishi",
		"boule", "bouclier", "deflagration", "wallwalk", "kusanagi", "acierRenforce", "chakraVie", "special", "special2", "special3",
		"menu", "chat", "chathistorique", "score", "interface", "printscreen", "flag" };
	// AZERTY defaults (ZQSD), as the game is French.
	static KeyCode[] touches = { KeyCode.Z, KeyCode.S, KeyCode.Q, KeyCode.D, KeyCode.Space, KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7,
		KeyCode.A, KeyCode.E, KeyCode.R, KeyCode.LeftShift, KeyCode.F, KeyCode.C, KeyCode.V, KeyCode.X, KeyCode.W, KeyCode.B,
		KeyCode.Escape, KeyCode.Return, KeyCode.H, KeyCode.Tab, KeyCode.I, KeyCode.F12, KeyCode.G };
	public static Dictionary<string, InputKey> Inputs = new Dictionary<string, InputKey>();
	public static string GameVersion = "1.0";
	public static string ServerVersion;
	public static bool GameVersionUpdated;
	public static float SendRate = 20, Latence = 2, gravity = 0.05f, slopeAngle = 45, decalageWater = 0.5f, timeoutUlti = 60;
	public static float lastSaveXP, TimeUpdateLobby, ActuelPing, AveragePing, LevelLoading, WaterLevel = -1000;
	public static Color UnderWaterColor;
	// Chat colours: 1 own lines, 2 announcements (Yokai, arrivals), 3 system messages.
	public static Color[] ChatColor = { Color.white, Color.white, new Color(1f, 0.6f, 0f), new Color(1f, 1f, 0.5f) };

	// Game, room and HUD state
	public static Page CurrentPage;
	public static bool LoadingLevel, isSolo, isSpectateur, hardcoreCaisse, hardcorePtVie;
	public static int partie, carte, nbJoueur, MaxJoueur = 16, NumJoueur, NumChat, NumKill, NumCaisse, parcheminOwner, parcheminPancarteNum, parcheminTimerDuration = 30;
	public static short groupe, NumCapture01, NumCapture02, TotalCapture;
	public static double chronoTimer = -1, parcheminTimer = -1, parcheminStayTimer = -1;
	public static float chronoTimerDuration = 300;
	public static string gameName = "", password = "";
	public static JoueurCompteur[] ScoreBoard = new JoueurCompteur[MaxJoueur];
	public static Chat[] ListChat = new Chat[50];
	public static Kill[] ListKill = new Kill[5];
	public static Caisse[] ListCaisse = new Caisse[5];
	public static List<int> reports = new List<int>(), forbidden = new List<int>();
	public static Hashtable showPwd = new Hashtable();
	public static GameObject Map, MapSolo, Menu, PlayerOrigine, ParcheminOrigine, MissionObject, parcheminPancarte;
	public static GameObject[] parcheminPancartes;
	public static Camera MainCamera;
	public static Terrain Terrain;
	public static TerrainData TerrainData;
	public static Vector3 TerrainPos;
	public static Vector3[] Respawns;
	public static LightmapData[] lmDataSetDual, lmDataSetSingle;
	public static CTFBase Base01, Base02;
	public static Mission Mission;
	// The HUD band Interface2 draws: the permanent message, or a passing one for 3 s.
	public static string MissionIndication = "";
	public static Interface1 Interface1;
	public static Interface2 Interface2;
	public static NetworkInit NetworkInit;

	static Memory()
	{
		Demarrage();
	}

	// What a start of the game does once the tables above exist.
	static void Demarrage()
	{
		Quality = PlayerPrefs.GetFloat("nt_Quality", 0);
		Sensitivity = PlayerPrefs.GetFloat("nt_Sensitivity", 3);
		FieldOfView = PlayerPrefs.GetFloat("nt_FieldOfView", 60);
		VolumeMusique = PlayerPrefs.GetFloat("nt_VolumeMusique", 0.5f);
		VolumeSonore = PlayerPrefs.GetFloat("nt_VolumeSonore", 1);
		AxeH = PlayerPrefs.GetInt("nt_AxeH", 0);
		AxeV = PlayerPrefs.GetInt("nt_AxeV", 0);
		MouseAcceleration = PlayerPrefs.GetInt("nt_MouseAcceleration", 0);
		DepthOfField = PlayerPrefs.GetInt("nt_dof", 0) == 1;
		HasCrashed = PlayerPrefs.GetInt("nt_crash", 0) == 1;
		GameVersionUpdated = PlayerPrefs.GetString("nt_version", GameVersion) != GameVersion;
		for (int i = 0; i < InputsName.Length; i++)
			Inputs[InputsName[i]] = new InputKey(InputsName[i], (KeyCode)PlayerPrefs.GetInt("nt_" + InputsName[i], (int)touches[i]));
		PlayerPrefs.SetInt("nt_crash", 1);
		PlayerPrefs.SetString("nt_version", GameVersion);
		DoCoroutine(Demarrer());
	}

	// ---- Coroutine host

	class Hote : MonoBehaviour
	{
		void OnApplicationQuit()
		{
			PlayerPrefs.SetInt("nt_crash", 0);
			PlayerPrefs.Save();
		}
	}

	static Hote hote;
	static Dictionary<string, Coroutine> coroutines = new Dictionary<string, Coroutine>();

	/// <summary>
	/// Runs e on a lasting hidden object, under the key "Class.method" of its iterator (e.g.
	/// "Memory.updateLobby"), which HaltCoroutine takes.
	/// </summary>
	public static void DoCoroutine(IEnumerator e)
	{
		if (!hote)
		{
			GameObject g = new GameObject("Memory");
			UnityEngine.Object.DontDestroyOnLoad(g);
			hote = g.AddComponent<Hote>();
		}
		string n = e.GetType().Name;
		int fin = n.IndexOf('>');
		coroutines[e.GetType().DeclaringType?.Name + "." + (fin > 1 ? n.Substring(1, fin - 1) : n)] = hote.StartCoroutine(e);
	}

	public static void HaltCoroutine(string name)
	{
		Coroutine c;
		if (hote && coroutines.TryGetValue(name, out c) && c != null)
			hote.StopCoroutine(c);
	}

	// ---- Game server

	static bool Ok(UnityWebRequest www)
	{
		return www.result == UnityWebRequest.Result.Success;
	}

	/// <summary>
	/// Start: the AES key (retried until the server answers), the server version and the skin catalogue.
	/// </summary>
	static IEnumerator Demarrer()
	{
		if (Cure.stal == "")
			yield return Demander(Request.Stal, t => Cure.stal = t.Trim());
		UnityWebRequest www = Request.ServerVersion();
		yield return Request.loadRequest(www);
		if (Ok(www))
			ServerVersion = www.downloadHandler.text.Trim();
		www.Dispose();
		yield return Demander(Request.Skins, LireSkins);
	}

	// Asks the server until it answers, a second apart, and hands the reply to lire.
	static IEnumerator Demander(System.Func<UnityWebRequest> requete, System.Action<string> lire)
	{
		while (true)
		{
			UnityWebRequest www = requete();
			yield return Request.loadRequest(www);
			bool ok = Ok(www);
			if (ok)
				lire(www.downloadHandler.text);
			www.Dispose();
			if (ok)
				yield break;
			yield return new WaitForSeconds(1);
		}
	}

	static void LireSkins(string xml)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		foreach (XmlElement s in doc.GetElementsByTagName("skin"))
		{
			List<object> couleurs = new List<object>(), details = new List<object>();
			foreach (XmlNode n in s.ChildNodes)
				if (n is XmlElement e)
					(e.Name == "couleur" ? couleurs : details).Add(new object[] { Nom(e), e.GetAttribute("folder") });
			bool f = s.GetAttribute("sexe") == "F";
			ArrayList liste = s.GetAttribute("type") == "masque" ? (f ? masquesF : masquesH) : (f ? skinsF : skinsH);
			liste.Add(new object[] { Nom(s), s.GetAttribute("folder"), couleurs, details });
		}
	}

	static string Nom(XmlElement e)
	{
		string n = e.GetAttribute("name");
		return n != "" ? n : e.GetAttribute("folder");
	}

	/// <summary>
	/// Loads the text tables of Memory.langue ("[table]" lines, then one entry a line); _TEXTES is
	/// set last since the menus wait for it.
	/// </summary>
	public static IEnumerator getTexte()
	{
		yield return Demander(() => Request.Texts(langue), LireTextes);
	}

	static void LireTextes(string texte)
	{
		Dictionary<string, List<string>> t = new Dictionary<string, List<string>>();
		List<string> table = null;
		foreach (string ligne in texte.Replace("\r", "").Split('\n'))
		{
			if (ligne.Length > 2 && ligne[0] == '[' && ligne[ligne.Length - 1] == ']')
				t[ligne.Substring(1, ligne.Length - 2)] = table = new List<string>();
			else if (table != null)
				table.Add(ligne.Replace("\\n", "\n"));
		}
		foreach (List<string> l in t.Values)
			while (l.Count > 0 && l[l.Count - 1] == "")
				l.RemoveAt(l.Count - 1);
		accomplissementName = Table(t, "accomplissementName");
		accomplissementDescription = Table(t, "accomplissementDescription");
		assassinatDescription = Table(t, "assassinatDescription");
		courseDescription = Table(t, "courseDescription");
		PrenomJaponaisH = Table(t, "PrenomJaponaisH");
		PrenomJaponaisF = Table(t, "PrenomJaponaisF");
		string[] labels = Table(t, "inputsLabel");
		for (int i = 0; i < InputsName.Length && i < labels.Length; i++)
			Inputs[InputsName[i]].label = labels[i];
		if (t.ContainsKey("textes"))
			_TEXTES = t["textes"].ToArray();
	}

	static string[] Table(Dictionary<string, List<string>> t, string nom)
	{
		return t.ContainsKey(nom) ? t[nom].ToArray() : new string[0];
	}

	/// <summary>
	/// The avatar is the downloaded PNG decoded; without one a blank texture stands in.
	/// </summary>
	public static IEnumerator LoadAvatar(string url)
	{
		UnityWebRequest www = Request.Avatar(url);
		yield return Request.loadRequest(www);
		Texture2D t = new Texture2D(2, 2);
		if (Ok(www))
			ImageConversion.LoadImage(t, www.downloadHandler.data);
		www.Dispose();
		avatar = t;
	}

	/// <summary>
	/// Adds the xp at once (Memory.xp and the HUD) and sends the sum to the server at most every
	/// 20 s; Interface2 shows the amount waiting and the time left from xpToSave and lastSaveXP.
	/// </summary>
	public static void saveExp(string obfXp)
	{
		float gain = Cure.deObfuscate(obfXp);
		if (gain <= 0)
			return;
		xp = Cure.encryptAES((System.Convert.ToDouble(Cure.decryptAES(xp)) + gain).ToString());
		xpToSave = Cure.obfuscate(Cure.deObfuscate(xpToSave) + gain);
		if (!envoiXP)
		{
			envoiXP = true;
			lastSaveXP = Time.time + 20;
			DoCoroutine(EnvoyerExp());
		}
		if (Interface2 && Interface2.gameObject.activeInHierarchy)
			Interface2.StartCoroutine(Interface2.UpdateExperience());
	}

	static bool envoiXP;

	static IEnumerator EnvoyerExp()
	{
		while (Cure.deObfuscate(xpToSave) > 0)
		{
			while (Time.time < lastSaveXP)
				yield return null;
			int n = Mathf.RoundToInt(Cure.deObfuscate(xpToSave));
			UnityWebRequest www = Request.SaveExp(n);
			yield return Request.loadRequest(www);
			bool ok = Ok(www) && www.downloadHandler.text.Trim() == "1";
			www.Dispose();
			if (ok)
				xpToSave = Cure.obfuscate(Cure.deObfuscate(xpToSave) - n);
			lastSaveXP = Time.time + 20;
			if (Interface2 && Interface2.gameObject.activeInHierarchy)
			{
				if (ok)
					Interface2.StartCoroutine(Interface2.UpdateExperience());
				else
					Interface2.UpdateExperienceError();
			}
		}
		envoiXP = false;
	}

	public static IEnumerator saveMission(MissionName type)
	{
		if (type == MissionName.Assassinat)
			assassinnat = Cure.obfuscate(Cure.deObfuscate(assassinnat) + 1);
		else
			course = Cure.obfuscate(Cure.deObfuscate(course) + 1);
		UnityWebRequest www = Request.SaveMission(type.ToString());
		yield return Request.loadRequest(www);
		www.Dispose();
	}

	/// <summary>
	/// Marks achievement n in Memory.accomplissement ('0'/'1' per achievement) and saves it once.
	/// </summary>
	public static IEnumerator saveAccomplissement(int n)
	{
		if (n < accomplissement.Length && accomplissement[n] == '1')
			yield break;
		accomplissement = accomplissement.PadRight(n + 1, '0').Remove(n, 1).Insert(n, "1");
		UnityWebRequest www = Request.SaveAccomplissement(n);
		yield return Request.loadRequest(www);
		www.Dispose();
	}

	public static IEnumerator updateLobby(string players)
	{
		UnityWebRequest www = Request.UpdateLobby(players);
		yield return Request.loadRequest(www);
		www.Dispose();
	}

	public static IEnumerator deleteFromLobby()
	{
		UnityWebRequest www = Request.DeleteFromLobby();
		yield return Request.loadRequest(www);
		www.Dispose();
	}

	/// <summary>
	/// The master compares a joined player's spawn data with the server's account and kicks on a
	/// mismatch: unknown id, other login, class or grade. The xp is not compared: the server gets
	/// it up to 20 s late.
	/// </summary>
	public static IEnumerator checkPlayer(FPSParams f, Player p)
	{
		if (f.isVisiteur || p.ActorNumber == PhotonNetwork.LocalPlayer.ActorNumber)
			yield break;
		UnityWebRequest www = Request.CheckPlayer(Mathf.RoundToInt(Cure.deObfuscate(f.id)));
		yield return Request.loadRequest(www);
		if (Ok(www) && PhotonNetwork.IsMasterClient)
		{
			string r = www.downloadHandler.text.Trim();
			bool bon = false;
			if (r != "0")
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(r);
				XmlElement j = doc.DocumentElement;
				string c = j.GetAttribute("classe");
				int i = System.Array.IndexOf(classesElt, c);
				if (i >= 0)
					c = classesIndice[i];
				bon = j.GetAttribute("login") == f.login && c == f.classeFinal[1] && j.GetAttribute("grade") == Mathf.RoundToInt(Cure.deObfuscate(f.grade)).ToString();
			}
			if (!bon)
			{
				Debug.Log("checkPlayer: " + p.NickName + " kicked");
				PhotonNetwork.CloseConnection(p);
			}
		}
		www.Dispose();
	}

	// ---- Skins

	static Dictionary<string, SkinTexture> skinTextures = new Dictionary<string, SkinTexture>();

	/// <summary>
	/// The texture at "head|body/sexe/skin/colour/detail", loaded once: state 0 while loading, 1
	/// loaded, -1 failed.
	/// </summary>
	public static SkinTexture GetSkinTexture(string path)
	{
		SkinTexture s;
		if (!skinTextures.TryGetValue(path, out s))
		{
			s = skinTextures[path] = new SkinTexture();
			DoCoroutine(ChargerSkin(path, s));
		}
		return s;
	}

	static IEnumerator ChargerSkin(string path, SkinTexture s)
	{
		UnityWebRequest www = Request.SkinTexture(path);
		yield return Request.loadRequest(www);
		Texture2D t = new Texture2D(2, 2);
		bool ok = Ok(www) && ImageConversion.LoadImage(t, www.downloadHandler.data);
		www.Dispose();
		s.texture = ok ? t : null;
		s.state = ok ? 1 : -1;
	}

	public static IEnumerator updateCostume(GameObject g, int indexSkin, int indexCouleur, int indexDetail)
	{
		return AppliquerSkin(g, "body", sexe == "F" ? skinsF : skinsH, 0, indexSkin, indexCouleur, indexDetail);
	}

	public static IEnumerator updateMasque(GameObject g, int indexSkin, int indexCouleur, int indexDetail)
	{
		return AppliquerSkin(g, "head", sexe == "F" ? masquesF : masquesH, 1, indexSkin, indexCouleur, indexDetail);
	}

	static int[] demandes = new int[2];

	/// <summary>
	/// Puts skin indexSkin, colour indexCouleur, detail indexDetail on material slot (0 body, 1 head)
	/// of g's renderer; only the latest request of a slot is applied.
	/// </summary>
	static IEnumerator AppliquerSkin(GameObject g, string type, ArrayList liste, int slot, int indexSkin, int indexCouleur, int indexDetail)
	{
		int demande = ++demandes[slot];
		if (indexSkin < 0 || indexSkin >= liste.Count)
			yield break;
		object[] skin = (object[])liste[indexSkin];
		List<object> couleurs = (List<object>)skin[2], details = (List<object>)skin[3];
		if (indexCouleur < 0 || indexCouleur >= couleurs.Count || indexDetail < 0 || indexDetail >= details.Count)
			yield break;
		SkinTexture s = GetSkinTexture(type + "/" + sexe + "/" + skin[1] + "/" + ((object[])couleurs[indexCouleur])[1] + "/" + ((object[])details[indexDetail])[1]);
		while (s.state == 0)
			yield return null;
		if (s.state != 1 || demande != demandes[slot] || !g)
			yield break;
		Renderer r = g.GetComponent<Renderer>();
		Material[] m = r.materials;
		if (m.Length > slot)
		{
			m[slot].mainTexture = s.texture;
			r.materials = m;
		}
	}

	// ---- Level

	/// <summary>The maps as the scene holds them, by the file name of their url ("" for MapSolo); each game plays a copy.</summary>
	static Dictionary<string, GameObject> cartes = new Dictionary<string, GameObject>();

	/// <summary>
	/// Makes a newly loaded copy of the map of Memory.carte the only active map, as Unity loads a
	/// level: of MapSolo for solo carte 0 (Memory.MapSolo is then that copy), otherwise of the
	/// root holding a Game named after mapS[carte] (file name of the url). The copies of earlier
	/// games, with all they left on them, are destroyed, but for MapSolo's, which the intro shows.
	/// Its Game.Initialize then sets Map, Respawns and the terrain and clears LoadingLevel; the
	/// water level is the height of the map's first object named "Water...", or -1000 when there is none.
	/// </summary>
	public static IEnumerator LoadLevel()
	{
		LoadingLevel = true;
		LevelLoading = 0;
		Map = null;
		NumJoueur = 0; // a new game starts with an empty scoreboard (LeftRoom only destroys the rows' objects)
		if (!(cartes.TryGetValue("", out GameObject modele) && modele))
		{
			cartes.Clear();
			foreach (Game g in UnityEngine.Object.FindObjectsOfType<Game>(true))
				cartes[g.gameObject == MapSolo ? "" : g.gameObject.name] = g.gameObject;
		}
		string nom = isSolo && carte == 0 || mapS == null || carte >= mapS.Length ? "" : Path.GetFileNameWithoutExtension(mapS[carte]);
		if (!cartes.TryGetValue(nom, out modele))
			modele = cartes[nom = ""];
		foreach (Game g in UnityEngine.Object.FindObjectsOfType<Game>(true))
		{
			g.gameObject.SetActive(false);
			if (!cartes.ContainsValue(g.gameObject) && (g.gameObject != MapSolo || nom == ""))
				UnityEngine.Object.Destroy(g.gameObject);
		}
		GameObject cible = UnityEngine.Object.Instantiate(modele);
		cible.name = modele.name;
		if (nom == "")
			MapSolo = cible;
		WaterLevel = -1000;
		foreach (Transform t in cible.GetComponentsInChildren<Transform>(true))
			if (t.name.StartsWith("Water"))
			{
				WaterLevel = t.position.y;
				break;
			}
		cible.SetActive(true);
		while (LoadingLevel)
		{
			LevelLoading += (0.95f - LevelLoading) * 0.05f;
			yield return null;
		}
		LevelLoading = 1;
	}

	/// <summary>
	/// A random respawn point; one with no fighter within 3 units when there is one.
	/// </summary>
	public static Vector3 GetRespawn()
	{
		List<Vector3> l = new List<Vector3>(), libres = new List<Vector3>();
		foreach (Vector3 v in Respawns)
			if (v != Vector3.zero)
			{
				l.Add(v);
				if (!Physics.CheckSphere(v, 3, 65536, QueryTriggerInteraction.Ignore))
					libres.Add(v);
			}
		if (libres.Count > 0)
			l = libres;
		return l.Count == 0 ? Vector3.zero : l[Random.Range(0, l.Count)];
	}

	/// <summary>
	/// A random relic sign, another one than the current sign when there are several.
	/// </summary>
	public static int GetPancarte()
	{
		int n = Random.Range(0, parcheminPancartes.Length);
		if (n == parcheminPancarteNum && parcheminPancartes.Length > 1)
			n = (n + 1) % parcheminPancartes.Length;
		return n;
	}

	// ---- HUD

	static string permanentInfos = "";
	static float finInfos;

	public static void ShowInfos(string s)
	{
		MissionIndication = s;
		finInfos = Time.time + 3;
		DoCoroutine(FinInfos());
	}

	static IEnumerator FinInfos()
	{
		while (Time.time < finInfos)
			yield return null;
		MissionIndication = permanentInfos;
	}

	public static void ShowPermanentInfos(string text)
	{
		permanentInfos = text;
		if (Time.time >= finInfos)
			MissionIndication = text;
	}

	public static void HidePermanentInfos()
	{
		ShowPermanentInfos("");
	}

	public static bool IsGamePaused()
	{
		return Time.timeScale == 0;
	}

	public static float GetFieldOfView()
	{
		return Mathf.Clamp(FieldOfView, 50, 100);
	}

	// ---- Discord (no SDK here: the activity is not shown anywhere)

	public static IEnumerator updateDiscord()
	{
		yield break;
	}

	public static void updateActivityDiscord(string s)
	{
	}

	public static IEnumerator ScreenshotEncode()
	{
		yield return new WaitForEndOfFrame();
		Texture2D t = new Texture2D(Screen.width, Screen.height);
		t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		t.Apply();
		File.WriteAllBytes("Screenshot_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png", ImageConversion.EncodeToPNG(t));
	}

	// ---- Names and maths

	// Weapon and damage names carried as shorts in RPCs ("" = no killer).
	static string[] armes = { "", "Epee", "Kunai", "KunaiExplosif", "Shuriken", "ShurikenOmbre", "Fumigene", "Makibishi", "Boule", "Bouclier", "Deflagration", "Kusanagi", "AcierRenforce", "ChakraVie",
		"Phoenix", "Vague", "Pieux", "Tornade", "Teleportation", "Raijin", "Sarutahiko", "Fujin", "Susanoo", "Kagutsuchi", "Feu", "Poison", "Bonus", "Tonneau" };

	public static string GetArme(short a)
	{
		return a > 0 && a < armes.Length ? armes[a] : "";
	}

	public static short GetArme(string a)
	{
		return (short)Mathf.Max(0, System.Array.IndexOf(armes, a));
	}

	/// <summary>
	/// Display name: the Base64 login decoded, after "[clan] " when there is a clan.
	/// </summary>
	public static string getLogin(string clan, string login)
	{
		string nom = Cure.fromBase64(login ?? "");
		return string.IsNullOrEmpty(clan) ? nom : "[" + clan + "] " + nom;
	}

	public static float ClampAngle(float a, float min, float max)
	{
		if (a < -360)
			a += 360;
		if (a > 360)
			a -= 360;
		return Mathf.Clamp(a, min, max);
	}

	/// <summary>
	/// Turns a towards b by at most angle degrees.
	/// </summary>
	public static Vector3 ConstantSlerp(Vector3 a, Vector3 b, float angle)
	{
		float ecart = Vector3.Angle(a, b);
		return ecart == 0 ? b : Vector3.Slerp(a, b, Mathf.Min(1, angle / ecart));
	}

	public static Quaternion ConstantSlerp(Quaternion a, Quaternion b, float angle)
	{
		float ecart = Quaternion.Angle(a, b);
		return ecart == 0 ? b : Quaternion.Slerp(a, b, Mathf.Min(1, angle / ecart));
	}
}
