/*
 * Runs the main menu as an IMGUI screen and also acts as the Photon callback target for the lobby.
 * Awake registers the instance in Memory, starts the Photon connection and builds the two dropdown
 * lists. Start copies skin styles, waits for the player's sex and sets up the preview model. OnGUI
 * then runs on every GUI event and dispatches on Memory.CurrentPage to a page method framed by
 * BeginPage and EndPage. The upgrade pages stage changes in local fields and copy them into Memory
 * only when the player saves, then send them through Request coroutines. The network page lists
 * rooms from cachedRoomList, StartNetwork creates or joins a room, JoinRoom spawns the networked
 * player, and EndStart hides the menu.
 */
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Linq;
using System.Net;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class Interface1 : MonoBehaviourPunCallbacks
{
	/// <summary>
	/// Skin that Start copies its named styles from and that OnGUI installs as GUI.skin on each
	/// call when set; Start reads it with no null check, so it must be assigned before the object
	/// starts.
	/// </summary>
	public GUISkin skin;
	/// <summary>
	/// Per-instance styles built in Start with the GUIStyle copy constructor, so the page code can
	/// change them without editing the skin's own styles; they stay null until Start has run.
	/// </summary>
	private GUIStyle horizontalStyle, retourStyle, discordStyle, mailStyle, alerteStyle, titreStyle, titre1Style, menuStyle, pleinEcranStyle, beginAreaStyle, ArialBIStyle, boxStyle, valueStyle, ListeDeroulanteFirstStyle, ListeDeroulanteFondStyle, ListeDeroulanteStyle;
	
	/// <summary>
	/// Taken from an optional child named "frog"; it stays null when that child is absent, and
	/// drawGrenouille checks it before playing.
	/// </summary>
	private AudioSource frogSound;
	
	public Font ArialBIFont;
	public Texture textChecked;
	public Texture textUnchecked;
	/// <summary>
	/// Full room list keyed by room name; OnRoomListUpdate merges Photon's updates into it,
	/// ShowReseau reads it, and it is cleared on joining or leaving the lobby and on disconnect.
	/// </summary>
	private Dictionary<string, RoomInfo> cachedRoomList = new Dictionary<string, RoomInfo>();
	/// <summary>
	/// Handle to the running Memory.LoadLevel coroutine, kept so that StartSolo and StartNetwork
	/// can stop a load already in progress before starting another.
	/// </summary>
	private Coroutine loadLevel;
	/// <summary>
	/// Lobby joined from OnConnectedToMaster; room list updates are received while this client is
	/// in a lobby.
	/// </summary>
	private TypedLobby commonLobby = new TypedLobby("commonLobby", LobbyType.Default);
	
	/// <summary>
	/// Reconnection attempts made since the last success; reset in Awake and OnConnected, and
	/// raised by ConnectToPhoton.
	/// </summary>
	private int PhotonTryConnect;
	/// <summary>
	/// ConnectToPhoton gives up once the counter exceeds this value; counting from 0, the counter
	/// reaches 11 before the check fails, so at most 11 retries follow one another.
	/// </summary>
	private int PhotonMaxTryConnect = 10;
	
	/// <summary>
	/// Screen size, refreshed at the start of every OnGUI call; most absolute positions on the menu
	/// are computed from these two values.
	/// </summary>
	private float maxHeight, maxWidth;
	
	/// <summary>
	/// Sub-page of the options screen: -1 shows the four-button list, 0 to 3 show inputs, volume,
	/// quality and device; the back buttons set it back to -1.
	/// </summary>
	private int toolbarInt = -1;
	
	/// <summary>
	/// Scroll offset shared by the scroll views of ShowInput and ShowDevice, so moving between
	/// those two sub-pages keeps the same offset.
	/// </summary>
	private Vector2 scrollInputPosition;
	/// <summary>
	/// Name of the input waiting for a new key; while it is not empty, OnGUI binds the next key or
	/// mouse press to it and then clears it.
	/// </summary>
	public string Input2Detect = "";
	
	public Vector2 scrollCredits;
	
	/// <summary>
	/// Save feedback on the upgrade page: 0 shows nothing, 1 shows the success text, 2 the failure
	/// text; saveLevels and saveSkins set it from the server reply and reset it after 5 seconds.
	/// </summary>
	private int save=0;
	
	/// <summary>
	/// isUpdatingGrade is true while updateGrade runs and shows "..." instead of the button;
	/// isAskingUpdatingGrade shows the confirm and cancel buttons.
	/// </summary>
	private bool isUpdatingGrade, isAskingUpdatingGrade;
	/// <summary>
	/// Selected tab of the upgrade page; 2 is the appearance tab, on which drawNuage hides the
	/// lower cloud.
	/// </summary>
	private int toolbarUpdate;
	public Texture suiton, katon, doton, fuuton, raiton;
	
	/// <summary>
	/// Selected tab of the bonus page: 0 achievements, 1 rewards.
	/// </summary>
	private int toolbarBonus;
	private Vector2 scrollPositionAccomplissement = Vector2.zero;
	public Texture cloack, boots;
	
	private string force = "", vitesse = "", vie = "", chakra = "", pointsCapacitesRestants, boule = "", doubleSaut = "", bouclier = "", marcherMur = "", deflagration = "", perso = "", perso2 = "", perso3 = "", kusanagi = "", acierRenforce = "", chakraVie = "", pointsAptitudesRestants;
	private Vector2 scrollPositionA;
	/// <summary>
	/// Time at which a held +/- button may act again; -1 means the mouse was just released, so the
	/// next press acts at once.
	/// </summary>
	private float lastTimeChange;
	
	public GameObject personnalisation;
	public Renderer gradeMesh;
	public Camera camPersonnalisation;
	/// <summary>
	/// Staged appearance indices; initCostumeData loads them from Memory, Apparence changes them,
	/// and ShowUpdate offers to save while any of them differs from Memory.
	/// </summary>
	private int masque, couleurMasque, detailMasque, costume, couleurCostume, detailCostume;
	
	/// <summary>
	/// Text of the player count field on the create-room form, parsed only when the room is
	/// created.
	/// </summary>
	private String NbreJoueur = Memory.MaxJoueur + "";
	private bool showLog = true, hardcorePtVie, hardcoreCaisse;
	
	private String serverPassword = "";
	/// <summary>
	/// Toolbar index for the capture count choices "3", "5", "7" and "9"; the default 1 selects 5.
	/// </summary>
	private int numCapture = 1;
	
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Message shown in a box on the network page until Time.time passes TimeError; it fades out
	/// during its last 2 seconds.
	/// </summary>
	public String NetworkError = "";
	public float TimeError;
	
	/// <summary>
	/// creerServeur swaps the room list for the create-room form; gameWithFriend limits the list to
	/// rooms named in friendsPollList.
	/// </summary>
	private bool creerServeur, gameWithFriend;
	
	/// <summary>
	/// Ids of the game mode and map dropdowns, as returned by AddListeDeroulante.
	/// </summary>
	private int typeCarte, typeJeu;
	/// <summary>
	/// jeu and jeuE hold text indices of the game mode names and descriptions; guiJeu and guiMap
	/// interleave them as name, description pairs; guiCTF holds the name indices of maps allowed in
	/// CTF mode.
	/// </summary>
	private int[] jeu, jeuE, guiMap, guiJeu, guiCTF;
	public Texture verrou, hardcore;
	/// <summary>
	/// Parallel arrays filled by loadFriendsPollList: a room name and the friend names text found
	/// in that room.
	/// </summary>
	public string[] friendsPollList, friends;
	/// <summary>
	/// Earliest time for the next friends reload; loadFriendsPollList keeps it 10 seconds ahead
	/// while its request is pending.
	/// </summary>
	private float timeLastLoad;
	
	public Texture nuage;
	/// <summary>
	/// Smoothing state for the cloud drift in drawNuage; slide follows slideInertia, which follows
	/// a slow ping-pong.
	/// </summary>
	private float slide, slideInertia;
	
	public Texture grenouille;
	/// <summary>
	/// lastGroar is the time of the next frog animation, with 0 meaning not scheduled yet;
	/// startGroar is true while the animation plays.
	/// </summary>
	private float lastGroar;
	private bool startGroar;
	
	/// <summary>
	/// Textures for the border and the filled part of the loading bars.
	/// </summary>
	public Texture2D black, white;
	
	/// <summary>
	/// True from StartNetwork until JoinRoom finishes, the player cancels or the connection drops;
	/// while true the network page shows the loading bar instead of the room list.
	/// </summary>
	private bool isLaunchingNetwork;

	/// <summary>
	/// Registered dropdown lists; the id of a list is its index in this list.
	/// </summary>
	private List<ListeDeroulante> listeDeroulante;

	/// <summary>
	/// Sets up networking and the dropdown label tables before Start runs.
	/// </summary>
	public virtual void Awake ()
	{
		// Publishes this instance through Memory so that other code can reach the menu.
		Memory.Interface1 = this;
		
		// Connects at once; ConnectingToPhoton does nothing when a connection already exists.
		ConnectingToPhoton ();
		PhotonTryConnect = 0;
		PhotonNetwork.NickName = Mathf.RoundToInt (Cure.deObfuscate (Memory.id)) + "";
		if (Memory.debug) {
			PhotonNetwork.LogLevel = PunLogLevel.Full;
			PhotonNetwork.NetworkStatisticsEnabled = true;
		}
		// Send and serialization rates both come from the same Memory setting.
		PhotonNetwork.SendRate = (int)Memory.SendRate;
		PhotonNetwork.SerializationRate = (int)Memory.SendRate;
		
		int i = 0;
		// Jeu
		if (typeJeu == 0) {
			if (guiJeu == null) {
				// Text indices of the five game modes and their descriptions; jeu is also used by
				// ShowReseau to name a room's mode.
				this.jeu = new int[] { 217, 218, 219, 220, 396 };
				this.jeuE = new int[] { 221, 222, 223, 224, 397 };
				// Interleaves names and descriptions: with the values above guiJeu becomes 217,
				// 221, 218, 222, 219, 223, 220, 224, 396, 397.
				guiJeu = new int[jeu.Length * 2];
				for (i = 0; i < guiJeu.Length; i += 2) {
					guiJeu [i] = jeu [i / 2];
					guiJeu [i + 1] = jeuE [i / 2];
				}
			}
			// The list sits at (43, 297) in the page area; an empty allowed set lets every entry
			// show, and entry 0 is selected.
			typeJeu = AddListeDeroulante (43, 297, guiJeu, new int[] { }, 0);
		}
		
		// Map
		if (typeCarte == 0) {
			if (guiMap == null) {
				List<int> guiCTFL = new List<int> ();
				// Same interleaving for maps; Memory.map, Memory.mapE and Memory.mapCTF must have
				// at least the same length.
				guiMap = new int[Memory.map.Length * 2];
				for (i = 0; i < guiMap.Length; i += 2) {
					guiMap [i] = Memory.map [i / 2];
					guiMap [i + 1] = Memory.mapE [i / 2];
					// Only name indices go into guiCTF, because SetListeDeroulanteAutorize
					// compares allowed values with the names at even positions.
					if (Memory.mapCTF [i / 2]) {
						guiCTFL.Add (guiMap [i]);
					}
				}
				guiCTF = guiCTFL.ToArray ();
			}
			// Registered second, so typeCarte becomes 1.
			typeCarte = AddListeDeroulante (43, 360, guiMap, new int[] { }, 0);
		}
	}
	
	/// <summary>
	/// Builds the styles immediately, then waits for the player's sex before it picks and sets up
	/// the preview model.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		this.horizontalStyle = new GUIStyle (this.skin.GetStyle ("horizontal"));
		this.retourStyle = new GUIStyle (this.skin.GetStyle ("retour"));
		
		this.discordStyle = new GUIStyle (this.skin.GetStyle ("discord"));
		this.mailStyle = new GUIStyle (this.skin.GetStyle ("mail"));
		
		this.alerteStyle = new GUIStyle (this.skin.GetStyle ("alerte"));
		this.titreStyle = new GUIStyle (this.skin.GetStyle ("titre"));
		this.titre1Style = new GUIStyle (this.skin.GetStyle ("sousTitre"));
		this.menuStyle = new GUIStyle (this.skin.GetStyle ("menu"));
		this.pleinEcranStyle = new GUIStyle (this.skin.GetStyle ("pleinEcran"));
		this.beginAreaStyle = new GUIStyle (this.skin.GetStyle ("beginArea"));
		// Used for the tooltip box in OnGUI and the error box in ShowReseau.
		this.boxStyle = new GUIStyle (this.skin.box);
		
		Transform frog = this.transform.Find ("frog");
		if (frog) {
			frogSound = frog.GetComponent<AudioSource> ();
		}
		
		// Black centred style for the point values on the upgrade tabs.
		this.valueStyle = new GUIStyle (this.skin.label);
		this.valueStyle.alignment = TextAnchor.MiddleCenter;
		this.valueStyle.normal.textColor = Color.black;
		
		this.ListeDeroulanteFirstStyle = new GUIStyle (this.skin.GetStyle ("ListeDeroulanteFirst"));
		this.ListeDeroulanteFondStyle = new GUIStyle (this.skin.GetStyle ("ListeDeroulanteFond"));
		this.ListeDeroulanteStyle = new GUIStyle (this.skin.GetStyle ("ListeDeroulante"));
		
		this.ArialBIStyle = new GUIStyle ();
		this.ArialBIStyle.font = ArialBIFont;
		this.ArialBIStyle.alignment = TextAnchor.MiddleCenter;
		// Style for the achievement percentage; its font comes from the inspector field
		// ArialBIFont.
		this.ArialBIStyle.normal.textColor = Color.black;
		
		Memory.Menu = gameObject;
		
		// Memory.sexe stays empty until it is set elsewhere; it is polled every 0.1 seconds, and
		// every later step of Start depends on it.
		while (Memory.sexe == "") {
			yield return new WaitForSeconds (0.1f);
		}
		
		// Keeps the model matching the sex ("H" or "F") and destroys the other one.
		this.personnalisation = GameObject.Find ("/Menu/ninja" + Memory.sexe + "/NinjaCorps");
		Destroy (GameObject.Find ("/Menu/ninja" + (Memory.sexe == "H" ? "F" : "H")));
		// The grade badge renderer sits deep in the kept model's rig; gradeMesh is also used by
		// updateGrade and initCostumeData.
		this.gradeMesh = personnalisation.transform.parent.Find ("Master_C/Hanche_C/Taille01/Taille02/Dos01/grade").gameObject.GetComponent<Renderer> ();
		
		float grade = Cure.deObfuscate (Memory.grade);
		if (grade > 0) {
			// Picks a cell in a badge atlas with columns 0.2 wide and rows about 0.333 high, five
			// grades per row: grade 3 gives x 0.4 and y 0.6666, grade 7 gives y about 0.333, one
			// row lower.
			this.gradeMesh.material.mainTextureOffset = new Vector2 (0.2f * (grade - 1) % 5f, 0.6666f - 0.33333f * Mathf.Floor ((grade - 1) / 5f));
		} else {
			// Grade 0 or less has no badge, so the renderer is hidden.
			this.gradeMesh.enabled = false;
		}
		
		// Applies the saved appearance to the model once the skin data has arrived.
		StartCoroutine (this.initCostumeData ());
	}
	
	/// <summary>
	/// Restores instant response for the +/- repeat buttons.
	/// </summary>
	public virtual void Update ()
	{
		if (Input.GetMouseButtonUp (0)) {
			// After a release the next press acts at once; holding then waits 0.5 seconds before
			// repeating.
			this.lastTimeChange = -1;
		}
	}
	
	/// <summary>
	/// Unity calls this several times per frame, once per GUI event, so everything here runs on
	/// both layout and input passes.
	/// </summary>
	public virtual void OnGUI ()
	{
		this.maxHeight = Screen.height;
		this.maxWidth = Screen.width;
		
		// The music volume setting drives the global listener volume.
		if (AudioListener.volume != Memory.VolumeMusique) {
			AudioListener.volume = Memory.VolumeMusique;
		}
		
		// Key capture armed by a click in ShowInput.
		if (Input2Detect != "") {
			Event e = Event.current;
			if ((e.type == EventType.KeyDown) || (e.type == EventType.MouseDown)) {
				if (e.type == EventType.MouseDown) {
					// Turns mouse button 0 to 6 into the matching Mouse key code; a button above 6
					// keeps the event's own key code.
					KeyCode[] mousesCode = { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2, KeyCode.Mouse3, KeyCode.Mouse4, KeyCode.Mouse5, KeyCode.Mouse6 };
					for (int i = 0; i < mousesCode.Length; i++) {
						if (e.button == i) {
							e.keyCode = mousesCode [i];
							break;
						}
					}
					// Using the event stops the same click from also reaching the buttons drawn
					// later in this pass.
					e.Use ();
				}
				// Clears the first action already bound to this key and stores KeyCode.None for it
				// under "nt_" plus its name, so one key does not drive two actions.
				foreach (String key2Check in Memory.Inputs.Keys) {
					if ((Memory.Inputs [key2Check].keycode == e.keyCode)) {
						Memory.Inputs [key2Check].setKeyCode (KeyCode.None);
						PlayerPrefs.SetInt ("nt_" + key2Check, (int)KeyCode.None);
						break;
					}
				}
				// Binds and stores the key, then ends the capture.
				Memory.Inputs [Input2Detect].setKeyCode (e.keyCode);
				PlayerPrefs.SetInt ("nt_" + Input2Detect, (int)e.keyCode);
				Input2Detect = "";
			}
		}
		
		// Menus need a free cursor; it stays locked while a level is loading.
		if (Cursor.lockState == CursorLockMode.Locked && !Memory.LoadingLevel) {
			Cursor.lockState = CursorLockMode.None;
		}
		
		if (this.skin != null) {
			GUI.skin = this.skin;
		}
		
		ShowFullScreen ();
		// In effect save is cleared whenever the current page is not Update, so a save message
		// does not outlive that page.
		if (!(this.toolbarUpdate >= 2 && Memory.CurrentPage == Page.Update)) {
			if (Memory.CurrentPage != Page.Update) {
				this.save = 0;
			}
		}
		
		// Pages not listed here, such as Page.None set by EndStart, draw only the version and the
		// tooltip.
		switch (Memory.CurrentPage) {
			case Page.MainMenu:
				ShowMenu ();
				break;
			case Page.GameStart:
				ShowGameStart ();
				break;
			case Page.Network:
				ShowReseau ();
				break;
			case Page.Update:
				ShowUpdate ();
				break;
			case Page.Bonus:
				ShowBonus ();
				break;
			case Page.Options:
				ShowToolbar ();
				break;
			case Page.Credits:
				ShowCredits ();
				break;
		}
		
		// Drawn after the page so it lies on top.
		ShowVersion ();
		
		// GUI.tooltip holds the tooltip of the control under the mouse as set by the controls
		// drawn in this pass.
		string currentToolTip = GUI.tooltip;
		if (currentToolTip != "") {
			// Tips over 45 characters get a 285 px box; shorter ones get 8.5 px per character
			// rounded up, so 20 characters give 170 px.
			float boxWidth = (currentToolTip.Length > 45 ? 285f : Mathf.Ceil (currentToolTip.Length * 8.5f));
			float boxHeight = boxStyle.CalcHeight (new GUIContent (currentToolTip), boxWidth);
			
			// Input.mousePosition counts y from the bottom and GUI from the top, so y is flipped,
			// moved 10 px below the cursor and then clamped to the screen.
			float y = maxHeight - Input.mousePosition.y + 10;
			if (y + boxHeight > maxHeight) {
				y = maxHeight - boxHeight;
			}
			if (y < 0) {
				y = 0;
			}
			float x = Input.mousePosition.x + 10;
			if (x + boxWidth > maxWidth) {
				x = maxWidth - boxWidth;
			}
			if (x < 0) {
				x = 0;
			}
			GUI.Box (new Rect (x, y, boxWidth, boxHeight), currentToolTip, boxStyle);
		}
	}
	
	/// <summary>
	/// Version label in the top-right corner, 5 px from the edge.
	/// </summary>
	public virtual void ShowVersion ()
	{
		String text = "v." + Memory.GameVersion;
		Vector2 textSize = this.skin.label.CalcSize (new GUIContent (text));
		GUI.Label (new Rect (maxWidth - textSize.x - 5, 5, textSize.x, textSize.y), text);
		
		if (Memory.GameVersionUpdated) {
			// Notice shown when the game reports it was updated.
			GUI.Label (new Rect (maxWidth - 150f, 17f, 225f, 40f), Memory._TEXTES [29]);
		}
		
		// ServerVersion stays null until it is known; a known version that differs shows a large
		// alert button that opens the game's download page.
		if ((Memory.ServerVersion != null) && (Memory.ServerVersion != Memory.GameVersion)) {
			if (GUI.Button (new Rect ((maxWidth - 600) / 2, 50f, 600f, 120f), Memory._TEXTES [467] + " (<i>v." + Memory.ServerVersion + "</i>).", this.alerteStyle)) {
				Application.OpenURL ("http://game.example/fr/jouer");
			}
		}
	}
	
	/// <summary>
	/// Options page: a list of four sub-pages, or the selected sub-page with a button back to the
	/// list.
	/// </summary>
	public virtual void ShowToolbar ()
	{
		this.BeginPage ();
		
		float iY = 13f;
		// Menu rows are 82 px apart below the title.
		float horizontalSpace = 82f;
		float iX = 43f;
		
		GUI.Label (new Rect (iX, iY, 318f, 50f), Memory._TEXTES [30], this.titreStyle);
		iY += horizontalSpace;
		
		
		if (toolbarInt == -1) {
			if (GUI.Button (new Rect (iX, iY, 318f, 50f), Memory._TEXTES [31], this.menuStyle)) {
				toolbarInt = 0;
			}
			
			iY += horizontalSpace;
			if (GUI.Button (new Rect (iX, iY, 318f, 50f), Memory._TEXTES [32], this.menuStyle)) {
				toolbarInt = 1;
			}
			
			iY += horizontalSpace;
			if (GUI.Button (new Rect (iX, iY, 318f, 50f), Memory._TEXTES [33], this.menuStyle)) {
				toolbarInt = 2;
			}
			
			iY += horizontalSpace;
			if (GUI.Button (new Rect (iX, iY, 318f, 50f), Memory._TEXTES [34], this.menuStyle)) {
				toolbarInt = 3;
			}
		} else {
			// The sub-pages draw at absolute positions inside the page area opened by BeginPage.
			switch (toolbarInt) {
				case 0:
					ShowInput ();
					break;
				case 1:
					VolumeControl ();
					break;
				case 2:
					QualityControl ();
					break;
				case 3:
					ShowDevice ();
					break;
			}
			
			// Returns to the options list without leaving the page.
			if (GUI.Button (new Rect (iX, 525f, 316f, 40f), Memory._TEXTES [35])) {
				toolbarInt = -1;
			}
		}
		
		this.EndPage ();
	}
	
	/// <summary>
	/// Back button under the page area; it also resets toolbarInt so the options page opens on its
	/// list next time.
	/// </summary>
	public virtual void ShowBackButton ()
	{
		if (!(Memory.IsGamePaused()) && (Memory.CurrentPage != Page.MainMenu) && !(Memory.LoadingLevel) && (GUI.Button (new Rect ((this.maxWidth / 2) + 23, (this.maxHeight / 2) + 330, 141f, 46f), Memory._TEXTES [314], this.retourStyle))) {
			Memory.CurrentPage = Page.MainMenu;
			toolbarInt = -1;
		}
	}
	
	/// <summary>
	/// Full-screen switch shown on every page but the main menu while the game is not paused.
	/// </summary>
	public virtual void ShowFullScreen ()
	{
		if (!(Memory.IsGamePaused()) && (Memory.CurrentPage != Page.MainMenu) && (GUI.Button (new Rect (10, 10, 120, 70), Memory._TEXTES [312], this.pleinEcranStyle))) {
			bool fs = !Screen.fullScreen;
			if (fs) {
				// Entering full screen uses the monitor's current resolution; leaving it keeps the
				// present window size.
				Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, fs);
			} else {
				Screen.SetResolution (Screen.width, Screen.height, fs);
			}
		}
	}
	
	/// <summary>
	/// Language choice plus a scrolling box with engine and graphics device details.
	/// </summary>
	public virtual void ShowDevice ()
	{
		float iY = 68f;
		float iX = 43f;
		// The info box shrinks by 40 px for each language button above it: 3 languages leave 320
		// px.
		float inputView = 440 - Memory.langues.Count * 40;
		
		GUI.Label (new Rect (iX, iY, 318f, 40f), Memory._TEXTES [360], titre1Style);
		iY += (40);
		
		for (int l = 0; l < Memory.langues.Count; l++) {
			string[] langue = Memory.langues [l];
			if (GUI.Button (new Rect (iX, iY, 318f, 40f), langue [0])) {
				// Switches the language and reloads the texts through Memory.DoCoroutine.
				Memory.langue = langue [1];
				Memory.DoCoroutine (Memory.getTexte ());
			}
			iY += 40;
		}
		
		iY += 5;
		
		GUI.Label (new Rect (iX, iY, 318f, 40f), Memory._TEXTES [361], titre1Style);
		iY += (40);
		// The inner content is declared 200 px tall; the labels start at (0, 0) inside the scroll
		// view.
		scrollInputPosition = GUI.BeginScrollView (new Rect (iX, iY, 318f, inputView), scrollInputPosition, new Rect (0f, 0f, 165f, 200f));

		iX = 0;
		iY = 0;
		GUI.Label (new Rect (iX, iY, 318f, 40f), Memory._TEXTES [36]);
		iY += (40);
		GUI.Label (new Rect (iX, iY, 318f, 80f), Memory._TEXTES [37] + " :\n" + Application.unityVersion);
		iY += (40);
		GUI.Label (new Rect (iX, iY, 318f, 120f), Memory._TEXTES [38] + " :\n" + SystemInfo.graphicsDeviceName + " (" + SystemInfo.graphicsMemorySize.ToString () + "Mb.)\n" + SystemInfo.graphicsDeviceVersion);

		GUI.EndScrollView ();
	}
	
	/// <summary>
	/// Mouse settings and key bindings in one scroll view; every changed value is written to
	/// PlayerPrefs under an "nt_" key.
	/// </summary>
	public virtual void ShowInput ()
	{
		int oldData;
		float inputButton = 34f;
		float inputPage = 0;
		float inputBordure = 0f;
		// Content height is 34 px per input plus 7 rows and 50 px for the mouse settings: 20
		// inputs give 27 × 34 + 50 = 968 px.
		float inputView = ((Memory.InputsName.Length + 7) * inputButton) + 50;
		
		GUI.BeginGroup (new Rect (43f, 68f, 400f, 520f));
		
		scrollInputPosition = GUI.BeginScrollView (new Rect (0f, 0f, 318f, 450f), scrollInputPosition, new Rect (0, 0f, 165f, inputView));
		GUI.Label (new Rect (0f, inputPage, 318f, 60f), Memory._TEXTES [39], titre1Style);
		inputPage += 40;
		
		GUI.Label (new Rect (inputBordure, inputPage, 65, inputButton), Memory._TEXTES [40]);
		float oldSensitivity = Memory.Sensitivity;
		float sensitivity;
		// The text field and the slider both edit the sensitivity in the same pass: the text is
		// parsed in the current culture, matching the "F2" format, and the slider afterwards
		// returns the value within 0.1 to 10.
		if (float.TryParse (GUI.TextField (new Rect (100, inputPage - 5, 60, inputButton), Memory.Sensitivity.ToString ("F2", CultureInfo.CurrentCulture)), out sensitivity)) {
			Memory.Sensitivity = sensitivity;
		}
		Memory.Sensitivity = GUI.HorizontalSlider (new Rect (165, inputPage + 10, 130, inputButton), Memory.Sensitivity, 0.1f, 10);
		
		// Written only when this pass changed it by more than 0.05.
		if ((oldSensitivity != Memory.Sensitivity) && (Mathf.Abs (oldSensitivity - Memory.Sensitivity) > 0.05)) {
			PlayerPrefs.SetFloat ("nt_Sensitivity", Memory.Sensitivity);
		}
		
		inputPage += inputButton;
		
		oldData = Memory.MouseAcceleration;
		// This row is only drawn while it lies between 20 px above and 200 px below the current
		// scroll offset.
		if ((inputPage <= scrollInputPosition.y + 200) && (inputPage + 20 >= scrollInputPosition.y)) {
			GUI.Label (new Rect (inputBordure, inputPage, 80, inputButton), Memory._TEXTES [434]);
			Memory.MouseAcceleration = GUI.SelectionGrid (new Rect (100, inputPage, 200, inputButton - 2), Memory.MouseAcceleration, new string[]{ Memory._TEXTES [436], Memory._TEXTES [435] }, 2);
						
			if (oldData != Memory.MouseAcceleration) {
				PlayerPrefs.SetInt ("nt_MouseAcceleration", Memory.MouseAcceleration);
			}
		}
		inputPage += inputButton;
		
		GUI.Label (new Rect (inputBordure, inputPage, 318f, inputButton), Memory._TEXTES [41]);
		inputPage += inputButton;
		
		
		oldData = Memory.AxeV;
		GUI.Label (new Rect (inputBordure, inputPage, 70, inputButton), Memory._TEXTES [42]);
		Memory.AxeV = GUI.SelectionGrid (new Rect (100, inputPage, 200, inputButton - 2), Memory.AxeV, new string[]{ Memory._TEXTES [51], Memory._TEXTES [52] }, 2);
		
		if (oldData != Memory.AxeV) {
			PlayerPrefs.SetInt ("nt_AxeV", Memory.AxeV);
		}
		
		inputPage += inputButton;
		
		oldData = Memory.AxeH;
		GUI.Label (new Rect (inputBordure, inputPage, 70, inputButton), Memory._TEXTES [43]);
		Memory.AxeH = GUI.SelectionGrid (new Rect (100, inputPage, 200, inputButton - 2), Memory.AxeH, new string[]{ Memory._TEXTES [51], Memory._TEXTES [52] }, 2);
		
		if (oldData != Memory.AxeH) {
			PlayerPrefs.SetInt ("nt_AxeH", Memory.AxeH);
		}
		
		inputPage += inputButton + 10;
		
		GUI.Label (new Rect (inputBordure, inputPage, 318f, 60f), Memory._TEXTES [44], titre1Style);
		inputPage += 40;
		
		// Changes the shared skin's label colour; the loop below overrides it per row.
		skin.label.normal.textColor = Color.black;
		
		// One colour per entry of Memory.InputsName, in the same order; an ability key is grey
		// while the player has no point in that ability or in any ability of its family. The array
		// must be at least as long as Memory.InputsName.
		Color[] lockColor = new Color[]{ 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black, 
			Color.black,
			Color.black,
			(Cure.deObfuscate (Memory.boule) > 0) ? Color.black : Color.grey, 
			(Cure.deObfuscate (Memory.bouclier) > 0) ? Color.black : Color.grey,
			(Cure.deObfuscate (Memory.deflagration) > 0) ? Color.black : Color.grey,
			(Cure.deObfuscate (Memory.marcherMur) > 0) ? Color.black : Color.grey,
			(Cure.deObfuscate (Memory.kusanagi) > 0) ? Color.black : Color.grey,
			(Cure.deObfuscate (Memory.acierRenforce) > 0) ? Color.black : Color.grey,
			(Cure.deObfuscate (Memory.chakraVie) > 0) ? Color.black : Color.grey,
			((Cure.deObfuscate (Memory.changerObjet) > 0) || (Cure.deObfuscate (Memory.transformationAqueuse) > 0) || (Cure.deObfuscate (Memory.invisibleman) > 0) || (Cure.deObfuscate (Memory.resistanceExplosion) > 0) || (Cure.deObfuscate (Memory.multishoot) > 0)) ? Color.black : Color.grey,
			((Cure.deObfuscate (Memory.phoenix) > 0) || (Cure.deObfuscate (Memory.vague) > 0) || (Cure.deObfuscate (Memory.pieux) > 0) || (Cure.deObfuscate (Memory.teleportation) > 0) || (Cure.deObfuscate (Memory.tornade) > 0)) ? Color.black : Color.grey,
			((Cure.deObfuscate (Memory.kamiRaijin) > 0) || (Cure.deObfuscate (Memory.kamiSarutahiko) > 0) || (Cure.deObfuscate (Memory.kamiFujin) > 0) || (Cure.deObfuscate (Memory.kamiSusanoo) > 0) || (Cure.deObfuscate (Memory.kamiKagutsuchi) > 0)) ? Color.black : Color.grey,
			Color.black,
			Color.black,
			Color.black,
			Color.black,
			Color.black,
			Color.black,
			Color.black
		};
		
		for (int j = 0; j < Memory.InputsName.Length; j++) {
			skin.label.normal.textColor = lockColor [j];
			GUI.Label (new Rect (inputBordure, inputPage, 180, inputButton), Memory.Inputs [Memory.InputsName [j]].label);
			// The button of the input being captured is disabled, and unbound inputs are drawn
			// half transparent; the tooltip shows the input's description.
			GUI.enabled = Input2Detect != Memory.InputsName [j];
			GUI.color = (Memory.Inputs [Memory.InputsName [j]].keycode == KeyCode.None ? new Color (0f, 0f, 0f, 0.5f) : Color.white);
			if (GUI.Button (new Rect (185, inputPage, 115, inputButton - 2), new GUIContent (Memory.Inputs [Memory.InputsName [j]].name, Memory.Inputs [Memory.InputsName [j]].description))) {
				// Arms the capture that OnGUI completes on the next key or mouse press.
				Input2Detect = Memory.InputsName [j];
			}
			// Reset so later controls do not inherit the tint or the disabled state.
			GUI.color = Color.white;
			GUI.enabled = true;
			
			inputPage += inputButton;
		}
		GUI.EndScrollView ();
		
		GUI.EndGroup ();
	}
	
	/// <summary>
	/// Quality preset, field of view and depth of field settings.
	/// </summary>
	public virtual void QualityControl ()
	{
		GUI.Label (new Rect (43, 68, 318f, 40f), Memory._TEXTES [89], titre1Style);
		String qLib = Memory._TEXTES [90];
		
		float qNiveau = Memory.Quality;
		// Quality 0 means automatic: the engine's current level plus 0.6 is used for the label, so
		// engine level 2 gives 2.6, which falls in the band above 2.5 and reads _TEXTES[94].
		if (qNiveau <= 0.5)
			qNiveau = QualitySettings.GetQualityLevel () + 0.6f;
		
		if (qNiveau > 5.5) {
			qLib = Memory._TEXTES [91];
		} else if (qNiveau > 4.5) {
			qLib = Memory._TEXTES [92];
		} else if (qNiveau > 3.5) {
			qLib = Memory._TEXTES [93];
		} else if (qNiveau > 2.5) {
			qLib = Memory._TEXTES [94];
		} else if (qNiveau > 1.5) {
			qLib = Memory._TEXTES [95];
		}
		
		GUI.Label (new Rect (43f, 88f, 318f, 40f), Memory._TEXTES [96].Replace ("##QUALITE##", qLib) + (Memory.Quality <= 0.5 ? " (" + Memory._TEXTES [97] + ")" : ""));
		
		float oldData = Memory.Quality;		
		// Grid index 0 is automatic; indices 1 to 6 use the texts of the bands above, so index 2
		// gives _TEXTES[95], the band above 1.5.
		Memory.Quality = GUI.SelectionGrid (new Rect (43f, 128f, 318f, 280f), (int)Memory.Quality, new String[] { Memory._TEXTES [97], Memory._TEXTES [90], Memory._TEXTES [95], Memory._TEXTES [94], Memory._TEXTES [93], Memory._TEXTES [92], Memory._TEXTES [91] }, 1);
		// Grid steps are whole numbers, so any new choice passes the 0.5 test and is saved.
		if ((oldData != Memory.Quality) && (Mathf.Abs (oldData - Memory.Quality) > 0.5)) {
			PlayerPrefs.SetFloat ("nt_Quality", Memory.Quality);
		}
		
		int inputButton = 40;
		
		int inputPage = 410;
		GUI.Label (new Rect (43, inputPage, 318f, inputButton), Memory._TEXTES [437] + " ");
		
		oldData = Memory.GetFieldOfView ();		
		float fieldOfView;
		if (float.TryParse (GUI.TextField (new Rect (43, inputPage + 30, 70, inputButton), Memory.FieldOfView.ToString ("F2", CultureInfo.CurrentCulture)), out fieldOfView)) {
			Memory.FieldOfView = fieldOfView;
		}
		// The slider keeps the field of view within 50 to 100.
		Memory.FieldOfView = GUI.HorizontalSlider (new Rect (118, inputPage + 40, 235, inputButton), Memory.FieldOfView, 50, 100);
		
		if ((oldData != Memory.GetFieldOfView ()) && (Mathf.Abs (oldData - Memory.FieldOfView) > 0.05)) {
			PlayerPrefs.SetFloat ("nt_FieldOfView", Memory.GetFieldOfView());
		}
		
		// Depth of field is only offered from grid index 3 up; automatic mode hides it.
		if (Memory.Quality > 2.5) {
			bool old = Memory.DepthOfField;
			Memory.DepthOfField = GUI.Toggle (new Rect (43, inputPage + 75, 318, inputButton), Memory.DepthOfField, Memory._TEXTES [427]);
			if (old != Memory.DepthOfField) {
				PlayerPrefs.SetInt ("nt_dof", (Memory.DepthOfField ? 1 : 0));
			}
		}
	}
	
	/// <summary>
	/// Sound and music sliders, each from 0 to 1 and saved when a pass changes it by more than
	/// 0.01; OnGUI applies the music value to the listener.
	/// </summary>
	public virtual void VolumeControl ()
	{
		GUI.Label (new Rect (43, 68, 318f, 40f), Memory._TEXTES [98], titre1Style);
		
		float oldData = Memory.VolumeSonore;		
		Memory.VolumeSonore = GUI.HorizontalSlider (new Rect (43, 98, 318f, 40f), Memory.VolumeSonore, 0f, 1f);
		if ((oldData != Memory.VolumeSonore) && (Mathf.Abs (oldData - Memory.VolumeSonore) > 0.01)) {
			PlayerPrefs.SetFloat ("nt_VolumeSonore", Memory.VolumeSonore);
		}
		
		GUI.Label (new Rect (43, 130, 318f, 40f), Memory._TEXTES [99], titre1Style);
		
		oldData = Memory.VolumeMusique;		
		Memory.VolumeMusique = GUI.HorizontalSlider (new Rect (43, 160, 318f, 40f), Memory.VolumeMusique, 0f, 1f);
		if ((oldData != Memory.VolumeMusique) && (Mathf.Abs (oldData - Memory.VolumeMusique) > 0.01)) {
			PlayerPrefs.SetFloat ("nt_VolumeMusique", Memory.VolumeMusique);
		}
	}
	
	/// <summary>
	/// Credits page: role headings come from the text table and names are literal strings, in a 318
	/// × 500 scroll view.
	/// </summary>
	public virtual void ShowCredits ()
	{
		this.BeginPage ();
		
		GUILayout.Label (Memory._TEXTES [100], this.titreStyle);
		this.scrollCredits = GUILayout.BeginScrollView (this.scrollCredits, new GUILayoutOption[2] { GUILayout.Width (318f), GUILayout.Height (500f) });
		
		GUILayout.Label ("\n" + Memory._TEXTES [101], this.titre1Style);
		GUILayout.Label ("Contributor A, Contributor B, Contributor C, Contributor D, Contributor E, & Contributor F, Contributor G");

		GUILayout.Label (Memory._TEXTES [102], this.titre1Style);
		GUILayout.Label ("Contributor H & Contributor I");
		
		GUILayout.Label (Memory._TEXTES [103], this.titre1Style);
		GUILayout.Label ("Contributor J & Contributor K");
		
		GUILayout.Label (Memory._TEXTES [104], this.titre1Style);
		GUILayout.Label ("Contributor L");
		
		GUILayout.Label (Memory._TEXTES [105], this.titre1Style);
		GUILayout.Label ("Contributor M & Contributor N");
		
		GUILayout.Label (Memory._TEXTES [106], this.titre1Style);
		GUILayout.Label ("Contributor O, & Contributor P");
		
		GUILayout.Label (Memory._TEXTES [107], this.titre1Style);
		GUILayout.Label ("Contributor Q");
		
		GUILayout.Label (Memory._TEXTES [108], this.titre1Style);

		GUILayout.EndScrollView ();
		
		this.EndPage ();
	}
	
	/// <summary>
	/// Asks the server for a grade promotion and applies its reply.
	/// </summary>
	public virtual IEnumerator updateGrade ()
	{
		UnityWebRequest www = Request.updateGrade ();
		yield return Request.loadRequest (www);
		if (www.result == UnityWebRequest.Result.Success) {
			Request.getSID (www);
			try {
				// The reply is the new grade, capped at the last index of Memory.gradeLevel; text
				// that is not a number throws and is swallowed by the catch, leaving Memory
				// unchanged.
				int dan = Mathf.Min (Convert.ToInt32 (www.downloadHandler.text.Trim ()), Memory.gradeLevel.Length - 1);
				if (dan > 0) {
					this.gradeMesh.enabled = true;
					// Same atlas cell formula as in Start.
					this.gradeMesh.material.mainTextureOffset = new Vector2 (0.2f * (dan - 1) % 5f, 0.6666f - 0.33333f * Mathf.Floor ((dan - 1) / 5f));
				} else {
					this.gradeMesh.enabled = false;
				}

				// After the grade, every stat and ability allocation is set back to 0, so the
				// budgets computed by Capacite and Aptitude start over.
				Memory.grade = Cure.obfuscate (dan);
				Memory.vie = Cure.obfuscate (0);
				Memory.chakra = Cure.obfuscate (0);
				Memory.vitesse = Cure.obfuscate (0);
				Memory.force = Cure.obfuscate (0);
				Memory.transformationAqueuse = Cure.obfuscate (0);
				Memory.boule = Cure.obfuscate (0);
				Memory.doubleSaut = Cure.obfuscate (0);
				Memory.bouclier = Cure.obfuscate (0);
				Memory.marcherMur = Cure.obfuscate (0);
				Memory.deflagration = Cure.obfuscate (0);
				Memory.transformationAqueuse = Cure.obfuscate (0);
				Memory.changerObjet = Cure.obfuscate (0);
				Memory.multishoot = Cure.obfuscate (0);
				Memory.invisibleman = Cure.obfuscate (0);
				Memory.resistanceExplosion = Cure.obfuscate (0);
				Memory.phoenix = Cure.obfuscate (0);
				Memory.vague = Cure.obfuscate (0);
				Memory.tornade = Cure.obfuscate (0);
				Memory.teleportation = Cure.obfuscate (0);
				Memory.pieux = Cure.obfuscate (0);
				Memory.kusanagi = Cure.obfuscate (0);
				Memory.acierRenforce = Cure.obfuscate (0);
				Memory.chakraVie = Cure.obfuscate (0);
				Memory.kamiFujin = Cure.obfuscate (0);
				Memory.kamiRaijin = Cure.obfuscate (0);
				Memory.kamiSarutahiko = Cure.obfuscate (0);
				Memory.kamiSusanoo = Cure.obfuscate (0);
				Memory.kamiKagutsuchi = Cure.obfuscate (0);
			} catch (Exception) {				
			}
		}
		// Runs whether the request succeeded or not, so the "..." state always ends.
		www.Dispose ();
		this.isUpdatingGrade = false;
	}
	
	/// <summary>
	/// Upgrade page: player level and grade, three tabs for stats, abilities and appearance, and a
	/// save button that commits every staged change.
	/// </summary>
	public virtual void ShowUpdate ()
	{
		this.BeginPage ();
		
		Jutsu data = null;
		string[] classeE = Calculate.GetClasse (Memory.classe);
		// The second-to-last experience entry gives the experience that one grade is worth; the
		// list needs at least two entries.
		Jutsu levelUp = Memory.experienceLevel [Memory.experienceLevel.Count - 2];
		
		GUILayout.Label (Memory._TEXTES [109], this.titreStyle);
		GUILayout.Space (15f);
		
		// The experience value is stored encrypted and read through Cure.decryptAES.
		double xp = Convert.ToDouble (Cure.decryptAES (Memory.xp));
		int grade = (int)(Cure.deObfuscate (Memory.grade));
		
		Jutsu monNiveau = Calculate.GetNiveau (xp, grade);
		
		data = Calculate.GetNextNiveau (xp, grade);
		
		Texture gradeT = null;
		// Class icon; a class name not listed here leaves the icon null.
		switch (classeE [0]) {
			case "Katon":
				gradeT = katon;
				break;
			case "Suiton":
				gradeT = suiton;
				break;
			case "Doton":
				gradeT = doton;
				break;
			case "Futon":
				gradeT = fuuton;
				break;
			case "Raiton":
				gradeT = raiton;
				break;
		}
		
		GUILayout.BeginHorizontal ();
		GUILayout.Space (3f);
		GUILayout.Label (new GUIContent (gradeT, classeE [0]), new GUIStyle (), new GUILayoutOption[2] { GUILayout.Width (30f), GUILayout.Height (30f) });
		GUILayout.FlexibleSpace ();
		GUILayout.BeginVertical (new GUILayoutOption[1] { GUILayout.Width (250f) });
		
		GUILayout.Label (Cure.fromBase64 (Memory.login), this.titre1Style);
		// The tooltip shows the experience still needed: data.val1 minus the experience earned
		// within the current grade, that is xp minus grade × levelUp.val1.
		GUILayout.Label (new GUIContent (Memory._TEXTES [110].Replace ("##LEVEL##", monNiveau.niveau + "").Replace ("##NOM##", monNiveau.name), Memory._TEXTES [111].Replace ("##XP##", (data.val1 - (xp - (grade * levelUp.val1))) + "")));
		
		
		// With, for instance, levelUp.val1 = 1000, grade 1 and xp 2500, the experience within the
		// grade is 1500, over 1000, so the promotion button shows.
		if ((grade > 0) || ((xp - (grade * levelUp.val1)) > levelUp.val1)) {
			GUILayout.BeginHorizontal ();
			if (grade > 0) {
				GUILayout.Label (new GUIContent (Calculate.GetGrade (grade), grade + "° dan"));
			}
			
			// A promotion is offered only below the last grade, and it takes two clicks: "up",
			// then the confirm button that starts updateGrade.
			if ((grade < Memory.gradeLevel.Length) && ((xp - (grade * levelUp.val1)) > levelUp.val1)) {
				if (this.isUpdatingGrade) {
					GUILayout.Label ("...");
				} else if (this.isAskingUpdatingGrade) {
					if (GUILayout.Button (new GUIContent (Memory._TEXTES [329], Memory._TEXTES [468]))) {
						this.isAskingUpdatingGrade = false;
						this.isUpdatingGrade = true;
						Memory.DoCoroutine (this.updateGrade ());
					}
					
					if (GUILayout.Button (Memory._TEXTES [330])) {
						this.isAskingUpdatingGrade = false;
					}
				} else if (GUILayout.Button (new GUIContent ("up", Memory._TEXTES [363]))) {
					this.isAskingUpdatingGrade = true;
				}
			}
			
			GUILayout.EndHorizontal ();
		}
		
		
		GUILayout.EndVertical ();
		GUILayout.EndHorizontal ();
		
		GUILayout.Space (5f);
		this.toolbarUpdate = GUILayout.Toolbar (this.toolbarUpdate, new String[] { Memory._TEXTES [112], Memory._TEXTES [113], Memory._TEXTES [114] });
		
		switch (this.toolbarUpdate) {
			case 0:
				this.Capacite ();
				break;
			case 1:
				this.Aptitude ();
				break;
			case 2:
				this.Apparence ();
				break;
		}
		
		GUILayout.Space (5f);
		// A save reply is on screen; the button stays hidden until save returns to 0.
		if (this.save > 0) {
			if (this.save == 1) {
				GUI.Label (new Rect (43, 535f, 315f, 40f), Memory._TEXTES [115]);
			} else if (this.save == 2) {
				GUI.Label (new Rect (43f, 535f, 315f, 40f), Memory._TEXTES [116]);
			}
		} else if (Cure.deObfuscate (this.force) != 0 || Cure.deObfuscate (this.vitesse) != 0 || Cure.deObfuscate (this.vie) != 0 || Cure.deObfuscate (this.chakra) != 0 || Cure.deObfuscate (this.boule) != 0 || Cure.deObfuscate (this.doubleSaut) != 0 || Cure.deObfuscate (this.bouclier) != 0 || Cure.deObfuscate (this.marcherMur) != 0 || Cure.deObfuscate (this.deflagration) != 0 || Cure.deObfuscate (this.perso) != 0 || Cure.deObfuscate (this.perso2) != 0 || Cure.deObfuscate (this.perso3) != 0 || Cure.deObfuscate (this.kusanagi) != 0 || Cure.deObfuscate (this.acierRenforce) != 0 || Cure.deObfuscate (this.chakraVie) != 0 || Memory.masque != this.masque || Memory.detailMasque != this.detailMasque || Memory.couleurMasque != this.couleurMasque || Memory.costume != this.costume || Memory.detailCostume != this.detailCostume || Memory.couleurCostume != this.couleurCostume) {
			if (GUI.Button (new Rect (43, 535f, 315f, 32f), Memory._TEXTES [117])) {
				if (Cure.deObfuscate (this.force) != 0 || Cure.deObfuscate (this.vitesse) != 0 || Cure.deObfuscate (this.vie) != 0 || Cure.deObfuscate (this.chakra) != 0 || Cure.deObfuscate (this.boule) != 0 || Cure.deObfuscate (this.doubleSaut) != 0 || Cure.deObfuscate (this.bouclier) != 0 || Cure.deObfuscate (this.marcherMur) != 0 || Cure.deObfuscate (this.deflagration) != 0 || Cure.deObfuscate (this.perso) != 0 || Cure.deObfuscate (this.perso2) != 0 || Cure.deObfuscate (this.perso3) != 0 || Cure.deObfuscate (this.kusanagi) != 0 || Cure.deObfuscate (this.acierRenforce) != 0 || Cure.deObfuscate (this.chakraVie) != 0) {
					// Staged values may be negative, taking back points already in Memory.
					Memory.force = Cure.obfuscate (Cure.deObfuscate (Memory.force) + Cure.deObfuscate (this.force));
					Memory.vitesse = Cure.obfuscate (Cure.deObfuscate (Memory.vitesse) + Cure.deObfuscate (this.vitesse));
					Memory.vie = Cure.obfuscate (Cure.deObfuscate (Memory.vie) + Cure.deObfuscate (this.vie));
					Memory.chakra = Cure.obfuscate (Cure.deObfuscate (Memory.chakra) + Cure.deObfuscate (this.chakra));
					
					Memory.boule = Cure.obfuscate (Cure.deObfuscate (Memory.boule) + Cure.deObfuscate (this.boule));
					Memory.doubleSaut = Cure.obfuscate (Cure.deObfuscate (Memory.doubleSaut) + Cure.deObfuscate (this.doubleSaut));
					Memory.bouclier = Cure.obfuscate (Cure.deObfuscate (Memory.bouclier) + Cure.deObfuscate (this.bouclier));
					Memory.marcherMur = Cure.obfuscate (Cure.deObfuscate (Memory.marcherMur) + Cure.deObfuscate (this.marcherMur));
					Memory.deflagration = Cure.obfuscate (Cure.deObfuscate (Memory.deflagration) + Cure.deObfuscate (this.deflagration));
					Memory.kusanagi = Cure.obfuscate (Cure.deObfuscate (Memory.kusanagi) + Cure.deObfuscate (this.kusanagi));
					Memory.acierRenforce = Cure.obfuscate (Cure.deObfuscate (Memory.acierRenforce) + Cure.deObfuscate (this.acierRenforce));
					Memory.chakraVie = Cure.obfuscate (Cure.deObfuscate (Memory.chakraVie) + Cure.deObfuscate (this.chakraVie));
					
					// Each of perso, perso2 and perso3 is added to every ability of its family
					// whose first level entry's limit equals the class's second field, the same
					// test Aptitude uses to choose the row label.
					data = Memory.multishootLevel [0];
					if (classeE [1] == data.limit) {
						Memory.multishoot = Cure.obfuscate (Cure.deObfuscate (Memory.multishoot) + Cure.deObfuscate (this.perso));
					}
					data = Memory.invisiblemanLevel [0];
					if (classeE [1] == data.limit) {
						Memory.invisibleman = Cure.obfuscate (Cure.deObfuscate (Memory.invisibleman) + Cure.deObfuscate (this.perso));
					}
					data = Memory.resistanceExplosionLevel [0];
					if (classeE [1] == data.limit) {
						Memory.resistanceExplosion = Cure.obfuscate (Cure.deObfuscate (Memory.resistanceExplosion) + Cure.deObfuscate (this.perso));
					}
					data = Memory.transformationAqueuseLevel [0];
					if (classeE [1] == data.limit) {
						Memory.transformationAqueuse = Cure.obfuscate (Cure.deObfuscate (Memory.transformationAqueuse) + Cure.deObfuscate (this.perso));
					}
					data = Memory.changerObjetLevel [0];
					if (classeE [1] == data.limit) {
						Memory.changerObjet = Cure.obfuscate (Cure.deObfuscate (Memory.changerObjet) + Cure.deObfuscate (this.perso));
					}
					
					data = Memory.phoenixLevel [0];
					if (classeE [1] == data.limit) {
						Memory.phoenix = Cure.obfuscate (Cure.deObfuscate (Memory.phoenix) + Cure.deObfuscate (this.perso2));
					}
					data = Memory.vagueLevel [0];
					if (classeE [1] == data.limit) {
						Memory.vague = Cure.obfuscate (Cure.deObfuscate (Memory.vague) + Cure.deObfuscate (this.perso2));
					}
					data = Memory.pieuxLevel [0];
					if (classeE [1] == data.limit) {
						Memory.pieux = Cure.obfuscate (Cure.deObfuscate (Memory.pieux) + Cure.deObfuscate (this.perso2));
					}
					data = Memory.teleportationLevel [0];
					if (classeE [1] == data.limit) {
						Memory.teleportation = Cure.obfuscate (Cure.deObfuscate (Memory.teleportation) + Cure.deObfuscate (this.perso2));
					}
					data = Memory.tornadeLevel [0];
					if (classeE [1] == data.limit) {
						Memory.tornade = Cure.obfuscate (Cure.deObfuscate (Memory.tornade) + Cure.deObfuscate (this.perso2));
					}	
					
					data = Memory.kamiFujinLevel [0];
					if (classeE [1] == data.limit) {
						Memory.kamiFujin = Cure.obfuscate (Cure.deObfuscate (Memory.kamiFujin) + Cure.deObfuscate (this.perso3));
					}
					data = Memory.kamiRaijinLevel [0];
					if (classeE [1] == data.limit) {
						Memory.kamiRaijin = Cure.obfuscate (Cure.deObfuscate (Memory.kamiRaijin) + Cure.deObfuscate (this.perso3));
					}
					data = Memory.kamiSarutahikoLevel [0];
					if (classeE [1] == data.limit) {
						Memory.kamiSarutahiko = Cure.obfuscate (Cure.deObfuscate (Memory.kamiSarutahiko) + Cure.deObfuscate (this.perso3));
					}
					data = Memory.kamiSusanooLevel [0];
					if (classeE [1] == data.limit) {
						Memory.kamiSusanoo = Cure.obfuscate (Cure.deObfuscate (Memory.kamiSusanoo) + Cure.deObfuscate (this.perso3));
					}
					data = Memory.kamiKagutsuchiLevel [0];
					if (classeE [1] == data.limit) {
						Memory.kamiKagutsuchi = Cure.obfuscate (Cure.deObfuscate (Memory.kamiKagutsuchi) + Cure.deObfuscate (this.perso3));
					}
					
					// Staged values go back to 0 after the commit so the same points are not added
					// twice.
					force = Cure.obfuscate (0);
					vitesse = Cure.obfuscate (0);
					vie = Cure.obfuscate (0);
					chakra = Cure.obfuscate (0);
					boule = Cure.obfuscate (0);
					doubleSaut = Cure.obfuscate (0);
					bouclier = Cure.obfuscate (0);
					marcherMur = Cure.obfuscate (0);
					deflagration = Cure.obfuscate (0);
					perso = Cure.obfuscate (0);
					perso2 = Cure.obfuscate (0);
					perso3 = Cure.obfuscate (0);
					kusanagi = Cure.obfuscate (0);
					acierRenforce = Cure.obfuscate (0);
					chakraVie = Cure.obfuscate (0);
					
					// saveLevels reports to the player through the save field.
					Memory.DoCoroutine (saveLevels ());
				}
				
				// Appearance is committed and saved separately, so one click may start both
				// requests.
				if (Memory.masque != this.masque || Memory.detailMasque != this.detailMasque || Memory.couleurMasque != this.couleurMasque || Memory.costume != this.costume || Memory.detailCostume != this.detailCostume || Memory.couleurCostume != this.couleurCostume) {
					Memory.masque = this.masque;
					Memory.costume = this.costume;
					
					Memory.detailMasque = this.detailMasque;
					Memory.couleurMasque = this.couleurMasque;
					
					Memory.detailCostume = this.detailCostume;
					Memory.couleurCostume = this.couleurCostume;
					
					Memory.DoCoroutine (saveSkins ());
				}
			}
		}
		
		this.EndPage ();
	}
	
	/// <summary>
	/// Bonus page with two tabs: achievements and rewards.
	/// </summary>
	public virtual void ShowBonus ()
	{
		this.BeginPage ();
		GUILayout.Label ("Bonus", this.titreStyle);
		GUILayout.Space (20f);
		
		this.toolbarBonus = GUILayout.Toolbar (this.toolbarBonus, new String[] { Memory._TEXTES [118], Memory._TEXTES [119] });
		
		switch (this.toolbarBonus) {
			case 0:
				this.Accomplissement ();
				break;
			case 1:
				this.Recompense ();
				break;
		}
		
		this.EndPage ();
	}
	
	/// <summary>
	/// Achievement list; Memory.accomplissement is a string with one character per achievement, '1'
	/// meaning unlocked.
	/// </summary>
	public virtual void Accomplissement ()
	{
		int nb = 0, i = 0;
		for (i = 0; i < Memory.accomplissement.Length; i++) {
			if (Memory.accomplissement [i] == '1') {
				nb++;
			}
		}
		
		GUILayout.Space (5f);
		GUILayout.BeginHorizontal ();
		// Share unlocked, rounded: 7 of 20 gives 35%.
		GUILayout.Label (Mathf.RoundToInt ((float)nb / (float)Memory.accomplissementName.Length * 100) + "%", this.ArialBIStyle, new GUILayoutOption[] { GUILayout.Width (75f) });
		GUILayout.Label (Memory._TEXTES [120].Replace ("##NUM##", nb + "").Replace ("##TOTAL##", Memory.accomplissementName.Length + ""));
		GUILayout.EndHorizontal ();
		GUILayout.Space (3f);
		
		this.scrollPositionAccomplissement = GUILayout.BeginScrollView (this.scrollPositionAccomplissement, new GUILayoutOption[] { GUILayout.Width (318f), GUILayout.Height (395f) });
		GUIStyle centeredCenterStyle = new GUIStyle ();
		
		i = 0;
		foreach (string nom in Memory.accomplissementName) {
			GUILayout.BeginHorizontal ();
			// The same index reads the flag string and the description list, so both need at least
			// as many entries as there are names; unlocked rows also show the description.
			if (Memory.accomplissement [i] == '1') {
				GUILayout.Label (this.textChecked, centeredCenterStyle, new GUILayoutOption[] { GUILayout.Width (35f), GUILayout.Height (33f) });
				GUILayout.FlexibleSpace ();
				GUILayout.BeginVertical ();
				GUILayout.Label (nom, this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
				GUILayout.Label (Memory.accomplissementDescription [i], new GUILayoutOption[] { GUILayout.Width (260f) });
				GUILayout.EndVertical ();
			} else {
				GUILayout.Label (this.textUnchecked, centeredCenterStyle, new GUILayoutOption[] { GUILayout.Width (25f), GUILayout.Height (32f) });
				GUILayout.FlexibleSpace ();
				GUILayout.Label (nom, this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
			}
			GUILayout.EndHorizontal ();
			GUILayout.Space (3f);
			i++;
		}
		
		GUILayout.EndScrollView ();
	}
	
	public virtual void Recompense ()
	{
		GUILayout.Space (5f);
		GUILayout.Label (Memory._TEXTES [121].Replace ("##NUMASSASSINNAT##", Cure.deObfuscate (Memory.assassinnat) + "").Replace ("##NUMCOURSE##", Cure.deObfuscate (Memory.course) + ""));
		GUILayout.Space (5f);
		
		GUIStyle rightCenterStyle = new GUIStyle ();
		
		GUILayout.Label (Memory._TEXTES [122], this.titre1Style);
		GUILayout.Space (3f);
		// The 25 and 40 tiers match the +5 shown on force in Capacite and on speed and wall-walk,
		// and the thresholds ShowMenu tests before it allows play.
		if (Cure.deObfuscate (Memory.assassinnat) >= 25) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (this.cloack, rightCenterStyle, new GUILayoutOption[] { GUILayout.Width (40f), GUILayout.Height (40f) });
			GUILayout.FlexibleSpace ();
			GUILayout.BeginVertical ();
			GUILayout.Label (new GUIContent (Memory._TEXTES [123], Memory._TEXTES [124]), this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
			GUILayout.Label (Memory._TEXTES [125], new GUILayoutOption[] { GUILayout.Width (135f) });
			GUILayout.EndVertical ();
			GUILayout.EndHorizontal ();
		} else if (Cure.deObfuscate (Memory.assassinnat) >= 10) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (this.cloack, rightCenterStyle, new GUILayoutOption[] { GUILayout.Width (40f), GUILayout.Height (40f) });
			GUILayout.FlexibleSpace ();
			GUILayout.Label (new GUIContent (Memory._TEXTES [126], Memory._TEXTES [127]), this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
			GUILayout.EndHorizontal ();
		} else if (Cure.deObfuscate (Memory.assassinnat) >= 3) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (this.cloack, rightCenterStyle, new GUILayoutOption[] { GUILayout.Width (40f), GUILayout.Height (40f) });
			GUILayout.FlexibleSpace ();
			GUILayout.Label (new GUIContent (Memory._TEXTES [128], Memory._TEXTES [129]), this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
			GUILayout.EndHorizontal ();
		} else {
			GUILayout.Label (Memory._TEXTES [130]);
		}
		GUILayout.Space (5f);
		GUILayout.Label (Memory._TEXTES [131], this.titre1Style);
		GUILayout.Space (3f);
		if (Cure.deObfuscate (Memory.course) >= 40) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (this.boots, rightCenterStyle, new GUILayoutOption[] { GUILayout.Width (40f), GUILayout.Height (40f) });
			GUILayout.FlexibleSpace ();
			GUILayout.BeginVertical ();
			GUILayout.Label (new GUIContent (Memory._TEXTES [132], Memory._TEXTES [133]), this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
			GUILayout.Label (Memory._TEXTES [134], new GUILayoutOption[] { GUILayout.Width (135f) });
			GUILayout.EndVertical ();
			GUILayout.EndHorizontal ();
		} else if (Cure.deObfuscate (Memory.course) >= 15) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (this.boots, rightCenterStyle, new GUILayoutOption[] { GUILayout.Width (40f), GUILayout.Height (40f) });
			GUILayout.FlexibleSpace ();
			GUILayout.Label (new GUIContent (Memory._TEXTES [135], Memory._TEXTES [136]), this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
			GUILayout.EndHorizontal ();
		} else if (Cure.deObfuscate (Memory.course) >= 5) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (this.boots, rightCenterStyle, new GUILayoutOption[] { GUILayout.Width (40f), GUILayout.Height (40f) });
			GUILayout.FlexibleSpace ();
			GUILayout.Label (new GUIContent (Memory._TEXTES [137], Memory._TEXTES [138]), this.titre1Style, new GUILayoutOption[] { GUILayout.Width (260f) });
			GUILayout.EndHorizontal ();
		} else {
			GUILayout.Label (Memory._TEXTES [139]);
		}
	}
	
	/// <summary>
	/// Sends the saved levels and shows the reply for 5 seconds.
	/// </summary>
	public virtual IEnumerator saveLevels ()
	{
		UnityWebRequest www = Request.saveLevels ();
		yield return Request.loadRequest (www);
		if (www.result == UnityWebRequest.Result.Success) {
			Request.getSID (www);
			try {
				// "1" means success (1); any other text gives 2; a failed request leaves save at
				// 0.
				this.save = (www.downloadHandler.text.Trim () == "1" ? 1 : 2);
			} catch (Exception) {
			}
		}
		www.Dispose ();
		yield return new WaitForSeconds (5.0f);
		this.save = 0;
	}
	
	/// <summary>
	/// Sends the saved appearance, then reloads it onto the preview model from Memory.
	/// </summary>
	public virtual IEnumerator saveSkins ()
	{
		UnityWebRequest www = Request.saveSkins ();
		yield return Request.loadRequest (www);
		if (www.result == UnityWebRequest.Result.Success) {
			Request.getSID (www);
			try {
				this.save = (www.downloadHandler.text.Trim () == "1" ? 1 : 2);
			} catch (Exception) {
			}
		}
		www.Dispose ();
		// Copies Memory's appearance back into the staged indices and reapplies it to the model.
		StartCoroutine (this.initCostumeData ());
		yield return new WaitForSeconds (5.0f);
		this.save = 0;
	}
	
	/// <summary>
	/// Stats tab: the player adds or removes points on force, speed, life and chakra within a
	/// budget that grows with level.
	/// </summary>
	public virtual void Capacite ()
	{
		if (this.force == "") {
			this.force = Cure.obfuscate (0);
		}
		if (this.vitesse == "") {
			this.vitesse = Cure.obfuscate (0);
		}
		if (this.vie == "") {
			this.vie = Cure.obfuscate (0);
		}
		if (this.chakra == "") {
			this.chakra = Cure.obfuscate (0);
		}
		
		int niveau = Calculate.GetNiveau (Convert.ToDouble (Cure.decryptAES (Memory.xp)), (int)(Cure.deObfuscate (Memory.grade))).niveau;
		// Budget = levelUpCapaciteD + levelUpCapacite × level − points already in Memory; with 5,
		// 2, level 10 and 20 saved points, 5 remain.
		int total = (int)(Memory.levelUpCapaciteD + Memory.levelUpCapacite * niveau - (Cure.deObfuscate (Memory.force) + Cure.deObfuscate (Memory.vitesse) + Cure.deObfuscate (Memory.vie) + Cure.deObfuscate (Memory.chakra)));
		
		// Remaining = budget − staged points, so in that case staging 2 on force leaves 3.
		pointsCapacitesRestants = Cure.obfuscate (total - Cure.deObfuscate (this.force) - Cure.deObfuscate (this.vitesse) - Cure.deObfuscate (this.vie) - Cure.deObfuscate (this.chakra));
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		GUILayout.Label (new GUIContent (Memory._TEXTES [140], Memory._TEXTES [141]), new GUILayoutOption[] { GUILayout.Width (200f) });
		
		// "-" stays enabled while saved plus staged is above 0, so saved points can be taken back
		// down to zero.
		GUI.enabled = ((Cure.deObfuscate (Memory.force) + Cure.deObfuscate (this.force)) > 0);
		if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
			// Press timing shared by every +/- button: a press acts at once and waits 0.5 seconds,
			// then a held button acts every 0.03 seconds until release.
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if ((Cure.deObfuscate (Memory.force) + Cure.deObfuscate (this.force)) > 0)
					this.force = Cure.obfuscate (Cure.deObfuscate (this.force) - 1);
			}
		}
		GUI.enabled = true;
		
		// Shows 5 extra force points, with a tooltip, once assassinnat reaches 25; the bonus is
		// display only and is not stored.
		GUILayout.Label (new GUIContent ((Cure.deObfuscate (Memory.force) + ((Cure.deObfuscate (Memory.assassinnat) >= 25) ? 5 : 0) + Cure.deObfuscate (this.force)) + "", (Cure.deObfuscate (Memory.assassinnat) >= 25) ? Memory._TEXTES [142] : ""), this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
		
		
		// "+" needs at least one remaining point; the same test is checked again before the
		// increment.
		GUI.enabled = (Cure.deObfuscate (this.pointsCapacitesRestants) > 0);
		if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if (Cure.deObfuscate (this.pointsCapacitesRestants) > 0)
					this.force = Cure.obfuscate (Cure.deObfuscate (this.force) + 1);
			}
		}
		GUI.enabled = true;
		
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		GUILayout.Label (new GUIContent (Memory._TEXTES [143], Memory._TEXTES [144]), new GUILayoutOption[] { GUILayout.Width (200f) });
		
		GUI.enabled = ((Cure.deObfuscate (Memory.vitesse) + Cure.deObfuscate (this.vitesse)) > 0);
		if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if ((Cure.deObfuscate (Memory.vitesse) + Cure.deObfuscate (this.vitesse)) > 0)
					this.vitesse = Cure.obfuscate (Cure.deObfuscate (this.vitesse) - 1);
			}
		}
		GUI.enabled = true;
		
		// Speed shows 5 extra points once course reaches 40.
		GUILayout.Label (new GUIContent ((Cure.deObfuscate (Memory.vitesse) + Cure.deObfuscate (this.vitesse) + ((Cure.deObfuscate (Memory.course) >= 40) ? 5 : 0)) + "", (Cure.deObfuscate (Memory.course) >= 40) ? Memory._TEXTES [145] : ""), this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
		
		GUI.enabled = (Cure.deObfuscate (this.pointsCapacitesRestants) > 0);
		if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if (Cure.deObfuscate (this.pointsCapacitesRestants) > 0)
					this.vitesse = Cure.obfuscate (Cure.deObfuscate (this.vitesse) + 1);
			}
		}
		GUI.enabled = true;
		
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		GUILayout.Label (new GUIContent (Memory._TEXTES [146], Memory._TEXTES [147]), new GUILayoutOption[] { GUILayout.Width (200f) });
		
		GUI.enabled = ((Cure.deObfuscate (Memory.vie) + Cure.deObfuscate (this.vie)) > 0);
		if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if ((Cure.deObfuscate (Memory.vie) + Cure.deObfuscate (this.vie)) > 0)
					this.vie = Cure.obfuscate (Cure.deObfuscate (this.vie) - 1);
			}
		}
		GUI.enabled = true;
		
		GUILayout.Label ((Cure.deObfuscate (Memory.vie) + Cure.deObfuscate (this.vie)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
		
		GUI.enabled = (Cure.deObfuscate (this.pointsCapacitesRestants) > 0);
		if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if (Cure.deObfuscate (this.pointsCapacitesRestants) > 0)
					this.vie = Cure.obfuscate (Cure.deObfuscate (this.vie) + 1);
			}
		}
		GUI.enabled = true;
		
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		GUILayout.Label (new GUIContent (Memory._TEXTES [148], Memory._TEXTES [149]), new GUILayoutOption[] { GUILayout.Width (200f) });
		
		GUI.enabled = ((Cure.deObfuscate (Memory.chakra) + Cure.deObfuscate (this.chakra)) > 0);
		if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if ((Cure.deObfuscate (Memory.chakra) + Cure.deObfuscate (this.chakra)) > 0)
					this.chakra = Cure.obfuscate (Cure.deObfuscate (this.chakra) - 1);
			}
		}
		GUI.enabled = true;
		
		GUILayout.Label ((Cure.deObfuscate (Memory.chakra) + Cure.deObfuscate (this.chakra)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
		
		GUI.enabled = (Cure.deObfuscate (this.pointsCapacitesRestants) > 0);
		if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
			if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
				if (this.lastTimeChange == -1) {
					this.lastTimeChange = Time.time + 0.5f;
				} else {
					this.lastTimeChange = Time.time + 0.03f;
				}
				if (Cure.deObfuscate (this.pointsCapacitesRestants) > 0)
					this.chakra = Cure.obfuscate (Cure.deObfuscate (this.chakra) + 1);
			}
		}
		GUI.enabled = true;
		
		GUILayout.EndHorizontal ();
		
		GUILayout.Space (5f);
		// Remaining stat points, put into _TEXTES[150] for ##RESTANT##.
		GUILayout.Label (Memory._TEXTES [150].Replace ("##RESTANT##", Cure.deObfuscate (this.pointsCapacitesRestants) + ""));
	}
	
	/// <summary>
	/// Abilities tab: each row offers +/- once the player's level reaches the ability's first level
	/// entry, within a shared budget.
	/// </summary>
	public virtual void Aptitude ()
	{
		int niveauRequis = 0;
		if (this.boule == "") {
			this.boule = Cure.obfuscate (0);
		}
		if (this.doubleSaut == "") {
			this.doubleSaut = Cure.obfuscate (0);
		}
		if (this.bouclier == "") {
			this.bouclier = Cure.obfuscate (0);
		}
		if (this.marcherMur == "") {
			this.marcherMur = Cure.obfuscate (0);
		}
		if (this.deflagration == "") {
			this.deflagration = Cure.obfuscate (0);
		}
		if (this.perso == "") {
			this.perso = Cure.obfuscate (0);
		}
		if (this.perso2 == "") {
			this.perso2 = Cure.obfuscate (0);
		}
		if (this.perso3 == "") {
			this.perso3 = Cure.obfuscate (0);
		}
		if (this.kusanagi == "") {
			this.kusanagi = Cure.obfuscate (0);
		}
		if (this.chakraVie == "") {
			this.chakraVie = Cure.obfuscate (0);
		}
		if (this.acierRenforce == "") {
			this.acierRenforce = Cure.obfuscate (0);
		}
		
		Jutsu monNiveau = Calculate.GetNiveau (Convert.ToDouble (Cure.decryptAES (Memory.xp)), (int)(Cure.deObfuscate (Memory.grade)));
		string[] classeE = Calculate.GetClasse (Memory.classe);
		int niveauMaxJutsu = 0;
		int niveauJoueur = monNiveau.niveau;
		Jutsu data = null;
		// Budget = levelUpAptitudeD + levelUpAptitude × level − every ability point already in
		// Memory, all five families included.
		int total = (int)(Memory.levelUpAptitudeD + Memory.levelUpAptitude * niveauJoueur - Cure.deObfuscate (Memory.boule) - Cure.deObfuscate (Memory.doubleSaut) - Cure.deObfuscate (Memory.bouclier) - Cure.deObfuscate (Memory.marcherMur) - Cure.deObfuscate (Memory.deflagration) - Cure.deObfuscate (Memory.changerObjet) - Cure.deObfuscate (Memory.multishoot) - Cure.deObfuscate (Memory.invisibleman) - Cure.deObfuscate (Memory.resistanceExplosion) - Cure.deObfuscate (Memory.transformationAqueuse) - Cure.deObfuscate (Memory.phoenix) - Cure.deObfuscate (Memory.vague) - Cure.deObfuscate (Memory.pieux) - Cure.deObfuscate (Memory.teleportation) - Cure.deObfuscate (Memory.tornade) - Cure.deObfuscate (Memory.kusanagi) - Cure.deObfuscate (Memory.chakraVie) - Cure.deObfuscate (Memory.acierRenforce) - Cure.deObfuscate (Memory.kamiFujin) - Cure.deObfuscate (Memory.kamiRaijin) - Cure.deObfuscate (Memory.kamiSarutahiko) - Cure.deObfuscate (Memory.kamiSusanoo) - Cure.deObfuscate (Memory.kamiKagutsuchi));
		
		// Only eleven staged values exist: the three family slots perso, perso2 and perso3 each
		// stand for whichever ability of that family the class has.
		pointsAptitudesRestants = Cure.obfuscate (total - Cure.deObfuscate (this.boule) - Cure.deObfuscate (this.doubleSaut) - Cure.deObfuscate (this.bouclier) - Cure.deObfuscate (this.marcherMur) - Cure.deObfuscate (this.deflagration) - Cure.deObfuscate (this.perso) - Cure.deObfuscate (this.perso2) - Cure.deObfuscate (this.perso3) - Cure.deObfuscate (this.kusanagi) - Cure.deObfuscate (this.acierRenforce) - Cure.deObfuscate (this.chakraVie));
		
		this.scrollPositionA = GUILayout.BeginScrollView (this.scrollPositionA, new GUILayoutOption[] { GUILayout.Width (313f), GUILayout.Height (280f) });
		// Hint shown up to level 45.
		if (niveauJoueur <= 45) {
			GUILayout.Label (new GUIContent (Memory._TEXTES [385], Memory._TEXTES [386]), new GUILayoutOption[] { GUILayout.Width (160f) });
		}
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		// The first level entry gives the required player level; the last one gives the highest
		// rank.
		data = Memory.bouleLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [151], Memory._TEXTES [152].Replace ("##TOUCHE##", Memory.Inputs ["boule"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.boule) + Cure.deObfuscate (this.boule)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.boule) + Cure.deObfuscate (this.boule)) > 0)
						this.boule = Cure.obfuscate (Cure.deObfuscate (this.boule) - 1);
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((Cure.deObfuscate (Memory.boule) + Cure.deObfuscate (this.boule)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.bouleLevel [Memory.bouleLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			// "+" is enabled only while the total stays below the rank in the last level entry;
			// the increment itself also requires the total to stay under 30.
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.boule) + Cure.deObfuscate (this.boule))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.boule) + Cure.deObfuscate (this.boule) < 30))
						this.boule = Cure.obfuscate (Cure.deObfuscate (this.boule) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			// Below the required level a blank label takes the button's place, keeping the row
			// layout.
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		data = Memory.doubleSautLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [153], Memory._TEXTES [154].Replace ("##TOUCHE##", Memory.Inputs ["sauter"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.doubleSaut) + Cure.deObfuscate (this.doubleSaut)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.doubleSaut) + Cure.deObfuscate (this.doubleSaut)) > 0)
						this.doubleSaut = Cure.obfuscate (Cure.deObfuscate (this.doubleSaut) - 1);
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((Cure.deObfuscate (Memory.doubleSaut) + Cure.deObfuscate (this.doubleSaut)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.doubleSautLevel [Memory.doubleSautLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.doubleSaut) + Cure.deObfuscate (this.doubleSaut))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.doubleSaut) + Cure.deObfuscate (this.doubleSaut) < 30))
						this.doubleSaut = Cure.obfuscate (Cure.deObfuscate (this.doubleSaut) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		data = Memory.bouclierLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [155], Memory._TEXTES [156].Replace ("##TOUCHE##", Memory.Inputs ["bouclier"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.bouclier) + Cure.deObfuscate (this.bouclier)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.bouclier) + Cure.deObfuscate (this.bouclier)) > 0)
						this.bouclier = Cure.obfuscate (Cure.deObfuscate (this.bouclier) - 1);
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((Cure.deObfuscate (Memory.bouclier) + Cure.deObfuscate (this.bouclier)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.bouclierLevel [Memory.bouclierLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.bouclier) + Cure.deObfuscate (this.bouclier))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.bouclier) + Cure.deObfuscate (this.bouclier) < 30))
						this.bouclier = Cure.obfuscate (Cure.deObfuscate (this.bouclier) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		data = Memory.marcherMurLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [157], Memory._TEXTES [158].Replace ("##TOUCHE##", Memory.Inputs ["wallwalk"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.marcherMur) + Cure.deObfuscate (this.marcherMur)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.marcherMur) + Cure.deObfuscate (this.marcherMur)) > 0)
						this.marcherMur = Cure.obfuscate (Cure.deObfuscate (this.marcherMur) - 1);
				}
			}
			GUI.enabled = true;
			
			// Wall-walk shows 5 extra points once course reaches 40, like speed.
			GUILayout.Label (new GUIContent ((Cure.deObfuscate (Memory.marcherMur) + ((Cure.deObfuscate (Memory.course) >= 40) ? 5 : 0) + Cure.deObfuscate (this.marcherMur)) + "", (Cure.deObfuscate (Memory.course) >= 40) ? Memory._TEXTES [159] : ""), this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.marcherMurLevel [Memory.marcherMurLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.marcherMur) + Cure.deObfuscate (this.marcherMur))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.marcherMur) + Cure.deObfuscate (this.marcherMur) < 30))
						this.marcherMur = Cure.obfuscate (Cure.deObfuscate (this.marcherMur) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		data = Memory.acierRenforceLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [347], Memory._TEXTES [352].Replace ("##TOUCHE##", Memory.Inputs ["acierRenforce"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.acierRenforce) + Cure.deObfuscate (this.acierRenforce)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.acierRenforce) + Cure.deObfuscate (this.acierRenforce)) > 0)
						this.acierRenforce = Cure.obfuscate (Cure.deObfuscate (this.acierRenforce) - 1);
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((Cure.deObfuscate (Memory.acierRenforce) + Cure.deObfuscate (this.acierRenforce)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.acierRenforceLevel [Memory.acierRenforceLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.acierRenforce) + Cure.deObfuscate (this.acierRenforce))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.acierRenforce) + Cure.deObfuscate (this.acierRenforce) < 30))
						this.acierRenforce = Cure.obfuscate (Cure.deObfuscate (this.acierRenforce) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		data = Memory.deflagrationLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [160], Memory._TEXTES [161].Replace ("##TOUCHE##", Memory.Inputs ["deflagration"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.deflagration) + Cure.deObfuscate (this.deflagration)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.deflagration) + Cure.deObfuscate (this.deflagration)) > 0)
						this.deflagration = Cure.obfuscate (Cure.deObfuscate (this.deflagration) - 1);
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((Cure.deObfuscate (Memory.deflagration) + Cure.deObfuscate (this.deflagration)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.deflagrationLevel [Memory.deflagrationLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.deflagration) + Cure.deObfuscate (this.deflagration))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.deflagration) + Cure.deObfuscate (this.deflagration) < 30))
						this.deflagration = Cure.obfuscate (Cure.deObfuscate (this.deflagration) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		data = Memory.chakraVieLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [349], Memory._TEXTES [353].Replace ("##TOUCHE##", Memory.Inputs ["chakraVie"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.chakraVie) + Cure.deObfuscate (this.chakraVie)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.chakraVie) + Cure.deObfuscate (this.chakraVie)) > 0)
						this.chakraVie = Cure.obfuscate (Cure.deObfuscate (this.chakraVie) - 1);
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((Cure.deObfuscate (Memory.chakraVie) + Cure.deObfuscate (this.chakraVie)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.chakraVieLevel [Memory.chakraVieLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.chakraVie) + Cure.deObfuscate (this.chakraVie))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.chakraVie) + Cure.deObfuscate (this.chakraVie) < 30))
						this.chakraVie = Cure.obfuscate (Cure.deObfuscate (this.chakraVie) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		
		GUIContent t = null;
		int jutsuAct = 0;
		int jutsuMax = 0;
		// Picks the class's ability from five candidates by comparing each first level entry's
		// limit with the class's second field; if several match the last wins, and if none match
		// jutsuAct and jutsuMax stay 0 so "+" stays disabled, while niveauRequis keeps the
		// previous row's value.
		data = Memory.multishootLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [162], Memory._TEXTES [163].Replace ("##TOUCHE##", Memory.Inputs ["special"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.multishoot));
			data = Memory.multishootLevel [Memory.multishootLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.invisiblemanLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [164], Memory._TEXTES [165].Replace ("##TOUCHE##", Memory.Inputs ["special"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.invisibleman));
			data = Memory.invisiblemanLevel [Memory.invisiblemanLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.resistanceExplosionLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [166], Memory._TEXTES [167].Replace ("##TOUCHE##", Memory.Inputs ["special"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.resistanceExplosion));
			data = Memory.resistanceExplosionLevel [Memory.resistanceExplosionLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.transformationAqueuseLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [168], Memory._TEXTES [169].Replace ("##TOUCHE##", Memory.Inputs ["special"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.transformationAqueuse));
			data = Memory.transformationAqueuseLevel [Memory.transformationAqueuseLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.changerObjetLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [170], Memory._TEXTES [171].Replace ("##TOUCHE##", Memory.Inputs ["special"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.changerObjet));
			data = Memory.changerObjetLevel [Memory.changerObjetLevel.Count - 1];
			jutsuMax = data.niveau;
		}

		GUILayout.Label (t, new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			// Family rows use jutsuAct, the saved rank of the chosen ability, with perso as its
			// staged change.
			GUI.enabled = ((jutsuAct + Cure.deObfuscate (this.perso) > 0));
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if (jutsuAct + Cure.deObfuscate (this.perso) > 0) {
						this.perso = Cure.obfuscate (Cure.deObfuscate (this.perso) - 1);
					}
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((jutsuAct + Cure.deObfuscate (this.perso)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (jutsuMax > (jutsuAct + Cure.deObfuscate (this.perso))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (jutsuAct + Cure.deObfuscate (this.perso) < 30)) {
						this.perso = Cure.obfuscate (Cure.deObfuscate (this.perso) + 1);
					}
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		// Second family slot, chosen the same way; t, jutsuAct and jutsuMax are not reset, so a
		// class without a match here reuses the values of the row above.
		data = Memory.phoenixLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [172], Memory._TEXTES [173].Replace ("##TOUCHE##", Memory.Inputs ["special2"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.phoenix));
			data = Memory.phoenixLevel [Memory.phoenixLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.vagueLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [174], Memory._TEXTES [175].Replace ("##TOUCHE##", Memory.Inputs ["special2"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.vague));
			data = Memory.vagueLevel [Memory.vagueLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.pieuxLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [176], Memory._TEXTES [177].Replace ("##TOUCHE##", Memory.Inputs ["special2"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.pieux));
			data = Memory.pieuxLevel [Memory.pieuxLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.teleportationLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [13], Memory._TEXTES [178].Replace ("##TOUCHE##", Memory.Inputs ["special2"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.teleportation));
			data = Memory.teleportationLevel [Memory.teleportationLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.tornadeLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [179], Memory._TEXTES [180].Replace ("##TOUCHE##", Memory.Inputs ["special2"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.tornade));
			data = Memory.tornadeLevel [Memory.tornadeLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		GUILayout.Label (t, new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((jutsuAct + Cure.deObfuscate (this.perso2) > 0));
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if (jutsuAct + Cure.deObfuscate (this.perso2) > 0) {
						this.perso2 = Cure.obfuscate (Cure.deObfuscate (this.perso2) - 1);
					}
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((jutsuAct + Cure.deObfuscate (this.perso2)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (jutsuMax > (jutsuAct + Cure.deObfuscate (this.perso2))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (jutsuAct + Cure.deObfuscate (this.perso2) < 30)) {
						this.perso2 = Cure.obfuscate (Cure.deObfuscate (this.perso2) + 1);
					}
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		data = Memory.kusanagiLevel [0];
		niveauRequis = data.niveau;
		GUILayout.Label (new GUIContent (Memory._TEXTES [345], Memory._TEXTES [351].Replace ("##TOUCHE##", Memory.Inputs ["kusanagi"].description).Replace ("##LEVEL##", niveauRequis + "")), new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((Cure.deObfuscate (Memory.kusanagi) + Cure.deObfuscate (this.kusanagi)) > 0);
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (Memory.kusanagi) + Cure.deObfuscate (this.kusanagi)) > 0)
						this.kusanagi = Cure.obfuscate (Cure.deObfuscate (this.kusanagi) - 1);
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((Cure.deObfuscate (Memory.kusanagi) + Cure.deObfuscate (this.kusanagi)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			data = Memory.kusanagiLevel [Memory.kusanagiLevel.Count - 1];
			niveauMaxJutsu = data.niveau;
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (niveauMaxJutsu > (Cure.deObfuscate (Memory.kusanagi) + Cure.deObfuscate (this.kusanagi))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (Cure.deObfuscate (Memory.kusanagi) + Cure.deObfuscate (this.kusanagi) < 30))
						this.kusanagi = Cure.obfuscate (Cure.deObfuscate (this.kusanagi) + 1);
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.BeginHorizontal (this.horizontalStyle);
		// Third family slot, chosen the same way from the five kami abilities and staged in
		// perso3.
		data = Memory.kamiFujinLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [455], Memory._TEXTES [450].Replace ("##TOUCHE##", Memory.Inputs ["special3"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.kamiFujin));
			data = Memory.kamiFujinLevel [Memory.kamiFujinLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.kamiRaijinLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [453], Memory._TEXTES [448].Replace ("##TOUCHE##", Memory.Inputs ["special3"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.kamiRaijin));
			data = Memory.kamiRaijinLevel [Memory.kamiRaijinLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.kamiSarutahikoLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [454], Memory._TEXTES [449].Replace ("##TOUCHE##", Memory.Inputs ["special3"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.kamiSarutahiko));
			data = Memory.kamiSarutahikoLevel [Memory.kamiSarutahikoLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.kamiSusanooLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [456], Memory._TEXTES [451].Replace ("##TOUCHE##", Memory.Inputs ["special3"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.kamiSusanoo));
			data = Memory.kamiSusanooLevel [Memory.kamiSusanooLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		data = Memory.kamiKagutsuchiLevel [0];
		if (classeE [1] == data.limit) {
			niveauRequis = data.niveau;
			t = new GUIContent (Memory._TEXTES [457], Memory._TEXTES [452].Replace ("##TOUCHE##", Memory.Inputs ["special3"].description).Replace ("##LEVEL##", niveauRequis + ""));
			jutsuAct = (int)(Cure.deObfuscate (Memory.kamiKagutsuchi));
			data = Memory.kamiKagutsuchiLevel [Memory.kamiKagutsuchiLevel.Count - 1];
			jutsuMax = data.niveau;
		}
		
		GUILayout.Label (t, new GUILayoutOption[] { GUILayout.Width (200f) });
		if (niveauRequis <= niveauJoueur) {
			GUI.enabled = ((jutsuAct + Cure.deObfuscate (this.perso3) > 0));
			if (GUILayout.RepeatButton ("-", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if (jutsuAct + Cure.deObfuscate (this.perso3) > 0) {
						this.perso3 = Cure.obfuscate (Cure.deObfuscate (this.perso3) - 1);
					}
				}
			}
			GUI.enabled = true;
			
			GUILayout.Label ((jutsuAct + Cure.deObfuscate (this.perso3)) + "", this.valueStyle, new GUILayoutOption[] { GUILayout.Width (45f) });
			
			GUI.enabled = ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (jutsuMax > (jutsuAct + Cure.deObfuscate (this.perso3))));
			if (GUILayout.RepeatButton ("+", new GUILayoutOption[] { GUILayout.Width (26) })) {
				if ((this.lastTimeChange < Time.time) || (this.lastTimeChange == -1)) {
					if (this.lastTimeChange == -1) {
						this.lastTimeChange = Time.time + 0.5f;
					} else {
						this.lastTimeChange = Time.time + 0.03f;
					}
					if ((Cure.deObfuscate (this.pointsAptitudesRestants) > 0) && (jutsuAct + Cure.deObfuscate (this.perso3) < 30)) {
						this.perso3 = Cure.obfuscate (Cure.deObfuscate (this.perso3) + 1);
					}
				}
			}
			GUI.enabled = true;
		} else {
			GUILayout.Label ("", new GUILayoutOption[] { GUILayout.Width (26) });
		}
		GUILayout.EndHorizontal ();
		
		GUILayout.EndScrollView ();
		
		GUILayout.Space (5f);
		// Remaining ability points, put into _TEXTES[181].
		GUILayout.Label (Memory._TEXTES [181].Replace ("##RESTANT##", Cure.deObfuscate (this.pointsAptitudesRestants) + ""));
	}
	
	/// <summary>
	/// Appearance tab: steps through mask, its colour and detail, then costume, its colour and
	/// detail, with a preview on the model.
	/// </summary>
	public virtual void Apparence ()
	{
		float decalage = 25f;
		if (this.personnalisation) {
			// Drawn only when the model exists and both the costume and mask lists for the
			// player's sex are non-empty.
			if ((Memory.sexe == "H" && Memory.skinsH.Count > 0) || (Memory.sexe == "F" && Memory.skinsF.Count > 0)) {
				if ((Memory.sexe == "H" && Memory.masquesH.Count > 0) || (Memory.sexe == "F" && Memory.masquesF.Count > 0)) {
					List<object> choix;
					object[] couleurData = null;
					object[] detailData = null;
					// Shifts the controls 5 px left, to x 45 for the "<" buttons.
					decalage -= 5f;
					float iY = 225f;
					
					object[] masqueData = null;
					if (Memory.sexe == "H") {
						// An index left over from a longer list falls back to 0 before it is used.
						if (this.masque >= Memory.masquesH.Count) {
							this.masque = 0;
						}
						// Each mask entry is an object array: [0] display name, [2] list of
						// colours, [3] list of details, each of those again an array whose [0] is
						// a name.
						masqueData = Memory.masquesH [this.masque] as object[];
					} else {
						if (this.masque >= Memory.masquesF.Count) {
							this.masque = 0;
						}
						masqueData = Memory.masquesF [this.masque] as object[];
					}
					
					GUI.Label (new Rect (25 + decalage, iY, 200f, 40f), Memory._TEXTES [184], titre1Style);
					iY += 34;
					
					GUI.enabled = (this.masque > 0);
					if (GUI.Button (new Rect (25 + decalage, iY, 32f, 32f), "<") && (this.masque > 0)) {
						// Moving the mask resets its colour and detail to 0, since those lists
						// belong to the new mask.
						this.masque--;
						this.couleurMasque = 0;
						this.detailMasque = 0;
						StopCoroutine ("Memory.updateMasque");
						// Runs Memory.updateMasque on this object to preview the staged choice;
						// nothing is saved until ShowUpdate's button is pressed.
						StartCoroutine (Memory.updateMasque (this.personnalisation, this.masque, this.couleurMasque, this.detailMasque));
					}
					GUI.enabled = true;
					GUI.Label (new Rect (67 + decalage, iY - 2, 225f, 40f), masqueData [0] as string);
					GUI.enabled = (Memory.sexe == "H" ? this.masque < Memory.masquesH.Count - 1 : this.masque < Memory.masquesF.Count - 1);
					if (GUI.Button (new Rect (295 + decalage, iY, 32f, 32f), ">")) {
						if ((Memory.sexe == "H" && this.masque < Memory.masquesH.Count - 1) || (Memory.sexe == "F" && this.masque < Memory.masquesF.Count - 1)) {
							this.masque++;
							this.couleurMasque = 0;
							this.detailMasque = 0;
							StopCoroutine ("Memory.updateMasque");
							StartCoroutine (Memory.updateMasque (this.personnalisation, this.masque, this.couleurMasque, this.detailMasque));
						}
					}
					iY += 34;
					
					choix = masqueData [2] as List<object>;
					if (this.couleurMasque >= choix.Count) {
						this.couleurMasque = 0;
					}
					couleurData = choix [this.couleurMasque] as object[];
					GUI.enabled = (this.couleurMasque > 0);
					// Colour change keeps the mask and resets only the detail.
					if (GUI.Button (new Rect (25 + decalage, iY, 32f, 32f), "<") && (this.couleurMasque > 0)) {
						this.couleurMasque--;
						this.detailMasque = 0;
						StopCoroutine ("Memory.updateMasque");
						StartCoroutine (Memory.updateMasque (this.personnalisation, this.masque, this.couleurMasque, this.detailMasque));
					}
					GUI.enabled = true;
					GUI.Label (new Rect (67 + decalage, iY - 2, 225f, 40f), couleurData [0] as string);
					GUI.enabled = (this.couleurMasque < choix.Count - 1);
					if (GUI.Button (new Rect (295 + decalage, iY, 32f, 32f), ">") && (this.couleurMasque < choix.Count - 1)) {
						this.couleurMasque++;
						this.detailMasque = 0;
						StopCoroutine ("Memory.updateMasque");
						StartCoroutine (Memory.updateMasque (this.personnalisation, this.masque, this.couleurMasque, this.detailMasque));
					}
					iY += 34;
					
					choix = masqueData [3] as List<object>;
					if (this.detailMasque >= choix.Count) {
						this.detailMasque = 0;
					}
					detailData = choix [this.detailMasque] as object[];
					GUI.enabled = (this.detailMasque > 0);
					if (GUI.Button (new Rect (25 + decalage, iY, 32f, 32f), "<") && (this.detailMasque > 0)) {
						this.detailMasque--;
						StopCoroutine ("Memory.updateMasque");
						StartCoroutine (Memory.updateMasque (this.personnalisation, this.masque, this.couleurMasque, this.detailMasque));
					}
					GUI.enabled = true;
					GUI.Label (new Rect (67 + decalage, iY - 2, 225f, 40f), detailData [0] as string);
					GUI.enabled = (this.detailMasque < choix.Count - 1);
					if (GUI.Button (new Rect (295 + decalage, iY, 32f, 32f), ">") && (this.detailMasque < choix.Count - 1)) {
						this.detailMasque++;
						StopCoroutine ("Memory.updateMasque");
						StartCoroutine (Memory.updateMasque (this.personnalisation, this.masque, this.couleurMasque, this.detailMasque));
					}
					iY += 34;
					
					object[] costumeData = null;
					if (Memory.sexe == "H") {
						if (this.costume >= Memory.skinsH.Count) {
							this.costume = 0;
						}
						costumeData = Memory.skinsH [this.costume] as object[];
					} else {
						if (this.costume >= Memory.skinsF.Count) {
							this.costume = 0;
						}
						costumeData = Memory.skinsF [this.costume] as object[];
					}
					
					GUI.enabled = true;
					GUI.Label (new Rect (25 + decalage, iY, 200f, 40f), Memory._TEXTES [185], titre1Style);
					iY += 34;
					
					GUI.enabled = (this.costume > 0);
					if (GUI.Button (new Rect (25 + decalage, iY, 32f, 32f), "<") && (this.costume > 0)) {
						// Costume works like the mask: a new costume resets its colour and detail
						// and restarts Memory.updateCostume.
						this.couleurCostume = 0;
						this.detailCostume = 0;
						this.costume--;
						StopCoroutine ("Memory.updateCostume");
						StartCoroutine (Memory.updateCostume (this.personnalisation, this.costume, this.couleurCostume, this.detailCostume));
					}
					GUI.enabled = true;
					GUI.Label (new Rect (67 + decalage, iY - 2, 145f, 40f), costumeData [0] as string);
					GUI.enabled = (Memory.sexe == "H" ? this.costume < Memory.skinsH.Count - 1 : this.costume < Memory.skinsF.Count - 1);
					if (GUI.Button (new Rect (295 + decalage, iY, 32f, 32f), ">")) {
						if ((Memory.sexe == "H" && this.costume < Memory.skinsH.Count - 1) || (Memory.sexe == "F" && this.costume < Memory.skinsF.Count - 1)) {
							this.couleurCostume = 0;
							this.detailCostume = 0;
							this.costume++;
							StopCoroutine ("Memory.updateCostume");
							StartCoroutine (Memory.updateCostume (this.personnalisation, this.costume, this.couleurCostume, this.detailCostume));
						}
					}
					iY += 34;
					
					choix = costumeData [2] as List<object>;
					if (this.couleurCostume >= choix.Count) {
						this.couleurCostume = 0;
					}
					couleurData = choix [this.couleurCostume] as object[];
					GUI.enabled = (this.couleurCostume > 0);
					if (GUI.Button (new Rect (25 + decalage, iY, 32f, 32f), "<") && (this.couleurCostume > 0)) {
						this.couleurCostume--;
						this.detailCostume = 0;
						StopCoroutine ("Memory.updateCostume");
						StartCoroutine (Memory.updateCostume (this.personnalisation, this.costume, this.couleurCostume, this.detailCostume));
					}
					GUI.enabled = true;
					GUI.Label (new Rect (67 + decalage, iY - 2, 225f, 40f), couleurData [0] as string);
					GUI.enabled = (this.couleurCostume < choix.Count - 1);
					if (GUI.Button (new Rect (295 + decalage, iY, 32f, 32f), ">") && (this.couleurCostume < choix.Count - 1)) {
						this.couleurCostume++;
						this.detailCostume = 0;
						StopCoroutine ("Memory.updateCostume");
						StartCoroutine (Memory.updateCostume (this.personnalisation, this.costume, this.couleurCostume, this.detailCostume));
					}
					iY += 34;
					
					choix = costumeData [3] as List<object>;
					if (this.detailCostume >= choix.Count) {
						this.detailCostume = 0;
					}
					detailData = choix [this.detailCostume] as object[];
					GUI.enabled = (this.detailCostume > 0);
					if (GUI.Button (new Rect (25 + decalage, iY, 32f, 32f), "<") && (this.detailCostume > 0)) {
						this.detailCostume--;
						StopCoroutine ("Memory.updateCostume");
						StartCoroutine (Memory.updateCostume (this.personnalisation, this.costume, this.couleurCostume, this.detailCostume));
					}
					GUI.enabled = true;
					GUI.Label (new Rect (67 + decalage, iY - 2, 145f, 40f), detailData [0] as string);
					GUI.enabled = (this.detailCostume < choix.Count - 1);
					if (GUI.Button (new Rect (295 + decalage, iY, 32f, 32f), ">") && (this.detailCostume < choix.Count - 1)) {
						this.detailCostume++;
						StopCoroutine ("Memory.updateCostume");
						StartCoroutine (Memory.updateCostume (this.personnalisation, this.costume, this.couleurCostume, this.detailCostume));
					}
				}
			}
		}
		// Leaves GUI.enabled on for the controls drawn after this tab.
		GUI.enabled = true;
	}
	
	/// <summary>
	/// Waits for the skin data, applies transparency for the invisibility ability, then loads
	/// Memory's appearance into the staged indices and onto the model.
	/// </summary>
	public virtual IEnumerator initCostumeData ()
	{
		// Waits only while all four lists are empty; one list holding entries is enough to go on.
		while (Memory.skinsH.Count == 0 && Memory.masquesH.Count == 0 && Memory.skinsF.Count == 0 && Memory.masquesF.Count == 0) {
			yield return new WaitForSeconds (0.1f);
		}
		
		if (Cure.deObfuscate (Memory.invisibleman) > 0) {
			// With the ability, the first two materials of the body switch to
			// Memory.shaderTransparent with alpha (100 − val2) / 100, so val2 30 gives 0.7; the
			// body renderer needs at least two materials.
			Jutsu invisible = Calculate.GetInvisibleMan ((int)(Cure.deObfuscate (Memory.invisibleman)));
			float alpha;
			Color couleur;
			for (int i = 0; i < 2; i++) {
				this.personnalisation.GetComponent<Renderer> ().materials [i].shader = Memory.shaderTransparent;
				alpha = (100f - invisible.val2) / 100f;
				couleur = this.personnalisation.GetComponent<Renderer> ().materials [i].color;
				couleur.a = alpha;
				this.personnalisation.GetComponent<Renderer> ().materials [i].color = couleur;
			}
			float gradeAlpha = (100f - invisible.val2) / 100f;
			Color gradeCouleur = this.gradeMesh.material.color;
			gradeCouleur.a = gradeAlpha;
			// The grade badge gets the same alpha.
			this.gradeMesh.material.color = gradeCouleur;
		}
		
		// Staged indices equal Memory's again, so ShowUpdate sees no unsaved appearance change.
		this.masque = Memory.masque;
		this.detailMasque = Memory.detailMasque;
		this.couleurMasque = Memory.couleurMasque;
		this.costume = Memory.costume;
		this.detailCostume = Memory.detailCostume;
		this.couleurCostume = Memory.couleurCostume;
		
		StartCoroutine (Memory.updateCostume (this.personnalisation, this.costume, this.couleurCostume, this.detailCostume));
		StartCoroutine (Memory.updateMasque (this.personnalisation, this.masque, this.couleurMasque, this.detailMasque));
	}
	
	/// <summary>
	/// Network page with three states: a status line while not connected, the room list or the
	/// create form when idle, and a loading bar with a cancel button while a room is being joined
	/// or created.
	/// </summary>
	public virtual void ShowReseau ()
	{
		bool hardcoreRoom = false;
		
		int i = 0;
		bool join = false;
		
		this.BeginPage ();
		
		GUILayout.Label (Memory._TEXTES [225], this.titreStyle);
		
		if (!PhotonNetwork.IsConnected) {
			ClientState state = PhotonNetwork.NetworkClientState;
			switch (state) {
				case ClientState.Disconnected:
					GUILayout.Label ("Connecting...");
					break;
				case ClientState.ConnectingToGameServer:
					GUILayout.Label ("Connecting...");
					break;
				case ClientState.ConnectedToGameServer:
					GUILayout.Label ("Connected...");
					break;
				case ClientState.Disconnecting:
					GUILayout.Label ("Disconnecting...");
					break;
				case ClientState.ConnectingToMasterServer:
					GUILayout.Label ("Initializing Application...");
					break;
				default:
					GUILayout.Label (PhotonNetwork.NetworkClientState.ToString ());
					break;
			}
		} else if (!isLaunchingNetwork && (PhotonNetwork.NetworkClientState != ClientState.Joining) && (PhotonNetwork.NetworkClientState != ClientState.Joined) && (PhotonNetwork.NetworkClientState != ClientState.ConnectedToGameServer)) {
			if (creerServeur) {
				GUILayout.Space (10f);
				GUILayout.Label (Memory._TEXTES [226], this.titre1Style);
				GUILayout.BeginHorizontal ();
				
				// While a dropdown is open the fields beneath are disabled, so a click meant for
				// the open list, which is drawn later in this pass, is not taken by them.
				if (IsOpenListeDeroulante (typeCarte) || IsOpenListeDeroulante (typeJeu)) {
					GUI.enabled = false;
				}
				
				GUILayout.Label (Memory._TEXTES [227], new GUILayoutOption[] { GUILayout.Width (200f) });
				// At most 2 characters.
				NbreJoueur = GUILayout.TextField (NbreJoueur, 2, new GUILayoutOption[] { GUILayout.Width (100f) });
				GUILayout.EndHorizontal ();
				GUILayout.Space (10f);
				GUILayout.BeginHorizontal ();
				GUILayout.Label (Memory._TEXTES [228], new GUILayoutOption[] { GUILayout.Width (200f) });
				this.showLog = GUILayout.Toggle (this.showLog, new GUIContent ("", Memory._TEXTES [229]), new GUILayoutOption[] { GUILayout.Width (55f) });
				GUILayout.EndHorizontal ();

				GUILayout.BeginHorizontal ();
				GUILayout.Label (Memory._TEXTES [460], new GUILayoutOption[] { GUILayout.Width (200f) });
				this.hardcorePtVie = GUILayout.Toggle (this.hardcorePtVie, new GUIContent ("", Memory._TEXTES [461]), new GUILayoutOption[] { GUILayout.Width (55f) });
				GUILayout.EndHorizontal ();

				GUILayout.BeginHorizontal ();
				GUILayout.Label (Memory._TEXTES [462], new GUILayoutOption[] { GUILayout.Width (200f) });
				this.hardcoreCaisse = GUILayout.Toggle (this.hardcoreCaisse, new GUIContent ("", Memory._TEXTES [463]), new GUILayoutOption[] { GUILayout.Width (55f) });
				GUILayout.EndHorizontal ();
				
				// The spaces after these two labels leave room for the map and mode dropdowns,
				// which are drawn later at fixed positions.
				GUILayout.Label (Memory._TEXTES [231], new GUILayoutOption[] { GUILayout.Width (300f) });
				GUILayout.Space (30f);
				
				GUILayout.Label (Memory._TEXTES [230], new GUILayoutOption[] { GUILayout.Width (300f) });
				GUILayout.Space (42f);
				
				// Capture count is asked only in CTF mode.
				if (GetIndexListeDeroulante (typeJeu) == (int)GameMode.CTF) {
					GUILayout.BeginHorizontal ();
					GUILayout.Label (new GUIContent (Memory._TEXTES [417], Memory._TEXTES [418]), new GUILayoutOption[] { GUILayout.Width (115f) });
					this.numCapture = GUILayout.Toolbar (this.numCapture, new String[] { "3", "5", "7", "9" });
					GUILayout.EndHorizontal ();
					GUILayout.Space (8f);
				}
				
				GUILayout.BeginHorizontal ();
				GUILayout.Label (new GUIContent (Memory._TEXTES [232], Memory._TEXTES [233]), new GUILayoutOption[] { GUILayout.Width (115f) });
				// Password text is limited to 10 characters.
				this.serverPassword = GUILayout.TextField (this.serverPassword, 10);
				GUILayout.EndHorizontal ();
				GUILayout.Space (8f);
				
				if (GUILayout.Button (Memory._TEXTES [234])) {
					if (Memory.login != "") {
						// The room name is the Photon server time modulo 32760, rounded: time
						// 70000.4 gives "4480".
						Memory.gameName = Mathf.Round ((float)(PhotonNetwork.Time % 32760)) + "";
						Memory.carte = GetIndexListeDeroulante (typeCarte);
						Memory.partie = GetIndexListeDeroulante (typeJeu);
						// Toolbar index to capture count: 0→3, 1→5, 2→7, 3→9.
						Memory.TotalCapture = (short)((numCapture + 1) * 2 + 1);
						Memory.showLog = showLog;
						Memory.hardcorePtVie = hardcorePtVie;
						Memory.hardcoreCaisse = hardcoreCaisse;
						Memory.password = serverPassword;
						
						// GetPing gives milliseconds; the stored value is in seconds, so 80 ms
						// becomes 0.08, and the room list multiplies it by 1000 to show "80ms".
						Memory.AveragePing = Mathf.Min (1000f, PhotonNetwork.GetPing () / 1000f);
						int nbJoueur;
						// Text that is not a number gives 0; 0 or more than MaxJoueur becomes
						// MaxJoueur.
						int.TryParse (NbreJoueur, out nbJoueur);
						Memory.nbJoueur = nbJoueur;
						if (Memory.nbJoueur > Memory.MaxJoueur || Memory.nbJoueur == 0) {
							Memory.nbJoueur = Memory.MaxJoueur;
						}
						
						Memory.isSpectateur = false;
						// Started by name so that the StopCoroutine calls with the same name can
						// stop an earlier launch.
						StopCoroutine ("StartNetwork");
						StartCoroutine ("StartNetwork", true);
					}
					// The form closes even when the player is not logged in and nothing was
					// started.
					creerServeur = false;
				}
				
				if (GUILayout.Button (Memory._TEXTES [237])) {
					creerServeur = false;
				}
				
				GUILayout.Space (10f);
			} else {
				GUILayout.Space (10f);
				if (GUILayout.Button (Memory._TEXTES [238])) {
					// Applies the current mode's map restriction before the form appears, so CTF
					// shows only CTF maps.
					OnListeDeroulanteChange (typeJeu);
					creerServeur = true;
				}
				
				GUILayout.Space (10f);
				GUILayout.Label (Memory._TEXTES [239], this.titre1Style);
				
				GUILayout.BeginHorizontal ();
				GUILayout.Label (Memory._TEXTES [323], new GUILayoutOption[] { GUILayout.Width (90) });
				gameWithFriend = GUILayout.Toggle (gameWithFriend, new GUIContent ("", Memory._TEXTES [324]), new GUILayoutOption[] { GUILayout.Width (36f) });
				GUILayout.Space (40f);
				GUILayout.Label (Memory._TEXTES [419], new GUILayoutOption[] { GUILayout.Width (90) });
				// The spectator toggle writes straight to Memory and decides in JoinRoom which
				// prefab is spawned.
				Memory.isSpectateur = GUILayout.Toggle (Memory.isSpectateur, new GUIContent ("", Memory._TEXTES [420]), new GUILayoutOption[] { GUILayout.Width (36f) });
				GUILayout.EndHorizontal ();
				GUILayout.Space (3f);
				
				if (this.cachedRoomList.Count > 0) {
					this.scrollPosition = GUILayout.BeginScrollView (this.scrollPosition, new GUILayoutOption[] { GUILayout.Width (316f), GUILayout.Height (245f) });

					ExitGames.Client.Photon.Hashtable customProperties;
					String pwd;
					String friendsConnect;
					Pwd champPwd = null;
					string[] bans;
					foreach (KeyValuePair<string, RoomInfo> game in this.cachedRoomList) {
						customProperties = game.Value.CustomProperties;
						pwd = customProperties ["password"] as String;

						// Rooms with either hardcore option get the hardcore icon.
						hardcoreRoom = (((string)customProperties["hardcorePtVie"] == "1") || ((string)customProperties["hardcoreCaisse"] == "1"));
						
						join = true;
						// Full rooms are skipped; otherwise the "banned" property, a "|"-separated
						// list of ids, is compared with the player's own id.
						if (game.Value.PlayerCount < game.Value.MaxPlayers) {
							bans = customProperties ["banned"].ToString ().Split ("|" [0]);
							foreach (string ban in bans) {
								if (ban == Cure.deObfuscate (Memory.id).ToString ()) {
									join = false;
									break;
								}
							}
							
							friendsConnect = "";
							// In friends mode a room shows only if its name is in friendsPollList;
							// the search stops at the first match, so one friends text is shown
							// per room.
							if (gameWithFriend) {
								join = false;
								i = 0;
								while ((i < this.friendsPollList.Length) && !(join)) {
									if (game.Key == friendsPollList [i]) {
										join = true;
										friendsConnect += (friendsConnect != "" ? ", " : "") + friends [i];
									} else {
										i++;
									}
								}
							}
							
							if (join) {
								if (friendsConnect != "") {
									GUILayout.BeginHorizontal ();
									GUILayout.Label (friendsConnect, new GUILayoutOption[] { GUILayout.Width (154f) });
									GUILayout.EndHorizontal ();
								}
								
								GUILayout.BeginHorizontal ();
								
								GUILayout.BeginVertical ();
								GUILayout.BeginHorizontal ();
								GUILayout.Label ("#" + game.Key, new GUILayoutOption[] { GUILayout.Height (16f) });
								// The advertised ping is in seconds and is shown in milliseconds.
								GUILayout.Label (new GUIContent (Mathf.Round (float.Parse (customProperties ["ping"] + "") * 1000) + "ms", "ping (ms)"), new GUILayoutOption[] { GUILayout.Width (50f), GUILayout.Height (16f) });
								GUILayout.Label (new GUIContent (game.Value.PlayerCount + "/" + game.Value.MaxPlayers, Memory._TEXTES [240].Replace ("##RESTANT##", (game.Value.MaxPlayers - game.Value.PlayerCount) + "")), new GUILayoutOption[] { GUILayout.Width (32f), GUILayout.Height (16f) });
								GUILayout.EndHorizontal ();
								GUILayout.BeginHorizontal ();
								GUIStyle centeredStyle = new GUIStyle ();
								centeredStyle.padding.top = 10;
								if (hardcoreRoom) {
									GUILayout.Label (new GUIContent (this.hardcore, Memory._TEXTES [466]), centeredStyle, new GUILayoutOption[] { GUILayout.Width(20f), GUILayout.Height (28f) });
								}
								// The "password" property is "1" for a locked room and ""
								// otherwise; Memory.showPwd keeps one Pwd per room name, holding
								// whether its field is shown and the text typed.
								if (pwd != "") {
									GUILayout.Label (new GUIContent (this.verrou, Memory._TEXTES [241]), centeredStyle, new GUILayoutOption[] { GUILayout.Width (20f), GUILayout.Height (28f) });
									if (!Memory.showPwd.Contains (game.Key)) {
										Memory.showPwd.Add (game.Key, new Pwd (game.Key));
									}
									champPwd = Memory.showPwd [game.Key] as Pwd;
								}
								if ((pwd != "") && (champPwd.show)) {
									// In debug builds the field is filled with the room's property
									// value.
									if (Memory.debug) {
										champPwd.pwd = pwd;
									}
									champPwd.pwd = GUILayout.TextField (champPwd.pwd, 10, new GUILayoutOption[] { GUILayout.Width (125) });
									Memory.showPwd [game.Key] = champPwd;
								} else {
									// The label names the map and mode from the room's indices,
									// with their descriptions as tooltip.
									GUILayout.Label (new GUIContent (Memory._TEXTES [Memory.map [(int)customProperties ["carte"]]] + " - " + Memory._TEXTES [jeu [(int)customProperties ["jeu"]]], Memory._TEXTES [Memory.mapE [(int)customProperties ["carte"]]] + ", " + Memory._TEXTES [jeuE [(int)customProperties ["jeu"]]]), new GUILayoutOption[] { GUILayout.Height (16f) });
								}
								GUILayout.EndHorizontal ();
								GUILayout.EndVertical ();
								
								if (GUILayout.Button (Memory._TEXTES [242], new GUILayoutOption[] { GUILayout.Width (60f), GUILayout.Height (40f) })) {
									bool joinNow = false;
									// For a locked room the first click shows the password field,
									// a click with an empty field shows _TEXTES[189] for 10
									// seconds, and a click with text joins.
									if (pwd != "") {
										if (!champPwd.show) {
											champPwd.show = true;
											Memory.showPwd [game.Key] = champPwd;
										} else if (champPwd.pwd == "") {
											NetworkError = Memory._TEXTES [189];
											TimeError = Time.time + 10;
										} else {
											joinNow = true;
										}
									} else {
										joinNow = true;
									}
									
									if (joinNow) {
										// The dropdowns are set to the room's values so
										// Memory.carte and Memory.partie come from the same source
										// as when creating.
										SetIndexListeDeroulante (typeCarte, Convert.ToInt32 (customProperties ["carte"]));
										SetIndexListeDeroulante (typeJeu, Convert.ToInt32 (customProperties ["jeu"]));
										
										Memory.gameName = game.Key;
										Memory.carte = GetIndexListeDeroulante (typeCarte);
										Memory.partie = GetIndexListeDeroulante (typeJeu);
										Memory.showLog = ((string)customProperties ["showLog"] == "1");
										Memory.hardcorePtVie = ((string)customProperties ["hardcorePtVie"] == "1");
										Memory.hardcoreCaisse = ((string)customProperties ["hardcoreCaisse"] == "1");
										Memory.AveragePing = Convert.ToSingle (customProperties ["ping"]);
										Memory.password = (pwd != "" ? champPwd.pwd : "");
										// The room's own settings, player limit and capture count
										// are copied into Memory for the game to come.
										Memory.nbJoueur = game.Value.MaxPlayers;
										Memory.TotalCapture = Convert.ToInt16 (customProperties ["capture"]);
										
										StopCoroutine ("StartNetwork");
										StartCoroutine ("StartNetwork", false);
									}
								}

								GUILayout.EndHorizontal ();
								GUILayout.Space (5f);
							}
						}
					}
					GUILayout.EndScrollView ();
				} else {
					GUILayout.Label (Memory._TEXTES [250]);
				}
				
				// While the friends filter is on, the friends list is reloaded whenever the
				// 10-second pause has passed.
				if (gameWithFriend && (timeLastLoad < Time.time)) {
					StartCoroutine (this.loadFriendsPollList ());
				}
			}
			
			if (creerServeur) {
				// Drawn in order, map list first: while it is open the mode list below is
				// disabled; while the mode list is open it is enabled again over the disabled
				// form.
				if (IsOpenListeDeroulante (typeCarte)) {
					GUI.enabled = true;
				}
				DrawListeDeroulante (typeCarte);
				
				if (IsOpenListeDeroulante (typeCarte)) {
					GUI.enabled = false;
				} else if (IsOpenListeDeroulante (typeJeu)) {
					GUI.enabled = true;
				}
				DrawListeDeroulante (typeJeu);
				GUI.enabled = true;
			}
		} else {
			GUILayout.Label (Memory._TEXTES [253] + "\n\n\n\n");
			if (GUILayout.Button (Memory._TEXTES [254])) {
				// Cancel stops the launch, leaves any room it reached and shows the lobby again.
				StopCoroutine ("StartNetwork");
				if (PhotonNetwork.InRoom) {
					PhotonNetwork.LeaveRoom (true);
				}
				isLaunchingNetwork = false;
			}
			
			float barVerticalSpace = 95f;
			float barHorizontalSpace = 45;
			float barSize = 250;
			GUI.DrawTexture (new Rect (barHorizontalSpace + 40, barVerticalSpace, barSize + 2, 10), this.black);
			// The white bar is 250 px × Memory.LevelLoading wide: 0.4 gives 100 px.
			GUI.DrawTexture (new Rect (barHorizontalSpace + 41, barVerticalSpace + 1, Mathf.Round (barSize * Memory.LevelLoading), 8), this.white);
			GUI.Label (new Rect (barHorizontalSpace, barVerticalSpace - 13, 40f, 40f), Mathf.RoundToInt (Memory.LevelLoading * 100) + "%");
		}
		
		this.EndPage ();
		
		
		
		// Drawn after EndPage, outside the page area, centred and 150 px above the middle.
		if ((this.NetworkError != "") && (Time.time < this.TimeError)) {
			float erreurLevel = this.TimeError - Time.time;
			float alpha = 1;
			// During the last 2 seconds alpha falls with the time left: 1 second left gives 0.5.
			if (erreurLevel < 2) {
				alpha = erreurLevel / 2;
			}
			
			GUI.color = new Color (1, 1, 1, alpha);
			
			float height = boxStyle.CalcHeight (new GUIContent (this.NetworkError), 300f);
			
			GUI.Box (new Rect ((maxWidth - 300) / 2, (maxHeight - height - 300) / 2, 300, height), this.NetworkError, this.boxStyle);
			GUI.color = Color.white;
		}
	}
	
	/// <summary>
	/// Reloads which friends are in which rooms.
	/// </summary>
	public virtual IEnumerator loadFriendsPollList ()
	{
		timeLastLoad = Time.time + 10;
		UnityWebRequest www = Request.loadFriendsPollList ();
		// Keeps pushing the next reload 10 seconds ahead while waiting, so ShowReseau starts no
		// second request.
		while (!www.isDone) {
			timeLastLoad = Time.time + 10;
			yield return null;
		}
		if (www.result == UnityWebRequest.Result.Success) {
			Request.getSID (www);
			// An empty reply leaves the previous arrays in place.
			if (www.downloadHandler.text != "") {
				XmlDocument doc = new XmlDocument ();
				// With no resolver the parser does not fetch external resources named by the
				// document.
				doc.XmlResolver = null;
				doc.LoadXml (www.downloadHandler.text);
				
				// Expects a "games" element whose children each carry the room name in a "game"
				// attribute and the friends text as content.
				XmlNode games = doc.GetElementsByTagName ("games").Item (0);
				int nb = games.ChildNodes.Count;
				
				this.friendsPollList = new string[nb];
				this.friends = new string[nb];
				
				for (int i = 0; i < nb; i++) {
					friendsPollList [i] = (games.ChildNodes.Item (i).Attributes ["game"]).Value;
					friends [i] = games.ChildNodes.Item (i).InnerText;
				}
			}
		}
		www.Dispose ();
	}
	
	/// <summary>
	/// Opens the page frame that every page method uses; each call must be paired with EndPage,
	/// which closes the area opened here.
	/// </summary>
	public virtual void BeginPage ()
	{
		// The preview camera draws the model to the left of the page area.
		this.camPersonnalisation.pixelRect = new Rect (maxWidth / 2 - 450, (this.maxHeight / 2) - 280, 500, 500);
		// Held arrows turn the model's parent 100 degrees per second around the world's vertical
		// axis.
		if (GUI.RepeatButton (new Rect (maxWidth / 2 - 268, (this.maxHeight / 2) + 260, 40, 40), "<")) {
			this.personnalisation.transform.parent.Rotate (new Vector3 (0f, 1f, 0f) * Time.deltaTime * 100, Space.World);
		}
		if (GUI.RepeatButton (new Rect (maxWidth / 2 - 218, (this.maxHeight / 2) + 260, 40, 40), ">")) {
			this.personnalisation.transform.parent.Rotate (new Vector3 (0f, -1f, 0f) * Time.deltaTime * 100, Space.World);
		}
		
		// 400 × 600 area right of the screen centre; page controls inside are placed relative to
		// it.
		GUILayout.BeginArea (new Rect (maxWidth / 2, (maxHeight - 600) / 2 + 42, 400, 600), this.beginAreaStyle);
		this.skin.label.normal.textColor = Color.black;
	}
	
	/// <summary>
	/// Closes the page area, then draws the decorations and back button in screen coordinates.
	/// </summary>
	public virtual void EndPage ()
	{
		GUILayout.EndArea ();
		
		this.drawNuage ();
		this.drawGrenouille ();
		this.drawExtraButtons ();
		
		if (Memory.CurrentPage != Page.MainMenu) {
			this.ShowBackButton ();
		}
	}
	
	/// <summary>
	/// Two drifting clouds around the page.
	/// </summary>
	public virtual void drawNuage ()
	{
		// PingPong runs from 0 to 1 and back over 10 seconds each way; the two Lerps smooth it
		// twice, so the cloud eases in and out.
		slideInertia = Mathf.Lerp (slideInertia, Mathf.PingPong (Time.time * 0.1f, 1f), Time.deltaTime);
		slide = Mathf.Lerp (slide, slideInertia, Time.deltaTime);
		
		// The upper cloud moves between −34 and −10 px from the centre.
		GUI.DrawTexture (new Rect (((maxWidth) / 2) + Mathf.Lerp (-17, -5, slide) * 2, (this.maxHeight - 270) / 2, 93, 63), this.nuage);
		
		// The lower cloud is hidden on the appearance tab of the upgrade page.
		if (!((this.toolbarUpdate >= 2) && (Memory.CurrentPage == Page.Update))) {
			GUI.DrawTexture (new Rect (((maxWidth + 645) / 2) + Mathf.Lerp (-7, 7, slide) * 2, (this.maxHeight + 400) / 2, 93, 63), this.nuage);
		}
	}
	
	public virtual void drawExtraButtons ()
	{
		// Invisible buttons with styled images: the community chat invite and the contact page in
		// the current language.
		if (GUI.Button (new Rect (((maxWidth + 550) / 2), (this.maxHeight - 610) / 2, 42, 48), new GUIContent ("", "Discord"), this.discordStyle)) {
			Application.OpenURL ("https://discord.gg/INVITE_CODE");
		}
		if (GUI.Button (new Rect (((maxWidth + 650) / 2), (this.maxHeight - 605) / 2, 40, 40), new GUIContent ("", "Mail"), this.mailStyle)) {
			Application.OpenURL (Request.AbsolutUrl + "/" + Memory.langue + "/nous-contacter");
		}
	}
	
	/// <summary>
	/// Frog sprite that croaks every 8 to 18 seconds.
	/// </summary>
	public virtual void drawGrenouille ()
	{
		float groarNum = 0;
		// The first croak comes 5 to 10 seconds after the first draw.
		if (this.lastGroar == 0) {
			this.lastGroar = Time.time + 5f + UnityEngine.Random.value * 5f;
		}

		if (this.lastGroar < Time.time) {
			// The frame runs at 42 per second through 42 frames, so one croak lasts about a
			// second.
			groarNum = Mathf.Round (Time.time * 42) % 42;
			if (!this.startGroar) {
				// The animation and its sound start only when the counter wraps to frame 0, so it
				// always begins on its first frame; until then frame 0 is drawn.
				if (groarNum == 0) {
					this.startGroar = true;
					if ((frogSound)&&(!frogSound.isPlaying)) {
						frogSound.Play ();
					}
				}
				groarNum = 0;
			} else {
				// At frame 41 the next croak is scheduled 8 to 18 seconds later.
				if (groarNum == 41) {
					this.lastGroar = Time.time + 8f + UnityEngine.Random.value * 10f;
					this.startGroar = false;
				}
			}
		}
		
		// The sheet is 7 columns by 6 rows: frame 9 is column 2, row 1, at x 2/7 and y 0.8333 −
		// 1/6 = 0.6667.
		GUI.DrawTextureWithTexCoords(new Rect(((maxWidth + 100)/2), ((this.maxHeight - 710) / 2), 79, 97), this.grenouille, new Rect((groarNum % 7) / 7, 0.8333333f - (Mathf.Floor(groarNum / 7) / 6), 0.14285715f, 0.15666667f));
	}
	
	/// <summary>
	/// Main menu buttons; the play button stays locked until the player has enough speed or force.
	/// </summary>
	public virtual void ShowMenu ()
	{
		this.BeginPage ();
		GUILayout.Label (Memory._TEXTES [255], this.titreStyle);
		// Locked when speed is below 1 without the course reward (40) or force is below 2 without
		// the assassinnat reward (25); && binds tighter than ||.
		if ((Cure.deObfuscate (Memory.vitesse) < 1) && (Cure.deObfuscate (Memory.course) < 40) || (Cure.deObfuscate (Memory.force) < 2) && (Cure.deObfuscate (Memory.assassinnat) < 25)) {
			String message = "";
			// The tooltip names what is missing: both (_TEXTES[256]), speed only (257) or force
			// only (258).
			if ((Cure.deObfuscate (Memory.vitesse) < 1) && (Cure.deObfuscate (Memory.course) < 40) && (Cure.deObfuscate (Memory.force) < 2) && (Cure.deObfuscate (Memory.assassinnat) < 25)) {
				message += Memory._TEXTES [256];
			} else if ((Cure.deObfuscate (Memory.vitesse) < 1) && (Cure.deObfuscate (Memory.course) < 40)) {
				message += Memory._TEXTES [257];
			} else if ((Cure.deObfuscate (Memory.force) < 2) && (Cure.deObfuscate (Memory.assassinnat) < 25)) {
				message += Memory._TEXTES [258];
			}
			GUILayout.Label (new GUIContent (Memory._TEXTES [259], Memory._TEXTES [260].Replace ("##MESSAGE##", message)), this.menuStyle);
		} else {
			if (GUILayout.Button (Memory._TEXTES [261], this.menuStyle)) {
				Memory.CurrentPage = Page.GameStart;
			}
		}
		
		if (GUILayout.Button (Memory._TEXTES [262], this.menuStyle)) {
			Memory.CurrentPage = Page.Update;
		}
		if (GUILayout.Button (Memory._TEXTES [263], this.menuStyle)) {
			Memory.CurrentPage = Page.Bonus;
		}
		
		if (GUILayout.Button (Memory._TEXTES [264], this.menuStyle)) {
			Memory.CurrentPage = Page.Options;
		}
		if (GUILayout.Button (Memory._TEXTES [265], this.menuStyle)) {
			Memory.CurrentPage = Page.Credits;
		}
		
		this.EndPage ();
	}
	
	/// <summary>
	/// Tutorial, solo and network choices, or a loading bar while a level loads.
	/// </summary>
	public virtual void ShowGameStart ()
	{
		this.BeginPage ();
		GUILayout.Label (Memory._TEXTES [261], this.titreStyle);
		if (!(Memory.LoadingLevel)) {
			if (GUILayout.Button (Memory._TEXTES [266], this.menuStyle)) {
				StartCoroutine (this.StartSolo (true));
			}
			if (GUILayout.Button (Memory._TEXTES [267], this.menuStyle)) {
				StartCoroutine (this.StartSolo (false));
			}
			if (GUILayout.Button (Memory._TEXTES [268], this.menuStyle)) {
				Memory.CurrentPage = Page.Network;
			}
		} else {
			GUILayout.Label (Memory._TEXTES [269]);
			float barVerticalSpace = 130f;
			float barHorizontalSpace = 45;
			float barSize = 250;
			GUI.DrawTexture (new Rect (barHorizontalSpace + 40, barVerticalSpace, barSize + 2, 10), this.black);
			GUI.DrawTexture (new Rect (barHorizontalSpace + 41, barVerticalSpace + 1, Mathf.Round (barSize * Memory.LevelLoading), 8), this.white);
			GUI.Label (new Rect (barHorizontalSpace, barVerticalSpace - 13, 40f, 25f), Mathf.RoundToInt (Memory.LevelLoading * 100) + "%");
		}
		
		this.EndPage ();
	}
	
	/// <summary>
	/// Loads a level and spawns the player, plus one AI opponent outside the tutorial.
	/// </summary>
	public virtual IEnumerator StartSolo (bool tutoriel)
	{
		Memory.updateActivityDiscord (Memory._TEXTES [471]);
		
		Memory.isSolo = true;
		// The tutorial uses map 4; plain solo uses map 0.
		Memory.carte = (tutoriel ? 4 : 0);
		
		// A load already running is stopped before the new one starts.
		if (Memory.LoadingLevel) {
			StopCoroutine (loadLevel);
		}
		
		loadLevel = StartCoroutine (Memory.LoadLevel ());
		// Waits until loading has ended and Memory.Map exists.
		while ((Memory.LoadingLevel) || !(Memory.Map)) {
			yield return null;
		}
		
		Memory.PlayerOrigine = Instantiate (Memory.Player, Memory.GetRespawn (), Quaternion.identity);
		if (!tutoriel) {
			GameObject clone;
			
			for (int i = 0; i < 1; i++) {
				// The opponent is tagged "Ennemy" and named "IA0".
				clone = Instantiate (Memory.Ennemy, Memory.GetRespawn (), Quaternion.identity);
				clone.tag = "Ennemy";
				clone.name = "IA" + i;
			}
		}
		
		EndStart ();
	}
	
	/// <summary>
	/// Loads the level, sets up mode objects, then creates or joins the room; OnJoinedRoom
	/// continues from there.
	/// </summary>
	public virtual IEnumerator StartNetwork (bool createRoom)
	{	
		Memory.updateActivityDiscord (Memory._TEXTES [472]);
		
		isLaunchingNetwork = true;
		
		Memory.isSolo = false;
		// Stopping the earlier load is followed by a one-frame wait before the new load starts.
		if (Memory.LoadingLevel) {
			StopCoroutine (loadLevel);
			yield return null;
		}
		
		loadLevel = StartCoroutine (Memory.LoadLevel ());
		while ((Memory.LoadingLevel) || !(Memory.Map)) {
			yield return null;
		}
		
		if (Memory.partie == (int)GameMode.RELIQUE) {
			// Relic mode collects the non-zero positions of the children of "RespawnsPancartes"
			// into the front of the array, counting them in j, and places the scroll at one of
			// them chosen at random.
			Transform spawnsP = Memory.Map.transform.Find ("RespawnsPancartes");
			Vector3[] spawns = new Vector3[spawnsP.childCount];
			int j = 0;
			foreach (Transform spawn in spawnsP) {
				if (spawn.position != Vector3.zero) {
					spawns [j] = spawn.position;
					j++;
				}
			}
			
			Memory.ParcheminOrigine = Instantiate (Memory.Parchemin, spawns [UnityEngine.Random.Range (0, j)], Quaternion.identity);
			Memory.ParcheminOrigine.transform.parent = Memory.Map.transform;
			Memory.parcheminTimer = Memory.parcheminStayTimer = -1; // nobody has held the new room's scroll yet
		}
		
		// CTF resets both capture counts and finds the two bases on the map.
		if (Memory.partie == (int)GameMode.CTF) {
			Memory.NumCapture01 = 0;
			Memory.NumCapture02 = 0;
			
			Transform pancartes = Memory.Map.transform.Find ("pancartesSashimono");
			if (pancartes) {
				Memory.Base01 = pancartes.Find ("base01").gameObject.GetComponent ("CTFBase") as CTFBase;
				Memory.Base02 = pancartes.Find ("base02").gameObject.GetComponent ("CTFBase") as CTFBase;
			}
		}
		
		if (createRoom) {
			ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable ();
			customProperties.Add ("carte", Memory.carte);
			customProperties.Add ("jeu", Memory.partie);
			customProperties.Add ("showLog", (Memory.showLog ? "1" : "0"));
			customProperties.Add ("password", (Memory.password != "" ? "1" : "")); // only whether it is locked: the master checks the joiners' password
			customProperties.Add ("ping", Memory.AveragePing);
			customProperties.Add ("capture", Memory.TotalCapture);
			customProperties.Add ("banned", "");
			customProperties.Add ("hardcorePtVie", (Memory.hardcorePtVie ? "1" : "0"));
			customProperties.Add ("hardcoreCaisse", (Memory.hardcoreCaisse ? "1" : "0"));
			
			RoomOptions op = new RoomOptions ();
			op.CleanupCacheOnLeave = true;
			op.CustomRoomProperties = customProperties;
			// Only properties listed here reach lobby clients; these are the keys ShowReseau reads
			// from each room.
			op.CustomRoomPropertiesForLobby = new string[] { "carte", "jeu", "showLog", "password", "ping", "capture", "banned", "hardcorePtVie", "hardcoreCaisse"  };
			op.IsOpen = true;
			op.IsVisible = true;
			// nbJoueur was capped at MaxJoueur when the form was submitted.
			op.MaxPlayers = (byte)Memory.nbJoueur;
			// Falls back to _TEXTES[235] when no room name is set.
			PhotonNetwork.CreateRoom (Memory.gameName == "" ? Memory._TEXTES [235] : Memory.gameName, op, TypedLobby.Default);
		} else {
			ExitGames.Client.Photon.Hashtable pwdProperty = new ExitGames.Client.Photon.Hashtable ();
			pwdProperty.Add ("password", Memory.password);
			// The typed password goes out as a player property, set before the join request.
			PhotonNetwork.LocalPlayer.SetCustomProperties (pwdProperty);
			PhotonNetwork.JoinRoom (Memory.gameName);
		}
	}
	
	/// <summary>
	/// Photon calls this after a room is joined or created.
	/// </summary>
	public override void OnJoinedRoom ()
	{
		StartCoroutine (this.JoinRoom ());
	}
	
	
	/// <summary>
	/// Assigns a team, then spawns the player or spectator over the network and leaves the menu.
	/// </summary>
	public System.Collections.IEnumerator JoinRoom ()
	{
		while (!PhotonNetwork.InRoom) {
			yield return null;
		}
		
		Memory.groupe = 0;
		if ((Memory.partie == (int)GameMode.EQUIPE) || (Memory.partie == (int)GameMode.CTF)) {
			// Team games alternate by player count: 1 player gives team 2, 2 give team 1, 3 give
			// team 2.
			Memory.groupe = (short)((PhotonNetwork.CurrentRoom.PlayerCount % 2) + 1);
		}
		NetworkGlobal.UpdatePlayerData();

		string[] playerData = null;
		int[] skinData = null;
		object[] instantiationData = null;
		if (!Memory.isSpectateur) {
			// Positional data sent with the instantiation; changing the order changes what each
			// index carries.
			playerData = new string[] { Memory.login, Memory.classe, Memory.sexe, Memory.xp, Memory.grade, Memory.course, Memory.assassinnat, Memory.vie, Memory.force,Memory.vitesse, Memory.bouclier, Memory.boule, Memory.deflagration, Memory.changerObjet, Memory.multishoot, Memory.invisibleman, Memory.resistanceExplosion, Memory.phoenix, Memory.vague, Memory.tornade, Memory.teleportation, Memory.pieux, Memory.chakra, Memory.marcherMur, Memory.doubleSaut, Memory.transformationAqueuse, Memory.kusanagi, Memory.chakraVie, Memory.acierRenforce, Memory.clan, Memory.kamiFujin, Memory.kamiRaijin, Memory.kamiSarutahiko, Memory.kamiSusanoo, Memory.kamiKagutsuchi };
			skinData = new int[] { Memory.masque, Memory.costume, Memory.couleurCostume, Memory.detailCostume, Memory.couleurMasque, Memory.detailMasque };
			instantiationData = new object[2];
			instantiationData [0] = playerData;
			instantiationData [1] = skinData;

			// Players get the networked first-person prefab with their stats and six appearance
			// values.
			Memory.PlayerOrigine = PhotonNetwork.Instantiate ("Ninja/FirstPersonControllerNetwork", Memory.GetRespawn (), Quaternion.identity, 0, instantiationData);
		} else {
			// Spectators get the free camera with five fields and no appearance data.
			playerData = new string[] { Memory.login, Memory.classe, Memory.xp, Memory.grade, Memory.clan };
			skinData = new int[] {};
			instantiationData = new object[2];
			instantiationData [0] = playerData;
			instantiationData [1] = skinData;

			Memory.PlayerOrigine = PhotonNetwork.Instantiate ("Ninja/FlyCam", Memory.GetRespawn (), Quaternion.identity, 0, instantiationData);
		}

		isLaunchingNetwork = false;

		EndStart ();
	}
	
	/// <summary>
	/// Hands control to the spawned player and hides the menu.
	/// </summary>
	public virtual void EndStart ()
	{
		// The spawned prefab needs a child called "Main Camera".
		Memory.MainCamera = Memory.PlayerOrigine.transform.Find ("Main Camera").gameObject.GetComponent<Camera> ();
		GameObject minimap = Instantiate (Memory.Minimap, Memory.PlayerOrigine.transform.position, Quaternion.identity);
		// The minimap looks straight down and follows the player.
		minimap.transform.eulerAngles = new Vector3 (90f, 0f, 0f);
		(minimap.GetComponent ("Minimap") as Minimap).perso = Memory.PlayerOrigine.transform;
		
		Cursor.lockState = CursorLockMode.Locked;
		
		// Page.None draws no page if the menu is shown again.
		Memory.CurrentPage = Page.None;
		Memory.ForceQualityUpdate = true;
		
		// Deactivating the object stops OnGUI and the coroutines started on it; as a
		// MonoBehaviourPunCallbacks it also stops receiving Photon callbacks.
		this.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Photon sends changes only, so each entry is merged: removed rooms are deleted, others are
	/// added or replaced.
	/// </summary>
	public override void OnRoomListUpdate (List<RoomInfo> roomList)
	{
		if (Memory.debug) {
			Debug.Log ("OnRoomListUpdate");
		}
		foreach (RoomInfo info in roomList) {
			if (info.RemovedFromList) {
				if (this.cachedRoomList.ContainsKey (info.Name)) {
					this.cachedRoomList.Remove (info.Name);
				}
			} else {
				if (this.cachedRoomList.ContainsKey (info.Name)) {
					this.cachedRoomList [info.Name] = info;
				} else {
					this.cachedRoomList.Add (info.Name, info);
				}
			}
		}
	}
	
	/// <summary>
	/// A working connection resets the retry count.
	/// </summary>
	public override void OnConnected ()
	{
		PhotonTryConnect = 0;
	}
	
	/// <summary>
	/// Shows a join failure for 10 seconds; the details go to the log only in debug mode.
	/// </summary>
	public override void OnJoinRoomFailed (short returnCode, string message)
	{
		if (Memory.debug) {
			Debug.LogErrorFormat ("Room join failed with error code {0} and error message {1}", returnCode, message);
		}
		this.NetworkError = "Join Room Fail : Most likely because the room does not exist or the room is full.";
		this.TimeError = Time.time + 10;
	}
	
	/// <summary>
	/// Shows a creation failure for 10 seconds.
	/// </summary>
	public override void OnCreateRoomFailed (short returnCode, string message)
	{
		if (Memory.debug) {
			Debug.LogErrorFormat ("Room creation failed with error code {0} and error message {1}", returnCode, message);
		}
		this.NetworkError = "Create Room Fail : Most likely because the room name is already in use..";
		this.TimeError = Time.time + 10;
	}
	
	/// <summary>
	/// Joins the common lobby so room list updates start arriving.
	/// </summary>
	public override void OnConnectedToMaster ()
	{
		if (Memory.debug) {
			Debug.Log ("OnConnectedToMaster");
		}
		PhotonNetwork.JoinLobby (this.commonLobby);
	}
	
	/// <summary>
	/// Shows the cause, ends any launch, drops the stale room list and starts a reconnection;
	/// ConnectToPhoton runs up to its first wait during this call, so its own message replaces the
	/// cause on screen.
	/// </summary>
	public override void OnDisconnected (DisconnectCause cause)
	{
		if (Memory.debug) {
			Debug.Log ("OnDisconnected");
		}
		ErrorDisconnectCause (cause);
		this.isLaunchingNetwork = false;
		this.cachedRoomList.Clear ();
		StartCoroutine (this.ConnectToPhoton ());
	}
	
	/// <summary>
	/// The room list is rebuilt from the updates that follow.
	/// </summary>
	public override void OnJoinedLobby ()
	{
		if (Memory.debug) {
			Debug.Log ("OnJoinedLobby");
		}
		this.cachedRoomList.Clear ();
	}
	
	public override void OnLeftLobby ()
	{
		if (Memory.debug) {
			Debug.Log ("OnLeftLobby");
		}
		this.cachedRoomList.Clear ();
	}
	
	/// <summary>
	/// Waits 3 seconds and reconnects, unless the retry limit has been passed.
	/// </summary>
	public virtual IEnumerator ConnectToPhoton ()
	{
		if (this.PhotonTryConnect > this.PhotonMaxTryConnect) {
			NetworkError = "Impossible To Connect To Photon... maximum try reached :'(";
			TimeError = Time.time + 10;
			yield break;
		}
		
		NetworkError = "Disconnected From Photon... reconnecting !";
		TimeError = Time.time + 10;
		
		yield return new WaitForSeconds (3);
		
		this.PhotonTryConnect++;
		
		this.ConnectingToPhoton ();
	}
	
	/// <summary>
	/// Fixed "eu" region; the game version is used as AppVersion, which Photon uses to keep clients
	/// with different values apart.
	/// </summary>
	public void ConnectingToPhoton ()
	{
		if (!PhotonNetwork.IsConnected) {
			PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "eu";
			PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion = Memory.GameVersion;
			PhotonNetwork.ConnectUsingSettings ();
		}
	}
	
	/// <summary>
	/// Turns a Photon disconnect cause into a message shown for 10 seconds, and ends any launch.
	/// </summary>
	public virtual void ErrorDisconnectCause (DisconnectCause cause)
	{
		string data = "";
		switch (cause) {
			case DisconnectCause.None:
				data = "No error was tracked.";
				break;
			case DisconnectCause.ExceptionOnConnect:
				data = "OnStatusChanged: The server is not available or the address is wrong. Make sure the port is provided and the server is up.";
				break;
			case DisconnectCause.DnsExceptionOnConnect:
				data = "OnStatusChanged: Dns resolution for a hostname failed. The exception for this is being catched and logged with error level.";
				break;
			case DisconnectCause.ServerAddressInvalid:
				data = "OnStatusChanged: The server address was parsed as IPv4 illegally. An illegal address would be e.g. 192.168.1.300. IPAddress.TryParse() will let this pass but our check won't.";
				break;
			case DisconnectCause.Exception:
				data = "OnStatusChanged: Some internal exception caused the socket code to fail. This may happen if you attempt to connect locally but the server is not available. In doubt: Contact Exit Games.";
				break;
			case DisconnectCause.ServerTimeout:
				data = "OnStatusChanged: The server disconnected this client due to timing out (missing acknowledgement from the client).";
				break;
			case DisconnectCause.ClientTimeout:
				data = "OnStatusChanged: This client detected that the server's responses are not received in due time.";
				break;
			case DisconnectCause.DisconnectByServerLogic:
				data = "OnStatusChanged: The server disconnected this client from within the room's logic (the C# code).";
				break;
			case DisconnectCause.DisconnectByServerReasonUnknown:
				data = "OnStatusChanged: The server disconnected this client for unknown reasons.";
				break;
			case DisconnectCause.InvalidAuthentication:
				data = "OnOperationResponse: Authenticate in the Photon Cloud with invalid AppId. Update your subscription or contact Exit Games.";
				break;
			case DisconnectCause.CustomAuthenticationFailed:
				data = "OnOperationResponse: Authenticate in the Photon Cloud with invalid client values or custom authentication setup in Cloud Dashboard.";
				break;
			case DisconnectCause.AuthenticationTicketExpired:
				data = "The authentication ticket should provide access to any Photon Cloud server without doing another authentication-service call. However, the ticket expired.";
				break;
			case DisconnectCause.MaxCcuReached:
				data = "OnOperationResponse: Authenticate (temporarily) failed when using a Photon Cloud subscription without CCU Burst. Update your subscription.";
				break;
			case DisconnectCause.InvalidRegion:
				data = "OnOperationResponse: Authenticate when the app's Photon Cloud subscription is locked to some (other) region(s). Update your subscription or master server address.";
				break;
			case DisconnectCause.OperationNotAllowedInCurrentState:
				data = "OnOperationResponse: Operation that's (currently) not available for this client (not authorized usually). Only tracked for op Authenticate.";
				break;
			case DisconnectCause.DisconnectByClientLogic:
				data = "OnStatusChanged: The client disconnected from within the logic (the C# code).";
				break;
			case DisconnectCause.DisconnectByOperationLimit:
				data = "The client called an operation too frequently and got disconnected due to hitting the OperationLimit. This triggers a client-side disconnect, too. To protect the server, some operations have a limit. When an OperationResponse fails with ErrorCode.OperationLimitReached, the client disconnects.";
				break;
			case DisconnectCause.DisconnectByDisconnectMessage:
				data = "The client received a \"Disconnect Message\" from the server. Check the debug logs for details. ";
				break;
			default:
				data = "Some exception caused the connection to close.";
				break;
		}
		
		NetworkError = "Connection Fail : " + data;
		if (Memory.debug) {
			Debug.Log (NetworkError);
		}
		TimeError = Time.time + 10;
		this.isLaunchingNetwork = false;
	}

	/// <summary>
	/// Registers a dropdown and returns its id, its index in the list; labels holds name and
	/// description text indices in pairs, and an empty allowed set shows every entry.
	/// </summary>
	public virtual int AddListeDeroulante(float posX, float posY, int[] labels, int[] autorize, int selectedIndex) {
		if (null == this.listeDeroulante) {
			this.listeDeroulante = new List<ListeDeroulante> ();
		}
		this.listeDeroulante.Add (new ListeDeroulante (labels, posX, posY, false, selectedIndex, autorize));
		return this.listeDeroulante.Count - 1;
	}

	/// <summary>
	/// Restricts a list to the names in autorize; an empty array lifts the restriction.
	/// </summary>
	public virtual void SetListeDeroulanteAutorize(int id, int[] autorize) {
		if (this.listeDeroulante.Count > id) {
			ListeDeroulante l = this.listeDeroulante [id];
			if (autorize.Length > 0) {
				List<int> autorized = new List<int> ();
				int firstActif = -1;
				// Keeps the allowed names in label order and notes the first allowed entry: labels
				// 10, 11, 20, 21, 30, 31 with autorize {30} keep {30}, first entry 2.
				for (int i = 0; i < l.labels.Length; i += 2) {
					if (autorize.Contains (l.labels [i])) {
						autorized.Add (l.labels [i]);
						if (firstActif < 0) {
							firstActif = i / 2;
						}
					}
				}
				// If the current choice is no longer allowed, the selection moves to that first
				// allowed entry.
				if (!autorize.Contains (l.labels [this.listeDeroulante[id].selectedIndex*2])) {
					this.listeDeroulante [id].selectedIndex = firstActif;
				}
				l.autorize = autorized.ToArray ();
			} else {
				l.autorize = autorize;
			}
		}
	}

	/// <summary>
	/// An unknown id reads as 0.
	/// </summary>
	public virtual int GetIndexListeDeroulante(int id) {
		if (this.listeDeroulante.Count > id) {
			return this.listeDeroulante [id].selectedIndex;
		}
		return 0;
	}

	/// <summary>
	/// An unknown id is ignored; the position is not checked.
	/// </summary>
	public virtual void SetIndexListeDeroulante(int id, int pos) {
		if (this.listeDeroulante.Count > id) {
			this.listeDeroulante [id].selectedIndex = pos;
		}		
	}

	public virtual bool IsOpenListeDeroulante(int id) {
		return (this.listeDeroulante.Count > id && this.listeDeroulante [id].open);
	}

	/// <summary>
	/// Draws a dropdown at its stored position, relative to the page area when called before
	/// EndPage.
	/// </summary>
	public virtual void DrawListeDeroulante(int id) {
		if (this.listeDeroulante.Count > id) {			
			ListeDeroulante list = this.listeDeroulante [id];
		
			float maxListHeight = 200;
			float width = 318;
			float space = 34;
			// 34 px per visible entry: 8 entries give 272 px, more than 200, so the open list
			// scrolls inside 200 px.
			float height = space * (list.labels.Length / 2);
			if (list.autorize.Length > 0) {
				height = space * list.autorize.Length;
			}

			GUI.BeginGroup (new Rect (list.posX, list.posY, width + 32, height + space));
			// The header shows the selected entry's name and description; clicking it opens or
			// closes the list.
			if (GUI.Button (new Rect (0, 0, width, space), new GUIContent (Memory._TEXTES [list.labels [list.selectedIndex * 2]], Memory._TEXTES [list.labels [list.selectedIndex * 2 + 1]]), ListeDeroulanteFirstStyle)) {
				list.open = !list.open;
			}

			bool scroll = (height > maxListHeight);
			
			if (list.open) {
				if (scroll) {
					GUI.BeginGroup (new Rect (0, space, width, maxListHeight), "", ListeDeroulanteFondStyle);
					list.scrollPosition = GUI.BeginScrollView (new Rect (1, 1, width - 2, maxListHeight - 2), list.scrollPosition, new Rect (0, 0, width - 15, height));
				} else {
					GUI.BeginGroup (new Rect (0, space, width, height), "", ListeDeroulanteFondStyle);
				}
				float offset = 0;
				for (int i = 0; i < list.labels.Length; i += 2) {
					if (list.autorize.Length == 0 || list.autorize.Contains (list.labels [i])) {
						if (GUI.Button (new Rect (1, offset, width - (scroll ? 15 : 2), space - 1), new GUIContent (Memory._TEXTES [list.labels [i]], Memory._TEXTES [list.labels [i + 1]]), ListeDeroulanteStyle)) {
							list.open = false;
							// The stored index is the entry's position in the full label list,
							// even when entries are hidden.
							list.selectedIndex = i / 2;
							OnListeDeroulanteChange (id);
						}
						offset += space;
					}
				}
				if (scroll) {
					GUI.EndScrollView ();
					GUI.EndGroup ();
				} else {
					GUI.EndGroup ();
				}
			}
			GUI.EndGroup ();
		}
	}

	/// <summary>
	/// When the mode changes, CTF limits the map list to CTF maps; any other mode lifts the limit.
	/// </summary>
	public virtual void OnListeDeroulanteChange(int id) {
		if (this.listeDeroulante.Count > id) {
			if (id == typeJeu) {
				if (GetIndexListeDeroulante (typeJeu) == (int)GameMode.CTF) {
					SetListeDeroulanteAutorize (typeCarte, this.guiCTF);
				} else {
					SetListeDeroulanteAutorize (typeCarte, new int[] { });
				}
			}
		}
	}
}
