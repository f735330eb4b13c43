/*
 * Drives the local player's heads-up display and in-game menus in a Unity scene. Start runs as a
 * coroutine: on a copy of the player owned by another client it removes itself, otherwise it
 * copies the skin styles, waits for FPSParams to finish spawning and calls InitInfos, which
 * instantiates the GUIElement prefab, wires its Image and Text children and lays out one skill
 * icon per owned ability. Other components then push changes in through UpdateVie, UpdateChakra,
 * UpdateRage, UpdateMunition, the timeout coroutines and the Launch coroutines, most of which
 * first wait on isInterfaceOk or Pictos. OnGUI draws the immediate-mode parts every frame: chat,
 * kill and bonus feeds, hit markers and target markers. It also draws the pause, quit, options,
 * social, mission and scoreboard pages chosen by Memory.CurrentPage, which Update and the menu
 * buttons change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using CURE = Cure;

/// <summary>
/// The layout fields top, left and f are shared scratch values for all drawing methods, so each
/// drawing method sets top and left itself before it draws; nothing in them carries over from one
/// method to the next.
/// </summary>
[System.Serializable]
public class Interface2 : MonoBehaviour {
    public GUISkin skin; //Skin of the HUD
    /// <summary>
    /// The normal state of labelStyle, which is the skin's own label style and not a copy. Writing
    /// textColor here recolours every label drawn with labelStyle or the skin label until it is set
    /// again, which is why the drawing methods set it before they draw.
    /// </summary>
    private GUIStyleState skinLabelNormal;
    private FPSParams FPSParams; //Reference to FPSParams.cs
    private NetworkInit NetworkInit; //Reference to NetworkInit.cs
    private CapsuleCollider Collider; //Reference to the capsule collider that surround the GameObject
    private Transform thisTransform; //Reference to the transform of the GameObject
    private PhotonView thisNetworkView;
    private vp_FPCamera FPCamera;
    /// <summary>
    /// Colour of the player's class, set in InitInfos; the overlay coroutines rewrite its alpha on
    /// every frame they run and tint their Image with it.
    /// </summary>
    private Color classeColor;
    /// <summary>
    /// Empty until InitInfos fills it, or Start for a spectator; OnGUI draws nothing while it is
    /// empty.
    /// </summary>
    private string classe = "";
    /// <summary>
    /// Level set by UpdateExperience and read by ShowMission to pick the mission description tier.
    /// </summary>
    private int lvl;
    /// <summary>
    /// Becomes true as the last step of InitInfos; the Update coroutines wait on it, so calls that
    /// arrive while the player is still spawning are applied once the HUD objects exist.
    /// </summary>
    [System.NonSerialized]
    public bool isInterfaceOk = false;

    //Police & style
    public Font ArialFont; //Chat Font
    public Font Arial16Font;
    public Font ArialSFont;
    private GUIStyle Arial16Style;

    //Chat & menus
    [System.NonSerialized]
    public int showInterface = 0;
    /// <summary>
    /// While true, OnGUI draws the chat text field and also runs its drawing pass on key and layout
    /// events so the field receives typing.
    /// </summary>
    [System.NonSerialized]
    public bool showChatText = false;//Set to true to show chat input
    /// <summary>
    /// Switches the chat area from the fading recent messages to the scrollable full history;
    /// ChatHistoriqueMessage toggles it.
    /// </summary>
    [System.NonSerialized]
    public bool showHistorique = false;
    [System.NonSerialized]
    public string msgChatText = "";//The mesgae that the player types
    /// <summary>
    /// Earliest time at which ChatMessage may toggle the chat field again, a 0.2 s debounce so one
    /// key press does not open and close it.
    /// </summary>
    private float chatTime = 0f;
    /// <summary>
    /// Same 0.2 s debounce for the history toggle in ChatHistoriqueMessage.
    /// </summary>
    private float chatHistoriqueTime = 0f;
    [System.NonSerialized]
    public bool showMenu = false;//Set to true to show menu/scoreboard
    public Texture2D fadeOutTexture; //The texture that will overlay the screen. This can be a black image or a loading graphic
    // player
    private GUIStyle retourStyle;
    private GUIStyle titreStyle;
    private GUIStyle titre1Style;
    private GUIStyle menuStyle;
    private GUIStyle pleinEcranStyle;
    private GUIStyle beginAreaStyle;
    private GUIStyle beginAreaBigStyle;
    private GUIStyle blancStyle;
    private GUIStyle loginStyle;
    private GUIStyle labelStyle;
    private GUIStyle fieldStyle;
    private GUIStyle munitionStyle;
    private GUIStyle buttonStyle;
    private GUIStyle button2Style;
    private GUIStyle boxStyle;
    private GUIStyle hScrollbarStyle;
    private GUIStyle vScrollbarStyle;
    private GUIStyle hSliderStyle;
    private GUIStyle hSliderThumbStyle;
    private GUIStyle toggleStyle;

    public Texture2D BloodIndication;	//The texture that will be displayed when player is hit
    /// <summary>
    /// Hit markers currently shown; entries 0 to BloodPositionNum − 1 are live, SetDamageIndication
    /// appends and ShowDamage removes expired ones by shifting the rest down.
    /// </summary>
    private BloodIndicMem[] BloodPosition = new BloodIndicMem[10];
    /// <summary>
    /// Number of live entries in BloodPosition, from 0 to 10.
    /// </summary>
    private int BloodPositionNum = 0; //Counter for damage indication
    private AudioSource Blood; //Reference to the AudioSource that is attached to the GameObject. It is as child of this GameObject in the hierarchy	
    private Son Musique; //Reference to the Son.cs

    //Player info
    private Event e;
    public GameObject GUIElement;
    /// <summary>
    /// Instance of GUIElement, created once by InitInfos and reused if InitInfos runs again; the
    /// quit buttons destroy it.
    /// </summary>
    private GameObject GUIElementI;

    //Icones
    public Texture2D BarreEmpty, BarreFull;
    public Texture2D Epee, Kunai, KunaiOff, KunaiExplosif, KunaiExplosifOff, Shuriken, ShurikenOff, ShurikenOmbre, ShurikenOmbreOff, ChakraIcone, VieIcone, Protection, Bouclier, BouclierOff, Boule, BouleOff, Deflagration, DeflagrationOff, ChangerObjet, ChangerObjetOff, TransformationAqueuse, TransformationAqueuseOff, MarcherMur, MarcherMurOff, DoubleSaut, MultiShoot, MultiShootOff, Resistance, ResistanceOff, Invisibilite, InvisibiliteOff, Pieux, PieuxNB, Phoenix, PhoenixNB, Teleportation, TeleportationOff, Vague, VagueNB, Tornade, TornadeNB, Tonneau, Poison, Makibishi, MakibishiOff, Fumigene, FumigeneOff, Kusanagi, KusanagiOff, AcierRenforce, AcierRenforceOff, ChakraVie, ChakraVieOff, Feu, KamiFujin, KamiFujinOff, KamiRaijin, KamiRaijinOff, KamiSarutahiko, KamiSarutahikoOff, KamiSusanoo, KamiSusanooOff, KamiKagutsuchi, KamiKagutsuchiOff;
    private Vector2 scrollHistoriquePosition = Vector2.zero;
    /// <summary>
    /// Content height of the chat history scroll view; AddMessage adds each new message's height
    /// and resets it to 0 when the list was empty.
    /// </summary>
    private float historiqueHeight;
    private Vector2 scrollSocialPosition;
    //Cible mission
    public Texture2D cibleCentre;
    public Texture2D cibleGauche;
    public Texture2D cibleGaucheBleue;
    public Texture2D cibleGaucheRouge;
    private Vector2 scrollMissionPosition;
    /// <summary>
    /// Name used in an assassination briefing; kept between frames so the text does not change
    /// while shown, and cleared when the mission is deleted.
    /// </summary>
    private string loginMission = "";
    //cible drapeau
    public Texture2D sashi01, sashi02; //Picto des drapeaux
    //toolbar
    private int toolbarInt = -1;
    private Vector2 scrollInputPosition = Vector2.zero;
    /// <summary>
    /// Name of the input waiting for a new key; while it is not empty OnGUI binds the next key
    /// release or mouse press to it and then clears it.
    /// </summary>
    [System.NonSerialized]
    public string Input2Detect = "";
    /// <summary>
    /// World position of the current mission target, or zero for none; Update refreshes it on a
    /// timer and OnGUI passes it to ShowCible.
    /// </summary>
    private Vector3 cibleMission = Vector3.zero;
    /// <summary>
    /// Time after which Update recomputes cibleMission: 0.1 s later for an assassination, 0.5 s
    /// later for a course.
    /// </summary>
    private float TimeUpdateCibleMission = 0f;
    /// <summary>
    /// Active direct children of the course mission object, rebuilt every frame by LaunchMission
    /// and scanned by Update for the one nearest the camera.
    /// </summary>
    private List<Transform> pieces = new List<Transform>();
    private JoueurCompteur jc;
    /// <summary>
    /// Icon size and gap in pixels; one slot is widthPicto + espacePicto = 39 px wide, and the
    /// timer bars and rage overlay are sized from these values too.
    /// </summary>
    private float widthPicto = 35f;
    private float heightPicto = 35f;
    private float espacePicto = 4f;
    /// <summary>
    /// Which skills the player owns, set by InitInfos; each true flag adds one icon to the skill
    /// bar and one 39 px slot to its width.
    /// </summary>
    private bool isProtection = false;
    private bool isBoule = false;
    private bool isDoubleSaut = false;
    private bool isBouclier = false;
    private bool isDeflagration = false;
    private bool isInvisibleman = false;
    private bool isChangerObjet = false;
    private bool isTransformationAqueuse = false;
    private bool isMultishoot = false;
    private bool isResistanceExplosion = false;
    private bool isMarcherMur = false;
    private bool isPhoenix = false;
    private bool isVague = false;
    private bool isPieux = false;
    private bool isTeleportation = false;
    private bool isTornade = false;
    private bool isKusanagi = false;
    private bool isAcierRenforce = false;
    private bool isChakraVie = false;
    private bool isKamiFujin = false;
    private bool isKamiRaijin = false;
    private bool isKamiSarutahiko = false;
    private bool isKamiSusanoo = false;
    private bool isKamiKagutsuchi = false;
    /// <summary>
    /// Set when Start removes this component from another client's player, so Update and OnGUI
    /// return at once for the rest of that frame.
    /// </summary>
    private bool isDestroying = false;

    /// <summary>
    /// Scratch values reused by the drawing methods within one call; none of them means anything
    /// between calls.
    /// </summary>
    private Vector3 screenPos;
    private Vector2 missionSize;
    private float top, left, f;
    private Transform cameraTransform;
    //HUD
    private Image cibleGUI, selectedGUI, selectedRageGUI;
    private Text gradeGUI, levelGUI;
    private Text texteVieGUI, texteChakraGUI, texteExperienceGUI, texteExperienceLastGUI, texteExperienceGetGUI;
    private Image barreVieGUI, barreChakraGUI, iconeExperienceSaveGUI, iconeExperienceErrorGUI, barreExperienceGUI;//jutsus
    private Image jutsuBouclierGUI, jutsuRockFeuGUI;
    /// <summary>
    /// Images for four kami states keyed by name, created in InitInfos and refreshed every frame by
    /// UpdateKami.
    /// </summary>
    private Dictionary<string, Image> jutsuKamiGUI;
    private Image missionBG, missionCourse, missionAssassinat;
    private Text missionTitre, missionDescription, missionTemps;
    private Image reseauBG;
    private Text reseauTitre, reseauDescription, reseauTemps;
    private Image ctfBG;
    private Text ctfBleu, ctfRouge;
    private Image reseau;//net 0/1/2
    private Text dashingReady;//text
    private RectTransform rectDashing;

    /// <summary>
    /// Description of every possible skill icon (textures, prefab, input name, shown or not), keyed
    /// by the names other components pass to UpdateArme, UpdateMunition and the timeout methods.
    /// </summary>
    Dictionary<string, PictoConfig> PictoConfig;
    /// <summary>
    /// Live icon objects, only for entries of PictoConfig whose show flag is true; methods test
    /// ContainsKey first, so a call for a skill the player lacks does nothing.
    /// </summary>
    Dictionary<string, Picto> Pictos;
    //Update
    private bool isUpdatingBouclier = false;
    private bool isUpdatingRockFeu = false;
    private bool isUpdatingAcierRenforce = false;

    /// <summary>
    /// Screen size read at the start of each OnGUI call and used by every drawing method during
    /// that call.
    /// </summary>
    private float maxHeight;
    private float maxWidth;

    /// <summary>
    /// Runs as a coroutine because it may have to wait for the player to finish spawning. This
    /// component's parent is the camera holder and the parent above that carries the PhotonView,
    /// FPSParams, NetworkInit and collider; with no PhotonView at all the component still registers
    /// itself in Memory.
    /// </summary>
    public virtual IEnumerator Start() {
        Transform finder = null;
        this.Input2Detect = "";
        this.isDestroying = false;
        this.thisTransform = this.transform.parent;
        this.thisNetworkView = this.thisTransform.parent.GetComponent(typeof(PhotonView)) as PhotonView;
        if (this.thisNetworkView) {
            // A copy of the player owned by another client keeps no HUD. Destroy takes effect only
            // at the end of the frame, so isDestroying is also set to stop Update and OnGUI from
            // running in between.
            if (!this.thisNetworkView.IsMine) {
                Destroy(this);
                this.isDestroying = true;
                yield break;
            }
            Memory.Interface2 = this;
        } else {
            Memory.Interface2 = this;
        }
        this.cameraTransform = this.thisTransform.GetComponent<Camera>().transform;
        // The saved field of view is applied to the main camera each time the HUD starts.
        Memory.MainCamera.fieldOfView = Memory.GetFieldOfView();
        //GUI element
        this.FPCamera = (vp_FPCamera)this.thisTransform.gameObject.GetComponent(typeof(vp_FPCamera));
        // A spectator gets its class name here, since OnGUI refuses to draw while classe is empty;
        // other players get it in InitInfos.
        if (Memory.isSpectateur) {
            this.classe = Calculate.GetClasse(Memory.classe)[0];
        }

        //Style
        this.retourStyle = new GUIStyle(this.skin.GetStyle("retour"));
        // New GUIStyle objects copied from the skin, so the alignment and colour changes made
        // later stay local to this component.
        this.titreStyle = new GUIStyle(this.skin.GetStyle("titre"));
        this.titre1Style = new GUIStyle(this.skin.GetStyle("sousTitre"));
        this.menuStyle = new GUIStyle(this.skin.GetStyle("menu"));
        this.pleinEcranStyle = new GUIStyle(this.skin.GetStyle("pleinEcran"));
        this.beginAreaStyle = new GUIStyle(this.skin.GetStyle("beginArea"));
        this.beginAreaBigStyle = new GUIStyle(this.skin.GetStyle("beginAreaBig"));
        this.blancStyle = new GUIStyle(this.skin.GetStyle("blanc"));
        this.blancStyle.alignment = TextAnchor.MiddleRight;
        this.loginStyle = new GUIStyle(this.skin.GetStyle("login"));
        // labelStyle, fieldStyle and toggleStyle are the skin's own objects, since GUIStyle is a
        // class; the alignment set here and any colour written through skinLabelNormal change the
        // skin label itself.
        this.labelStyle = this.skin.label;
        this.labelStyle.alignment = TextAnchor.UpperLeft;
        this.fieldStyle = this.skin.textField;
        this.munitionStyle = new GUIStyle(this.labelStyle);
        this.munitionStyle.alignment = TextAnchor.MiddleCenter;
        this.munitionStyle.normal.textColor = Color.black;
        this.buttonStyle = new GUIStyle(this.skin.button);
        this.button2Style = new GUIStyle(this.skin.GetStyle("button2"));
        this.boxStyle = new GUIStyle(this.skin.box);
        this.hScrollbarStyle = new GUIStyle(this.skin.horizontalScrollbar);
        this.vScrollbarStyle = new GUIStyle(this.skin.verticalScrollbar);
        this.hSliderStyle = new GUIStyle(this.skin.horizontalSlider);
        this.hSliderThumbStyle = new GUIStyle(this.skin.horizontalSliderThumb);
        this.skinLabelNormal = this.labelStyle.normal;
        this.toggleStyle = this.skin.toggle;
        // The player-level components sit on the object two levels above this component.
        GameObject cam = this.thisTransform.parent.gameObject;
        if (cam) {
            this.FPSParams = cam.GetComponent(nameof(this.FPSParams)) as FPSParams; //Find the instance of FPSParams that is attached to the GameObject
            this.NetworkInit = cam.GetComponent(nameof(this.NetworkInit)) as NetworkInit; // Find the instance of NetworkInit that is attached to the GameObject
            this.Collider = (CapsuleCollider)cam.GetComponent(typeof(CapsuleCollider)); // Get the collider attached to the GameObject
        }

        //Prefabs police
        this.Arial16Style = new GUIStyle();
        this.Arial16Style.font = this.Arial16Font;
        this.Arial16Style.alignment = TextAnchor.MiddleCenter;
        this.Arial16Style.normal.textColor = Color.white;
        //sounds
        finder = this.thisTransform.parent.Find("Blood");
        if (finder) {
            this.Blood = (AudioSource)finder.GetComponent(typeof(AudioSource)); // Get the audio attached to the GameObject
        }
        finder = this.thisTransform.parent.Find("Musique");
        if (finder) {
            this.Musique = (Son)finder.GetComponent(typeof(Son)); // Get the Son attached to the GameObject
        }
        //Server & client starter wait spawn
        if (this.FPSParams) {
            // FPSParams sets isInstantiate once the player is set up, and InitInfos reads its
            // skill values, so it must not run earlier; without FPSParams there is nothing to wait
            // for.
            while (!this.FPSParams.isInstantiate) {
                yield return null;
            }
        }
        this.InitInfos();
        //Supprim mission finish
        if (Memory.Mission) {
            // A mission left over from an earlier game is removed, and the cached target name is
            // cleared with it.
            Memory.Mission.DeleteMission();
        }
        this.loginMission = "";
    }
    /// <summary>
    /// Builds the uGUI part of the HUD from the player's class, level and owned skills, then sets
    /// isInterfaceOk. That flag comes last so the coroutines waiting on it only resume once every
    /// Image and Text field below is assigned.
    /// </summary>
    public virtual void InitInfos() {
        this.classeColor = Calculate.GetCouleur(Calculate.GetClasse(Memory.classe)[1]);
        this.classe = Calculate.GetClasse(Memory.classe)[0];
        // Level computed from the experience and grade read through CURE; the Protection icon is
        // shown only while the level is 45 or lower.
        Jutsu niv = Calculate.GetNiveau(System.Convert.ToDouble(CURE.decryptAES(Memory.xp)), (int)CURE.deObfuscate(Memory.grade));
        this.isProtection = niv.niveau <= 45;
        if (this.FPSParams) { // a spectator's fly camera has none
        this.isBoule = CURE.deObfuscate(this.FPSParams.boule) > 0f;
        this.isDoubleSaut = CURE.deObfuscate(this.FPSParams.doubleSaut) > 0f;
        this.isBouclier = CURE.deObfuscate(this.FPSParams.bouclier) > 0f;
        this.isKusanagi = CURE.deObfuscate(this.FPSParams.kusanagi) > 0f;
        this.isAcierRenforce = CURE.deObfuscate(this.FPSParams.acierRenforce) > 0f;
        this.isChakraVie = CURE.deObfuscate(this.FPSParams.chakraVie) > 0f;
        this.isDeflagration = CURE.deObfuscate(this.FPSParams.deflagration) > 0f;
        this.isInvisibleman = CURE.deObfuscate(this.FPSParams.invisibleman) > 0f;
        this.isChangerObjet = CURE.deObfuscate(this.FPSParams.changerObjet) > 0f;
        this.isTransformationAqueuse = CURE.deObfuscate(this.FPSParams.transformationAqueuse) > 0f;
        this.isMultishoot = CURE.deObfuscate(this.FPSParams.multishoot) > 0f;
        this.isResistanceExplosion = CURE.deObfuscate(this.FPSParams.resistanceExplosion) > 0f;
        this.isMarcherMur = CURE.deObfuscate(this.FPSParams.marcherMur) > 0f;
        this.isPhoenix = CURE.deObfuscate(this.FPSParams.phoenix) > 0f;
        this.isVague = CURE.deObfuscate(this.FPSParams.vague) > 0f;
        this.isPieux = CURE.deObfuscate(this.FPSParams.pieux) > 0f;
        this.isTeleportation = CURE.deObfuscate(this.FPSParams.teleportation) > 0f;
        this.isTornade = CURE.deObfuscate(this.FPSParams.tornade) > 0f;
        this.isKamiFujin = CURE.deObfuscate(this.FPSParams.kamiFujin) > 0f;
        this.isKamiRaijin = CURE.deObfuscate(this.FPSParams.kamiRaijin) > 0f;
        this.isKamiSarutahiko = CURE.deObfuscate(this.FPSParams.kamiSarutahiko) > 0f;
        this.isKamiSusanoo = CURE.deObfuscate(this.FPSParams.kamiSusanoo) > 0f;
        this.isKamiKagutsuchi = CURE.deObfuscate(this.FPSParams.kamiKagutsuchi) > 0f;
        }

        // Starts at 7 for the sword, kunai, explosive kunai, shuriken, shadow shuriken, smoke and
        // makibishi, which PictoConfig always shows; each owned skill adds one, so nb equals the
        // number of icons created further down.
        int nb = 7;
        if (this.isProtection) {
            nb++;
        }
        if (this.isBoule) {
            nb++;
        }
        if (this.isBouclier) {
            nb++;
        }
        if (this.isKusanagi) {
            nb++;
        }
        if (this.isAcierRenforce) {
            nb++;
        }
        if (this.isChakraVie) {
            nb++;
        }
        if (this.isDeflagration) {
            nb++;
        }
        if (this.isInvisibleman) {
            nb++;
        }
        if (this.isChangerObjet) {
            nb++;
        }
        if (this.isTransformationAqueuse) {
            nb++;
        }
        if (this.isMultishoot) {
            nb++;
        }
        if (this.isResistanceExplosion) {
            nb++;
        }
        if (this.isMarcherMur) {
            nb++;
        }
        if (this.isDoubleSaut) {
            nb++;
        }
        if (this.isVague) {
            nb++;
        }
        if (this.isPieux) {
            nb++;
        }
        if (this.isPhoenix) {
            nb++;
        }
        if (this.isTeleportation) {
            nb++;
        }
        if (this.isTornade) {
            nb++;
        }
        if (this.isKamiFujin) {
            nb++;
        }
        if (this.isKamiRaijin) {
            nb++;
        }
        if (this.isKamiSarutahiko) {
            nb++;
        }
        if (this.isKamiSusanoo) {
            nb++;
        }
        if (this.isKamiKagutsuchi) {
            nb++;
        }
        // Width of the skill bar: one 39 px slot per icon plus 45 px. Example: owning only
        // Protection and Boule gives nb = 9 and centerW = 39 × 9 + 45 = 396.
        float centerW = (this.widthPicto + this.espacePicto) * nb + 45f;

        //GUI element
        if (this.GUIElementI == null) {
            this.GUIElementI = Instantiate(this.GUIElement, Vector3.zero, Quaternion.identity);
        }
        // The prefab instance is created only when none exists yet; a later call reuses it and
        // looks up its children again. It is parented to the map's root without keeping world
        // position and moved to the origin.
        this.GUIElementI.name = "GUIElement";
        this.GUIElementI.transform.SetParent(Memory.Map.transform.root, false);
        this.GUIElementI.transform.position = Vector3.zero;
        this.jutsuBouclierGUI = this.GUIElementI.transform.Find("JutsuBouclier").GetComponent<Image>();
        this.jutsuBouclierGUI.enabled = false;
        this.jutsuRockFeuGUI = this.GUIElementI.transform.Find("JutsuRockFeu").GetComponent<Image>();
        this.jutsuRockFeuGUI.enabled = false;
        this.cibleGUI = this.GUIElementI.transform.Find("Cible").GetComponent<Image>();
        // The Mission, Reseau and CTF panels are optional; their parts start hidden, and
        // LaunchMission or the Launch coroutine of the game mode turns them on.
        Transform panel = this.GUIElementI.transform.Find("Mission");
        if (panel) {
            this.missionBG = panel.GetComponent<Image>();
            this.missionCourse = panel.Find("Course").GetComponent<Image>();
            this.missionCourse.enabled = false;
            this.missionAssassinat = panel.Find("Assassinat").GetComponent<Image>();
            this.missionAssassinat.enabled = false;
            this.missionTitre = panel.Find("Titre").GetComponent<Text>();
            this.missionTitre.enabled = false;
            this.missionDescription = panel.Find("Description").GetComponent<Text>();
            this.missionDescription.enabled = false;
            this.missionTemps = panel.Find("Temps").GetComponent<Text>();
            this.missionTemps.enabled = false;
            this.missionBG.enabled = false;
        }
        panel = this.GUIElementI.transform.Find("Reseau");
        if (panel) {
            this.reseauBG = panel.GetComponent<Image>();
            this.reseauTitre = panel.Find("Titre").GetComponent<Text>();
            this.reseauTitre.enabled = false;
            this.reseauDescription = panel.Find("Description").GetComponent<Text>();
            this.reseauDescription.enabled = false;
            this.reseauTemps = panel.Find("Temps").GetComponent<Text>();
            this.reseauTemps.enabled = false;
            this.reseauBG.enabled = false;
        }
        panel = this.GUIElementI.transform.Find("CTF");
        if (panel) {
            this.ctfBG = panel.GetComponent<Image>();
            this.ctfBleu = panel.Find("scoreBleu").GetComponent<Text>();
            this.ctfBleu.enabled = false;
            this.ctfRouge = panel.Find("scoreRed").GetComponent<Text>();
            this.ctfRouge.enabled = false;
            this.ctfBG.enabled = false;
        }
        // The top-left panel holds identity, health, chakra and experience; UpdateVie,
        // UpdateChakra and UpdateExperience write to the fields assigned here.
        Transform hg = this.GUIElementI.transform.Find("HautGauche");
        if (hg) {
            hg.Find("Avatar").GetComponent<Image>().sprite = Memory.avatar.ToSprite();
            hg.Find("Login").GetComponent<Text>().text = Memory.getLogin(Memory.clan, Memory.login);
            hg.Find("Classe").GetComponent<Text>().text = this.classe;
            this.gradeGUI = hg.Find("Grade").GetComponent<Text>();
            this.levelGUI = hg.Find("Level").GetComponent<Text>();
            this.texteVieGUI = hg.Find("TexteVie").GetComponent<Text>();
            this.barreVieGUI = hg.Find("BarreVie").GetComponent<Image>();
            this.texteChakraGUI = hg.Find("TexteChakra").GetComponent<Text>();
            this.barreChakraGUI = hg.Find("BarreChakra").GetComponent<Image>();
            this.texteExperienceGUI = hg.Find("TexteExperience").GetComponent<Text>();
            this.texteExperienceLastGUI = hg.Find("TexteExperienceLast").GetComponent<Text>();
            this.texteExperienceLastGUI.enabled = false;
            this.texteExperienceGetGUI = hg.Find("TexteExperienceGet").GetComponent<Text>();
            this.texteExperienceGetGUI.enabled = false;
            this.iconeExperienceSaveGUI = hg.Find("IconeExperienceSave").GetComponent<Image>();
            this.iconeExperienceSaveGUI.enabled = false;
            this.iconeExperienceErrorGUI = hg.Find("IconeExperienceError").GetComponent<Image>();
            this.iconeExperienceErrorGUI.enabled = false;
            this.barreExperienceGUI = hg.Find("BarreExperience").GetComponent<Image>();
            this.dashingReady = hg.Find("Dashing").GetComponent<Text>();
            this.rectDashing = this.dashingReady.GetComponent<RectTransform>();

            //jutsu
            if (this.jutsuKamiGUI == null) {
                this.jutsuKamiGUI = new Dictionary<string, Image>();
            }

            // Four kami images stacked 25 px apart next to the avatar, at y = 37, 12, −13 and −38;
            // UpdateKami reads them by these four names, and Fujin has no image here.
            string[] kamiNames = new string[] { "Raijin", "Sarutahiko", "Susanoo", "Kagutsuchi" };
            for (int i = 0; i < kamiNames.Length; i++) {
                GameObject kami = new GameObject("kami" + kamiNames[i]);
                kami.layer = 31;
                this.jutsuKamiGUI[kamiNames[i]] = kami.AddComponent<Image>();
                kami.transform.SetParent(hg, false);
                this.jutsuKamiGUI[kamiNames[i]].GetComponent<RectTransform>().anchoredPosition = new Vector2(107, 37 - 25 * i);
                this.jutsuKamiGUI[kamiNames[i]].GetComponent<RectTransform>().sizeDelta = new Vector2(25, 25);
            }
            // UpdateKami waits on isInterfaceOk, which is set at the end of this method.
            this.StartCoroutine(this.UpdateKami());
        }
        Transform cp = this.GUIElementI.transform.Find("Competence");
        if (cp) {
            RectTransform rect = cp.GetComponent<Image>().GetComponent<RectTransform>();
            // The bar background is stretched to centerW so it matches the number of icons.
            rect.sizeDelta = new Vector2(centerW, rect.sizeDelta.y);

            //Picto des configs arme
            float startLeft = 45 - centerW / 2;
            this.selectedRageGUI = cp.Find("SelectedRage").GetComponent<Image>();
            this.selectedRageGUI.enabled = false;
            this.selectedGUI = cp.Find("Selected").GetComponent<Image>();
            RectTransform selectedRect = this.selectedGUI.GetComponent<RectTransform>();
            // Icons start at the left edge of a bar centred on its anchor, 45 − centerW / 2; for
            // centerW = 396 the first icon sits at −153 and each next one 39 px to the right. The
            // selection frame starts on the first icon and UpdateArme moves it later.
            selectedRect.anchoredPosition = new Vector2(startLeft, selectedRect.anchoredPosition.y);

            // Help text with the menu key's description put in place of its placeholder.
            cp.Find("Infos").GetComponent<Text>().text = Memory._TEXTES[344].Replace("##TOUCHEMENU##", Memory.Inputs["menu"].description);
            // Each entry holds the icon when usable, the icon when not, a rage fill texture, the
            // projectile prefab, the input name for the key label, and whether it is shown.
            // Phoenix, Vague, Pieux and Tornade use their grey picture as the base and the
            // coloured one as the fill that UpdateRage crops.
            this.PictoConfig = new Dictionary<string, PictoConfig>();
            this.PictoConfig["Protection"] = new PictoConfig(this.Protection, null, null, null, "", this.isProtection);
            this.PictoConfig["Epee"] = new PictoConfig(this.Epee, null, null, Memory.EpeePrefab, "epee", true);
            this.PictoConfig["Kunai"] = new PictoConfig(this.Kunai, this.KunaiOff, null, Memory.KunaiPrefab, "kunai", true);
            this.PictoConfig["KunaiExplosif"] = new PictoConfig(this.KunaiExplosif, this.KunaiExplosifOff, null, Memory.KunaiExplosifPrefab, "kunaiexplosif", true);
            this.PictoConfig["Shuriken"] = new PictoConfig(this.Shuriken, this.ShurikenOff, null, Memory.ShurikenPrefab, "shuriken", true);
            this.PictoConfig["ShurikenOmbre"] = new PictoConfig(this.ShurikenOmbre, this.ShurikenOmbreOff, null, Memory.ShurikenOmbrePrefab, "shurikenombre", true);
            this.PictoConfig["Fumigene"] = new PictoConfig(this.Fumigene, this.FumigeneOff, null, Memory.FumigenePrefab, "fumigene", true);
            this.PictoConfig["Makibishi"] = new PictoConfig(this.Makibishi, this.MakibishiOff, null, Memory.MakibishiPrefab, "makibishi", true);
            this.PictoConfig["Boule"] = new PictoConfig(this.Boule, this.BouleOff, null, Memory.BoulePrefab, "boule", this.isBoule);
            this.PictoConfig["DoubleSaut"] = new PictoConfig(this.DoubleSaut, null, null, null, "sauter", this.isDoubleSaut);
            this.PictoConfig["Bouclier"] = new PictoConfig(this.Bouclier, this.BouclierOff, null, Memory.BouclierPrefab, "bouclier", this.isBouclier);
            this.PictoConfig["AcierRenforce"] = new PictoConfig(this.AcierRenforce, this.AcierRenforceOff, null, Memory.AcierRenforcePrefab, "acierRenforce", this.isAcierRenforce);
            this.PictoConfig["Deflagration"] = new PictoConfig(this.Deflagration, this.DeflagrationOff, null, Memory.DeflagrationPrefab, "deflagration", this.isDeflagration);
            this.PictoConfig["ChakraVie"] = new PictoConfig(this.ChakraVie, this.ChakraVieOff, null, Memory.ChakraViePrefab, "chakraVie", this.isChakraVie);
            this.PictoConfig["Invisibilite"] = new PictoConfig(this.Invisibilite, this.InvisibiliteOff, null, null, "special", this.isInvisibleman);
            this.PictoConfig["ChangerObjet"] = new PictoConfig(this.ChangerObjet, this.ChangerObjetOff, null, null, "special", this.isChangerObjet);
            this.PictoConfig["MarcherEau"] = new PictoConfig(this.TransformationAqueuse, this.TransformationAqueuseOff, null, null, "special", this.isTransformationAqueuse);
            this.PictoConfig["MultiShoot"] = new PictoConfig(this.MultiShoot, this.MultiShootOff, null, null, "special", this.isMultishoot);
            this.PictoConfig["Resistance"] = new PictoConfig(this.Resistance, this.ResistanceOff, null, null, "special", this.isResistanceExplosion);
            this.PictoConfig["MarcherMur"] = new PictoConfig(this.MarcherMur, this.MarcherMurOff, null, null, "wallwalk", this.isMarcherMur);
            this.PictoConfig["Phoenix"] = new PictoConfig(this.PhoenixNB, null, this.Phoenix, Memory.PhoenixPrefab, "special2", this.isPhoenix);
            this.PictoConfig["Vague"] = new PictoConfig(this.VagueNB, null, this.Vague, Memory.VaguePrefab, "special2", this.isVague);
            this.PictoConfig["Pieux"] = new PictoConfig(this.PieuxNB, null, this.Pieux, Memory.PieuxPrefab, "special2", this.isPieux);
            this.PictoConfig["Teleportation"] = new PictoConfig(this.Teleportation, this.TeleportationOff, null, null, "special2", this.isTeleportation);
            this.PictoConfig["Tornade"] = new PictoConfig(this.TornadeNB, null, this.Tornade, Memory.TornadePrefab, "special2", this.isTornade);
            this.PictoConfig["Kusanagi"] = new PictoConfig(this.Kusanagi, this.KusanagiOff, null, Memory.KusanagiPrefab, "kusanagi", this.isKusanagi);
            this.PictoConfig["Fujin"] = new PictoConfig(this.KamiFujin, this.KamiFujinOff, null, Memory.FujinPrefab, "special3", this.isKamiFujin);
            this.PictoConfig["Raijin"] = new PictoConfig(this.KamiRaijin, this.KamiRaijinOff, null, Memory.RaijinPrefab, "special3", this.isKamiRaijin);
            this.PictoConfig["Sarutahiko"] = new PictoConfig(this.KamiSarutahiko, this.KamiSarutahikoOff, null, Memory.SarutahikoPrefab, "special3", this.isKamiSarutahiko);
            this.PictoConfig["Susanoo"] = new PictoConfig(this.KamiSusanoo, this.KamiSusanooOff, null, Memory.SusanooPrefab, "special3", this.isKamiSusanoo);
            this.PictoConfig["Kagutsuchi"] = new PictoConfig(this.KamiKagutsuchi, this.KamiKagutsuchiOff, null, Memory.KagutsuchiPrefab, "special3", this.isKamiKagutsuchi);
            //Config picto
            if (this.Pictos == null) {
                this.Pictos = new Dictionary<string, Picto>();
            }
            // Icons are laid out in the order the dictionary yields its entries, hidden ones
            // skipped; Picto.left records each x so the selection frames can be moved onto that
            // icon.
            foreach (KeyValuePair<string, PictoConfig> item in this.PictoConfig) {
                if (item.Value.show) {
                    this.Pictos[item.Key] = this.createPicto(cp.transform, item.Key, item.Value, startLeft);
                    startLeft += this.widthPicto + this.espacePicto;
                }
            }
        }
        // Game-mode panels run only in networked games or for spectators. Team and CTF modes both
        // get the team panel, and CTF also gets the capture score panel.
        if (this.thisNetworkView || Memory.isSpectateur) {
            if (Memory.partie == (int)GameMode.CTF || Memory.partie == (int)GameMode.EQUIPE) {
                this.StartCoroutine(this.LaunchEquipe());
                if (Memory.partie == (int)GameMode.CTF) {
                    this.StartCoroutine(this.LaunchCTF());
                }
            } else if (Memory.partie == (int)GameMode.CHRONO) {
                this.StartCoroutine(this.LaunchChronometre());
            } else if (Memory.partie == (int)GameMode.RELIQUE) {
                this.StartCoroutine(this.LaunchParchemin());
            }
        }
        this.isInterfaceOk = true;
    }
    /// <summary>
    /// Builds or reuses the Image of one skill icon under the skill bar, plus children for its key
    /// label, ammo count, timer bars and rage overlay, and returns a Picto holding them with its x
    /// position. Each child is looked up by name first (name + "Touche", "Restant", "TimeEmpty",
    /// "TimeFull", "Rage"), so running it again for an existing icon updates its objects instead of
    /// adding new ones.
    /// </summary>
    public virtual Picto createPicto(Transform assign, string nom, PictoConfig pictoConf, float left) {
        Transform finder = null;
        Transform finder2 = null;
        GameObject gameObj = null;
        GameObject toucheObj = null;
        Text prefabTouche = null;
        Image prefabImage = null;
        GameObject restantObj = null;
        Text prefabRestant = null;
        GameObject barreVideMask = null;
        Image prefabBarreVide = null;
        GameObject barreRemplieMask = null;
        Image prefabBarreRemplie = null;
        GameObject rageMask = null;
        Image prefabRage = null;
        //Cherche le picto si existe
        finder = assign.Find(nom);
        if (finder) {
            gameObj = finder.gameObject;
        } else {
            gameObj = new GameObject(nom);
            gameObj.layer = 31;
            gameObj.AddComponent<Image>();
            finder = gameObj.transform;
            finder.position = Vector3.zero;
            finder.localPosition = Vector3.zero;
        }
        // The icon is anchored at x = left, 5 px up, and sized 35 × 35.
        prefabImage = gameObj.GetComponent<Image>();
        prefabImage.sprite = pictoConf.pictoOn.ToSprite();
        RectTransform prefabRect = prefabImage.GetComponent<RectTransform>();
        prefabRect.anchoredPosition = new Vector2(left, 5);
        prefabRect.sizeDelta = new Vector2(this.widthPicto, this.heightPicto);
        // SetParent with false keeps the anchored position just set, now relative to the skill
        // bar.
        gameObj.transform.SetParent(assign, false);
        //Cherche le texte des touches si existe
        finder2 = finder.Find(nom + "Touche");
        if (finder2) {
            toucheObj = finder2.gameObject;
        } else {
            toucheObj = new GameObject(nom + "Touche");
            toucheObj.layer = 31;
            toucheObj.AddComponent<Text>();
        }
        prefabTouche = toucheObj.GetComponent<Text>();
        // An input name that Memory.Inputs does not hold, such as Protection's empty one, leaves
        // the key label blank.
        if (Memory.Inputs.ContainsKey(pictoConf.input)) {
            prefabTouche.text = Memory.Inputs[pictoConf.input].name;
        } else {
            prefabTouche.text = "";
        }
        prefabTouche.alignment = TextAnchor.UpperCenter;
        prefabTouche.font = this.ArialSFont;
        prefabTouche.fontSize = 9;
        prefabTouche.material = this.ArialSFont.material;
        prefabTouche.color = new Color(1, 1, 1, 0.8f);
        // The key label sits one icon height below the icon and is twice as wide so longer key
        // names fit.
        prefabTouche.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -this.heightPicto);
        prefabTouche.GetComponent<RectTransform>().sizeDelta = new Vector2(this.widthPicto * 2, this.heightPicto);

        toucheObj.transform.SetParent(gameObj.transform, false);
        //Cherche le texte des munitions si existe
        if (nom == nameof(this.Kunai) || nom == nameof(this.KunaiExplosif) || nom == nameof(this.Shuriken) || nom == nameof(this.ShurikenOmbre) || nom == nameof(this.Fumigene) || nom == nameof(this.Makibishi)) {
            // Only the six thrown or dropped weapons get an ammo count child; UpdateMunition
            // writes its text.
            finder2 = finder.Find(nom + "Restant");
            if (finder2) {
                restantObj = finder2.gameObject;
            } else {
                restantObj = new GameObject(nom + "Restant");
                restantObj.layer = 31;
                restantObj.AddComponent<Text>();
            }
            prefabRestant = restantObj.GetComponent<Text>();
            prefabRestant.text = "";
            prefabRestant.alignment = TextAnchor.LowerCenter;
            prefabRestant.font = this.ArialFont;
            prefabRestant.fontSize = 14;
            prefabRestant.material = this.ArialFont.material;
            prefabRestant.color = Color.black;
            prefabRestant.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            prefabRestant.GetComponent<RectTransform>().sizeDelta = new Vector2(this.widthPicto, this.heightPicto);

            restantObj.transform.SetParent(gameObj.transform, false);
        }
        //Generation des barres timer
        if (this.getTimer(nom) != -1000f) {
            //barre vide
            finder2 = finder.Find(nom + "TimeEmpty");
            // Timer bars exist only where getTimer does not return −1000, that is for skills with
            // a duration; without FPSParams getTimer returns 0, so then every icon gets bars.
            if (finder2) {
                barreVideMask = finder2.gameObject;
            } else {
                barreVideMask = new GameObject(nom + "TimeEmpty");
                barreVideMask.layer = 31;
                barreVideMask.AddComponent<Image>();
            }
            prefabBarreVide = barreVideMask.GetComponent<Image>();
            prefabBarreVide.sprite = this.BarreEmpty.ToSprite();
            barreVideMask.transform.SetParent(gameObj.transform, false);
            // Both bars sit at the icon's vertical middle; the full bar starts at zero width, both
            // start hidden, and StartTimeout shows them and sets their widths.
            prefabBarreVide.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -this.heightPicto / 2);
            prefabBarreVide.GetComponent<RectTransform>().sizeDelta = new Vector2(this.widthPicto, 2f);
            prefabBarreVide.enabled = false;

            //barre remplie
            finder2 = finder.Find(nom + "TimeFull");
            if (finder2) {
                barreRemplieMask = finder2.gameObject;
            } else {
                barreRemplieMask = new GameObject(nom + "TimeFull");
                barreRemplieMask.layer = 31;
                barreRemplieMask.AddComponent<Image>();
            }
            prefabBarreRemplie = barreRemplieMask.GetComponent<Image>();
            prefabBarreRemplie.sprite = this.BarreFull.ToSprite();
            barreRemplieMask.transform.SetParent(gameObj.transform, false);
            prefabBarreRemplie.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -this.heightPicto / 2);
            prefabBarreRemplie.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 2f);
            prefabBarreRemplie.enabled = false;
        }
        // The overlay's pivot is its lower-left corner, placed at the icon's lower-left corner, so
        // when UpdateRage shortens its height the fill rises from the bottom.
        if (pictoConf.pictoRage) {
            finder2 = finder.Find(nom + "Rage");
            if (finder2) {
                rageMask = finder2.gameObject;
            } else {
                rageMask = new GameObject(nom + "Rage");
                rageMask.layer = 31;
                rageMask.AddComponent<Image>();
            }
            prefabRage = rageMask.GetComponent<Image>();
            prefabRage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-this.widthPicto / 2, -this.heightPicto / 2);
            prefabRage.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            prefabRage.GetComponent<RectTransform>().sizeDelta = new Vector2(this.widthPicto, this.heightPicto);
            rageMask.transform.SetParent(gameObj.transform, false);
        }
        // restant, the two bars and the rage image stay null for icons that did not get them.
        return new Picto(left, prefabRestant, prefabTouche, prefabImage, prefabBarreVide, prefabBarreRemplie, prefabRage);
    }

    /// <summary>
    /// Sets the health text and bar. Width is 96 px times health over maximum: vie 50 of vieFinal
    /// 200 gives 24 px. Without FPSParams the maximum is taken as vie, so the bar is full. A call
    /// made before InitInfos has wired the panel returns at once and is not applied later.
    /// </summary>
    public virtual IEnumerator UpdateVie(int vie) {
        if (!this.barreVieGUI || !this.texteVieGUI) {
            yield break;
        }
        while (!this.isInterfaceOk) {
            yield return null;
        }
        this.texteVieGUI.text = vie + "/" + (this.FPSParams ? this.FPSParams.vieFinal : vie);
        RectTransform rect = this.barreVieGUI.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(96f * vie / (this.FPSParams ? this.FPSParams.vieFinal : vie), rect.sizeDelta.y);
    }
    /// <summary>
    /// Same 96 px scaling for chakra, then refreshes the skill icons whose usable look depends on
    /// chakra. getPicto returns null for Phoenix, Vague, Pieux and Tornade, so those sprites are
    /// left to UpdateRage and UpdateTimeout.
    /// </summary>
    public virtual IEnumerator UpdateChakra(int chakra) {
        while (!this.isInterfaceOk) {
            yield return null;
        }
        if (!this.texteChakraGUI) {
            yield break;
        }
        this.texteChakraGUI.text = chakra + "/" + (this.FPSParams ? this.FPSParams.chakraFinal : chakra);
        RectTransform rect = this.barreChakraGUI.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(96f * chakra / (this.FPSParams ? this.FPSParams.chakraFinal : chakra), rect.sizeDelta.y);
        string[] updates = new string[] { "Boule", "Bouclier", "MultiShoot", "AcierRenforce", "Deflagration", "ChakraVie", "MarcherMur", "Phoenix", "Vague", "Pieux", "Teleportation", "Tornade", "Kusanagi", "Raijin", "Sarutahiko", "Fujin", "Susanoo", "Kagutsuchi" };
        foreach (string updateName in updates) {
            if (this.Pictos.ContainsKey(updateName)) {
                Texture2D pic = this.getPicto(updateName);
                if (pic) {
                    this.Pictos[updateName].texGen.sprite = pic.ToSprite();
                }
            }
        }
    }
    /// <summary>
    /// ratioRage from 0 to 1 fills the coloured overlay of each ultimate icon from the bottom.
    /// Height is 35 × ratio rounded and capped at 35: 0.4 gives 14 px, and anything rounding to 0
    /// hides the overlay. Each call builds a new texture from the bottom rows of the fill texture,
    /// which needs that texture to be readable.
    /// </summary>
    public virtual IEnumerator UpdateRage(float ratioRage) {
        while (!this.isInterfaceOk) {
            yield return null;
        }
        string[] updates = new string[] { "Phoenix", "Vague", "Pieux", "Tornade" };
        foreach (string updateName in updates) {
            if (this.Pictos.ContainsKey(updateName)) {
                int pictoHeight = Mathf.RoundToInt(this.heightPicto * ratioRage);
                if (pictoHeight > this.heightPicto) {
                    pictoHeight = (int)this.heightPicto;
                }
                if (pictoHeight > 0) {
                    this.Pictos[updateName].pictoRage.enabled = true;
                    Texture2D builtTex = new Texture2D((int)this.widthPicto, pictoHeight, TextureFormat.ARGB32, false);
                    builtTex.SetPixels(this.PictoConfig[updateName].pictoRage.GetPixels(0, 0, (int)this.widthPicto, pictoHeight));
                    builtTex.Apply(false);
                    this.Pictos[updateName].pictoRage.GetComponent<RectTransform>().sizeDelta = new Vector2(this.widthPicto, pictoHeight);
                    // The texture and sprite of the last call are released.
                    Sprite oldRage = this.Pictos[updateName].pictoRage.sprite;
                    this.Pictos[updateName].pictoRage.sprite = builtTex.ToSprite();
                    if (oldRage) {
                        Destroy(oldRage.texture);
                        Destroy(oldRage);
                    }
                } else {
                    this.Pictos[updateName].pictoRage.enabled = false;
                }
                // At full rage the rage frame is moved onto the icon; with several ultimates
                // owned, the last one in the list that exists ends up framed, and any ratio below
                // 1 hides the frame.
                if (ratioRage >= 1f) {
                    this.selectedRageGUI.enabled = true;
                    RectTransform selectedRect = this.selectedRageGUI.GetComponent<RectTransform>();
                    selectedRect.anchoredPosition = new Vector2(this.Pictos[updateName].left, selectedRect.anchoredPosition.y);
                } else {
                    this.selectedRageGUI.enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Every frame, picks the on or off sprite of four kami from FPSParams' active flags; the loop
    /// ends once FPSParams is destroyed and does nothing without it.
    /// </summary>
    public virtual IEnumerator UpdateKami() {
        while (!this.isInterfaceOk) {
            yield return null;
        }
        while (this.FPSParams) {
            this.jutsuKamiGUI["Raijin"].sprite = this.FPSParams.kamiRaijinActif ? this.KamiRaijin.ToSprite() : this.KamiRaijinOff.ToSprite();
            this.jutsuKamiGUI["Sarutahiko"].sprite = this.FPSParams.kamiSarutahikoActif ? this.KamiSarutahiko.ToSprite() : this.KamiSarutahikoOff.ToSprite();
            this.jutsuKamiGUI["Susanoo"].sprite = this.FPSParams.kamiSusanooActif ? this.KamiSusanoo.ToSprite() : this.KamiSusanooOff.ToSprite();
            this.jutsuKamiGUI["Kagutsuchi"].sprite = this.FPSParams.kamiKagutsuchiActif ? this.KamiKagutsuchi.ToSprite() : this.KamiKagutsuchiOff.ToSprite();
            yield return null;
        }
    }
    /// <summary>
    /// Fraction of the current level reached: (xp − level start − offset) / (next level start −
    /// level start), the offset being the second-to-last experience level's value times grade. With
    /// a zero offset, xp 1500 between level starts 1000 and 2000 gives 0.5, shown as "50.00%" and a
    /// 48 px bar. Zero or less becomes 0.01 so the bar stays visible.
    /// </summary>
    public virtual IEnumerator UpdateExperience() {
        double widthXp = 0;
        while (!this.isInterfaceOk) {
            yield return null;
        }
        double xp = System.Convert.ToDouble(CURE.decryptAES(Memory.xp));
        float grade = CURE.deObfuscate(Memory.grade);
        Jutsu niv = Calculate.GetNiveau(xp, (int)grade);
        Jutsu nextNiv = Calculate.GetNextNiveau(xp, (int)grade);
        this.lvl = niv.niveau;
        widthXp = (float)(xp - niv.val1 - Memory.experienceLevel[Memory.experienceLevel.Count - 2].val1 * grade) / (nextNiv.val1 - niv.val1);
        if (widthXp <= 0) {
            widthXp = 0.01f;
        }
        this.iconeExperienceErrorGUI.enabled = false;
        // Started and stopped by name so only one countdown runs; StopCoroutine with a string only
        // stops coroutines that were started with that string. While experience waits to be saved,
        // the save icon and countdown replace the percentage.
        this.StopCoroutine(nameof(this.UpdateExperienceLast));
        if (CURE.deObfuscate(Memory.xpToSave) > 0) {
            this.iconeExperienceSaveGUI.enabled = true;
            this.texteExperienceGUI.enabled = false;
            this.StartCoroutine(nameof(this.UpdateExperienceLast));
        } else {
            this.texteExperienceLastGUI.enabled = false;
            this.texteExperienceGetGUI.enabled = false;
            this.iconeExperienceSaveGUI.enabled = false;
            this.texteExperienceGUI.enabled = true;
            this.texteExperienceGUI.text = (widthXp * 100).ToString("F2") + "%";
        }
        this.barreExperienceGUI.enabled = true;
        RectTransform rect = this.barreExperienceGUI.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2((float)widthXp * 96, rect.sizeDelta.y);
        this.gradeGUI.text = niv.name;
        this.levelGUI.text = Memory._TEXTES[274] + this.lvl;
    }
    /// <summary>
    /// Shows the pending gain and whole seconds left until Memory.lastSaveXP, rounded up so 3.2 s
    /// shows 4. Afterwards it cycles 0 to 3 dots every 0.3 s until UpdateExperience or
    /// UpdateExperienceError stops it.
    /// </summary>
    public virtual IEnumerator UpdateExperienceLast() {
        this.texteExperienceLastGUI.enabled = true;
        this.texteExperienceGetGUI.enabled = true;
        while (Time.time < Memory.lastSaveXP) {
            if (this.texteExperienceGetGUI) {
                this.texteExperienceGetGUI.text = "+" + CURE.deObfuscate(Memory.xpToSave);
            }
            if (this.texteExperienceLastGUI) {
                this.texteExperienceLastGUI.text = Mathf.Ceil(Memory.lastSaveXP - Time.time) + "";
            }
            yield return null;
        }
        int dot = 0;
        while (true) {
            this.texteExperienceLastGUI.text = "";
            for (int i = 0; i < dot; i++) {
                this.texteExperienceLastGUI.text += ".";
            }
            yield return new WaitForSeconds(0.3f);
            dot = (dot + 1) % 4;
        }
    }
    /// <summary>
    /// Swaps the save icon for the error icon and restarts the countdown display from the current
    /// Memory.lastSaveXP.
    /// </summary>
    public virtual void UpdateExperienceError() {
        this.iconeExperienceSaveGUI.enabled = false;
        this.iconeExperienceErrorGUI.enabled = true;
        this.StopCoroutine(nameof(this.UpdateExperienceLast));
        this.StartCoroutine(nameof(this.UpdateExperienceLast));
    }
    /// <summary>
    /// Moves the selection frame onto the named weapon's icon once the icons exist; a name with no
    /// icon leaves the frame where it is.
    /// </summary>
    public virtual IEnumerator UpdateArme(string nom) {
        while (this.Pictos == null) {
            yield return null;
        }
        while (!this.isInterfaceOk) {
            yield return null;
        }
        if (this.Pictos.ContainsKey(nom)) {
            RectTransform selectedRect = this.selectedGUI.GetComponent<RectTransform>();
            selectedRect.anchoredPosition = new Vector2(this.Pictos[nom].left, selectedRect.anchoredPosition.y);
        }
    }
    /// <summary>
    /// Rewrites every icon's key label from the current bindings; OnGUI calls it after a rebind.
    /// Expects Pictos to have been created by InitInfos.
    /// </summary>
    public virtual void UpdateInput() {
        foreach (KeyValuePair<string, Picto> item in this.Pictos) {
            if (Memory.Inputs.ContainsKey(this.PictoConfig[item.Key].input)) {
                item.Value.input.text = Memory.Inputs[this.PictoConfig[item.Key].input].name;
            } else {
                item.Value.input.text = "";
            }
        }
    }
    /// <summary>
    /// nomArme and munition are parallel arrays; i advances for every name, shown or not, so each
    /// count stays matched to its name. A count above 0 selects the normal icon, 0 or less the
    /// greyed one.
    /// </summary>
    public virtual IEnumerator UpdateMunition(string[] nomArme, float[] munition) {
        while (this.Pictos == null) {
            yield return null;
        }
        int i = 0;
        foreach (string arme in nomArme) {
            if (this.Pictos.ContainsKey(arme)) {
                this.Pictos[arme].restant.text = munition[i] + "";
                Texture2D pic = this.getPictoArme(arme, (int)munition[i]);
                if (pic) {
                    this.Pictos[arme].texGen.sprite = pic.ToSprite();
                }
            }
            i++;
        }
    }
    /// <summary>
    /// Shows the timer bars and sets the full one each frame to remaining fraction × 35 px until
    /// getTimer turns negative: 4 s left of a 10 s effect gives 14 px. The bars stay visible after
    /// the loop until StopTimeout or UpdateTimeout with on = false hides them; here they are 3 px
    /// high instead of the 2 px set in createPicto.
    /// </summary>
    public virtual IEnumerator StartTimeout(string nom) {
        while (this.Pictos == null) {
            yield return null;
        }
        if (this.Pictos.ContainsKey(nom)) {
            this.Pictos[nom].barreVide.enabled = true;
            this.Pictos[nom].barreRemplie.enabled = true;
            float last = this.getTimer(nom);
            while (last >= 0f && this.Pictos[nom] != null) {
                last = this.getTimer(nom);
                this.Pictos[nom].barreVide.GetComponent<RectTransform>().sizeDelta = new Vector2(this.widthPicto, 3);
                this.Pictos[nom].barreRemplie.GetComponent<RectTransform>().sizeDelta = new Vector2(last * this.widthPicto, 3);
                yield return null;
            }
        }
    }
    public virtual IEnumerator StopTimeout(string nom) {
        while (this.Pictos == null) {
            yield return null;
        }
        if (this.Pictos.ContainsKey(nom)) {
            this.Pictos[nom].barreVide.enabled = false;
            this.Pictos[nom].barreRemplie.enabled = false;
        }
    }
    //Get image of picto for FPSParams
    public virtual IEnumerator UpdateTimeout(string nom, bool on) {
        while (this.Pictos == null) {
            yield return null;
        }
        if (this.Pictos.ContainsKey(nom)) {
            // on restores the normal icon and clears timeout; off hides the bars, sets timeout and
            // shows the off icon. getPicto reads timeout, so while it is set UpdateChakra keeps
            // MultiShoot, AcierRenforce, ChakraVie and MarcherMur greyed whatever the chakra.
            if (on) {
                this.Pictos[nom].texGen.sprite = this.PictoConfig[nom].pictoOn.ToSprite();
                this.Pictos[nom].timeout = false;
            } else {
                this.Pictos[nom].barreVide.enabled = false;
                this.Pictos[nom].barreRemplie.enabled = false;
                this.Pictos[nom].timeout = true;
                this.Pictos[nom].texGen.sprite = this.PictoConfig[nom].pictoOff.ToSprite();
            }
        }
    }
    /// <summary>
    /// Chooses a skill's on or off icon by comparing the chakra value cas with that skill's chakra
    /// cost; with no FPSParams every listed skill gets its off icon. Teleportation also needs vas
    /// above its val1. Names without a rule, the ultimates among them, return null, and callers
    /// skip null.
    /// </summary>
    public virtual Texture2D getPicto(string nom) {
        float cas = this.FPSParams ? CURE.deObfuscate(this.FPSParams.cas) : 0f;
        if (nom == nameof(this.Boule)) {
            if (this.FPSParams && cas >= this.FPSParams.bouleFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.Bouclier)) {
            if (this.FPSParams && cas >= this.FPSParams.bouclierFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.MultiShoot)) {
            // The timeout flag set by UpdateTimeout forces the off icon before chakra is even
            // checked.
            if (this.Pictos[nom].timeout) {
                return this.PictoConfig[nom].pictoOff;
            } else if (this.FPSParams && cas >= this.FPSParams.multiShootFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.AcierRenforce)) {
            if (this.Pictos[nom].timeout) {
                return this.PictoConfig[nom].pictoOff;
            } else if (this.FPSParams && cas >= this.FPSParams.acierRenforceFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.Deflagration)) {
            if (this.FPSParams && cas >= this.FPSParams.deflagrationFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.ChakraVie)) {
            if (this.Pictos[nom].timeout) {
                return this.PictoConfig[nom].pictoOff;
            } else if (this.FPSParams && cas >= this.FPSParams.chakraVieFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.MarcherMur)) {
            if (this.Pictos[nom].timeout) {
                return this.PictoConfig[nom].pictoOff;
            } else if (this.FPSParams && cas >= this.FPSParams.marcherMurFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.Teleportation)) {
            if (this.FPSParams && cas >= this.FPSParams.teleportationFinal.chakra && CURE.deObfuscate(this.FPSParams.vas) > this.FPSParams.teleportationFinal.val1) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == nameof(this.Kusanagi)) {
            if (this.FPSParams && cas >= this.FPSParams.kusanagiFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == "Raijin") {
            if (this.FPSParams && cas >= this.FPSParams.kamiRaijinFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == "Sarutahiko") {
            if (this.FPSParams && cas >= this.FPSParams.kamiSarutahikoFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == "Fujin") {
            if (this.FPSParams && cas >= this.FPSParams.kamiFujinFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == "Susanoo") {
            if (this.FPSParams && cas >= this.FPSParams.kamiSusanooFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        } else if (nom == "Kagutsuchi") {
            if (this.FPSParams && cas >= this.FPSParams.kamiKagutsuchiFinal.chakra) {
                return this.PictoConfig[nom].pictoOn;
            } else {
                return this.PictoConfig[nom].pictoOff;
            }
        }
        return null;
    }
    /// <summary>
    /// Zero or negative ammo selects the off icon.
    /// </summary>
    public virtual Texture2D getPictoArme(string nom, int num) {
        if (num > 0) {
            return this.PictoConfig[nom].pictoOn;
        } else {
            return this.PictoConfig[nom].pictoOff;
        }
    }
    /// <summary>
    /// Remaining part of a skill's effect as a fraction: (end time − now) / duration. Example: a
    /// shield ending at 30 s with a 10 s duration gives 0.4 at 26 s. Several skills share J1ETime,
    /// the four kami share timeKami with their own durations, and ultimates use a fixed 30 s. Other
    /// names return −1000, which createPicto reads as no timer.
    /// </summary>
    public virtual float getTimer(string nom) {
        if (!this.FPSParams) {
            return 0f;
        }
        if (nom == nameof(this.Bouclier)) {
            return (this.FPSParams.timeBouclier - Time.time) / this.FPSParams.bouclierFinal.last;
        } else if (nom == nameof(this.AcierRenforce)) {
            return (this.FPSParams.timeAcierRenforce - Time.time) / this.FPSParams.acierRenforceFinal.last;
        } else if (nom == nameof(this.ChakraVie)) {
            return (this.FPSParams.timeChakraVie - Time.time) / this.FPSParams.chakraVieFinal.last;
        } else if (nom == nameof(this.Invisibilite)) {
            return (this.FPSParams.J1ETime - Time.time) / this.FPSParams.invisibleManFinal.last;
        } else if (nom == nameof(this.ChangerObjet)) {
            return (this.FPSParams.J1ETime - Time.time) / this.FPSParams.changerObjetFinal.last;
        } else if (nom == "MarcherEau") {
            return (this.FPSParams.J1ETime - Time.time) / this.FPSParams.transformationAqueuseFinal.last;
        } else if (nom == nameof(this.MultiShoot)) {
            return (this.FPSParams.J1ETime - Time.time) / this.FPSParams.multiShootFinal.last;
        } else if (nom == nameof(this.Resistance)) {
            return (this.FPSParams.J1ETime - Time.time) / this.FPSParams.resistanceExplosionFinal.last;
        } else if (nom == nameof(this.MarcherMur)) {
            return (this.FPSParams.timeMarcherMur - Time.time) / this.FPSParams.marcherMurFinal.last;
        } else if (nom == "Raijin") {
            return (this.FPSParams.timeKami - Time.time) / this.FPSParams.kamiRaijinFinal.last;
        } else if (nom == "Sarutahiko") {
            return (this.FPSParams.timeKami - Time.time) / this.FPSParams.kamiSarutahikoFinal.last;
        } else if (nom == "Fujin") {
            return (this.FPSParams.timeKami - Time.time) / this.FPSParams.kamiFujinFinal.last;
        } else if (nom == "Susanoo") {
            return (this.FPSParams.timeKami - Time.time) / this.FPSParams.kamiSusanooFinal.last;
        } else if (nom == "Kagutsuchi") {
            return (this.FPSParams.timeKami - Time.time) / this.FPSParams.kamiKagutsuchiFinal.last;
        } else if (nom == nameof(this.Phoenix) || nom == nameof(this.Vague) || nom == nameof(this.Pieux) || nom == nameof(this.Tornade)) {
            return (this.FPSParams.timeUlti - Time.time) / 30f;
        }
        return -1000f;
    }
    /// <summary>
    /// Tints the shield overlay with the class colour while the shield lasts, one run at a time.
    /// Alpha is 0.5, rising from 0 to 0.5 over the first 0.25 s after the start (timeBouclier −
    /// duration) and falling from 0.5 to 0 over the last 2 s: 0.1 s after the start gives 0.2, 1 s
    /// before the end gives 0.25.
    /// </summary>
    public virtual IEnumerator LaunchBouclier() {
        if (!this.FPSParams) {
            yield break;
        }
        if (this.isUpdatingBouclier) {
            yield break;
        }
        this.isUpdatingBouclier = true;
        yield return null;
        this.jutsuBouclierGUI.enabled = true;
        while (this.FPSParams.timeBouclier > Time.time) {
            this.f = 0.5f;
            if (this.FPSParams.timeBouclier - Time.time < 2f) {
                this.f = (this.FPSParams.timeBouclier - Time.time) / 4;
            } else if (this.FPSParams.timeBouclier - this.FPSParams.bouclierFinal.last - Time.time > -0.25f) {
                this.f = -(this.FPSParams.timeBouclier - this.FPSParams.bouclierFinal.last - Time.time) * 2;
            }
            this.classeColor.a = this.f;
            this.jutsuBouclierGUI.color = this.classeColor;
            yield return null;
        }
        this.jutsuBouclierGUI.enabled = false;
        this.isUpdatingBouclier = false;
    }
    /// <summary>
    /// Same fade as LaunchBouclier on the shared overlay, timed by J1ETime and the object-change
    /// duration. It shares isUpdatingRockFeu with LaunchResistanceExplo and
    /// LaunchTransformationAqueuse, so while one of the three runs the others exit at once.
    /// </summary>
    public virtual IEnumerator LaunchChangerObjet() {
        if (!this.FPSParams) {
            yield break;
        }
        if (this.isUpdatingRockFeu) {
            yield break;
        }
        this.isUpdatingRockFeu = true;
        yield return null;
        this.jutsuRockFeuGUI.enabled = true;
        while (this.FPSParams.J1ETime > Time.time) {
            this.f = 0.5f;
            if (this.FPSParams.J1ETime - Time.time < 2f) {
                this.f = (this.FPSParams.J1ETime - Time.time) / 4;
            } else if (this.FPSParams.J1ETime - this.FPSParams.changerObjetFinal.last - Time.time > -0.25f) {
                this.f = -(this.FPSParams.J1ETime - this.FPSParams.changerObjetFinal.last - Time.time) * 2;
            }
            this.classeColor.a = this.f;
            this.jutsuRockFeuGUI.color = this.classeColor;
            yield return null;
        }
        this.jutsuRockFeuGUI.enabled = false;
        this.isUpdatingRockFeu = false;
    }
    /// <summary>
    /// Same fade on the shared overlay, with the explosion-resistance duration used to find the
    /// start time.
    /// </summary>
    public virtual IEnumerator LaunchResistanceExplo() {
        if (!this.FPSParams) {
            yield break;
        }
        if (this.isUpdatingRockFeu) {
            yield break;
        }
        this.isUpdatingRockFeu = true;
        yield return null;
        this.jutsuRockFeuGUI.enabled = true;
        while (this.FPSParams.J1ETime > Time.time) {
            this.f = 0.5f;
            if (this.FPSParams.J1ETime - Time.time < 2f) {
                this.f = (this.FPSParams.J1ETime - Time.time) / 4;
            } else if (this.FPSParams.J1ETime - this.FPSParams.resistanceExplosionFinal.last - Time.time > -0.25f) {
                this.f = -(this.FPSParams.J1ETime - this.FPSParams.resistanceExplosionFinal.last - Time.time) * 2;
            }
            this.classeColor.a = this.f;
            this.jutsuRockFeuGUI.color = this.classeColor;
            yield return null;
        }
        this.jutsuRockFeuGUI.enabled = false;
        this.isUpdatingRockFeu = false;
    }
    /// <summary>
    /// Same fade on the shared overlay, with the water-transformation duration used to find the
    /// start time.
    /// </summary>
    public virtual IEnumerator LaunchTransformationAqueuse() {
        if (!this.FPSParams) {
            yield break;
        }
        if (this.isUpdatingRockFeu) {
            yield break;
        }
        this.isUpdatingRockFeu = true;
        yield return null;
        this.jutsuRockFeuGUI.enabled = true;
        while (this.FPSParams.J1ETime > Time.time) {
            this.f = 0.5f;
            if (this.FPSParams.J1ETime - Time.time < 2f) {
                this.f = (this.FPSParams.J1ETime - Time.time) / 4;
            } else if (this.FPSParams.J1ETime - this.FPSParams.transformationAqueuseFinal.last - Time.time > -0.25f) {
                this.f = -(this.FPSParams.J1ETime - this.FPSParams.transformationAqueuseFinal.last - Time.time) * 2;
            }
            this.classeColor.a = this.f;
            this.jutsuRockFeuGUI.color = this.classeColor;
            yield return null;
        }
        this.jutsuRockFeuGUI.enabled = false;
        this.isUpdatingRockFeu = false;
    }
    /// <summary>
    /// Darkens the crosshair while the effect lasts: grey level 0 at half alpha, easing from 0.5
    /// down to 0 over the first 0.25 s and from 0 back to 0.5 over the last second; 0.5 s before
    /// the end gives 0.25. The crosshair returns to mid grey afterwards.
    /// </summary>
    public virtual IEnumerator LaunchAcierRenforce() {
        if (!this.FPSParams) {
            yield break;
        }
        if (this.isUpdatingAcierRenforce) {
            yield break;
        }
        this.isUpdatingAcierRenforce = true;
        yield return null;
        while (this.FPSParams.timeAcierRenforce > Time.time) {
            this.f = 0.0f;
            if (this.FPSParams.timeAcierRenforce - Time.time < 1f) {
                this.f = 0.5f - (this.FPSParams.timeAcierRenforce - Time.time) / 2;
            } else if (this.FPSParams.timeAcierRenforce - this.FPSParams.acierRenforceFinal.last - Time.time > -0.25f) {
                this.f = 0.5f + (this.FPSParams.timeAcierRenforce - this.FPSParams.acierRenforceFinal.last - Time.time) * 2;
            }
            this.cibleGUI.color = new Color(this.f, this.f, this.f, 0.5f);
            yield return null;
        }
        this.cibleGUI.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        this.isUpdatingAcierRenforce = false;
    }
    /// <summary>
    /// Eases the crosshair toward a world point when it is in front of the camera and inside the
    /// viewport (0 to 1 on both axes) and returns that point; otherwise eases it back to the centre
    /// and returns zero, which is also what a zero input means. The factor 12 × frame time is about
    /// 0.2 per frame at 60 fps.
    /// </summary>
    public virtual Vector3 UpdateCible(Vector3 cibleFind) {
        if (!this.cibleGUI) {
            return Vector3.zero;
        }
        if (cibleFind == Vector3.zero) {
            this.ResetCible();
        } else {
            this.screenPos = Memory.MainCamera.WorldToViewportPoint(cibleFind);
            if (this.screenPos.z > 0 && this.screenPos.x > 0 && this.screenPos.x < 1 && this.screenPos.y > 0 && this.screenPos.y < 1) {
                RectTransform rect = this.cibleGUI.GetComponent<RectTransform>();
                rect.anchorMin = Vector2.Lerp(rect.anchorMin, (Vector2)this.screenPos, Time.deltaTime * 12.0f);
                rect.anchorMax = Vector2.Lerp(rect.anchorMax, (Vector2)this.screenPos, Time.deltaTime * 12.0f);
                return cibleFind;
            } else {
                this.ResetCible();
            }
        }
        return Vector3.zero;
    }
    public virtual void ResetCible() {
        if (!this.cibleGUI) {
            return;
        }
        RectTransform rect = this.cibleGUI.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.Lerp(rect.anchorMin, new Vector2(0.5f, 0.5f), Time.deltaTime * 12.0f);
        rect.anchorMax = Vector2.Lerp(rect.anchorMax, new Vector2(0.5f, 0.5f), Time.deltaTime * 12.0f);
    }
    /// <summary>
    /// dist is a tenth of the distance to the source; the camera is pushed only when dist is below
    /// force, with strength (force − dist) / dist along the direction from the player to the
    /// source. Example: force 5 at 20 units gives dist 2 and strength 1.5.
    /// </summary>
    public virtual void ShakeCamera(Vector3 positionForce, float force) {
        if (this.FPCamera) {
            Vector3 dir = positionForce - this.thisTransform.position;
            float dist = dir.magnitude / 10f;
            if (dist < force) {
                this.FPCamera.AddForce2((dir).normalized * (force - dist) / dist);
            }
        }
    }
    /// <summary>
    /// Passes a landing impact on to the camera when one exists.
    /// </summary>
    public virtual void FallImpactCamera(float force) {
        if (this.FPCamera) {
            this.FPCamera.FallImpact(force);
        }
    }
    public virtual void Update() {
        // Without a game version the browser is sent to a web page and the rest of the frame is
        // skipped.
        if (Memory.GameVersion == null) {
            Application.OpenURL("http://www.game-site.example/");
            return;
        }
        if (this.isDestroying) {
            return;
        }
        // PauseGame stops time and sound and frees the cursor but sets the page to GameMenu, so
        // the mission page is put back right after to keep the briefing shown.
        if (Memory.CurrentPage == Page.GameMission) {
            this.PauseGame();
            Memory.CurrentPage = Page.GameMission;
        }
        //Pause game
        if (Input.GetKeyDown(Memory.Inputs["menu"].keycode)) {
            // Solo games pause time with the menu; networked games only open the quit page, so
            // play continues behind it. On the options page the key leaves the page as it is, and
            // for panels other than inputs the rest of Update is skipped for that frame.
            if (Memory.isSolo) {
                switch (Memory.CurrentPage) {
                    case Page.None:
                        this.PauseGame();
                        break;
                    case Page.GameMenu:
                        this.UnPauseGame();
                        break;
                    case Page.GameOptions:
                        if (this.toolbarInt != 0) {
                            return;
                        }
                        break;
                    default:
                        // The mission page is not replaced by the menu.
                        if (Memory.CurrentPage != Page.GameMission) {
                            Memory.CurrentPage = Page.GameMenu;
                        }
                        break;
                }
            } else {
                switch (Memory.CurrentPage) {
                    case Page.None:
                        this.QuitGame();
                        break;
                    case Page.QuitGame:
                        this.UnQuitGame();
                        break;
                    case Page.GameOptions:
                        if (this.toolbarInt != 0) {
                            return;
                        }
                        break;
                    default:
                        Memory.CurrentPage = Page.GameMenu;
                        break;
                }
            }
        }
        //Location de la cible
        if (Memory.Mission && Memory.Mission.isMission && this.TimeUpdateCibleMission < Time.time) {
            // Runs only while a mission is active and its timer has passed; the target resets to
            // zero first, so a course with no pieces left shows no marker.
            this.cibleMission = Vector3.zero;
            if (Memory.Mission.Type == MissionName.Assassinat) {
                //Assassinat
                this.cibleMission = Memory.MissionObject.transform.position;
                this.TimeUpdateCibleMission = Time.time + 0.1f;
            } else {
                //course
                f = 10000f;
                // Keeps the piece nearest the camera; f starts at 10000, so pieces farther than
                // that are never chosen.
                for (int i = 0; i < this.pieces.Count; i++) {
                    float dist = Vector3.Distance(this.pieces[i].position, this.cameraTransform.position);
                    if (dist < f) {
                        this.cibleMission = this.pieces[i].position;
                        f = dist;
                    }
                }
                this.TimeUpdateCibleMission = Time.time + 0.5f;
            }
        }
    }
    /// <summary>
    /// Handles HUD keys and key rebinding, then draws every immediate-mode element. Nothing is
    /// drawn until classe is set and the music component was found.
    /// </summary>
    public virtual void OnGUI() {
        //Affichage du Chat, nom des joueurs et info de partie
        //exit
        if (this.isDestroying || this.classe == "" || !this.Musique) {
            return;
        }
        this.e = Event.current;
        // Events already consumed by another GUI are ignored.
        if (this.e.type == EventType.Used) {
            return;
        }
        this.maxHeight = Screen.height;
        this.maxWidth = Screen.width;
        if (this.e.type == EventType.KeyDown) {
            // The interface key cycles showInterface: 1 hides the uGUI HUD, 2 also shows the
            // camera through showHideCamera(true), and the next press undoes both and returns to
            // 0. Spectators go from 0 straight to 2. The key is ignored while typing in chat.
            if (this.e.keyCode == Memory.Inputs["interface"].keycode && !this.showChatText) {
                this.showInterface++;
                if (this.showInterface == 1) { //Show interface simple
                    this.GUIElementI.SetActive(false);
                    if (Memory.isSpectateur) {
                        this.showInterface++;
                    }
                } else if (this.showInterface == 2) { //Show interface cam
                    if (this.FPCamera) {
                        this.FPCamera.showHideCamera(true);
                    }
                } else if (this.showInterface == 3) { //Hide all interface
                    if (this.FPCamera) {
                        this.FPCamera.showHideCamera(false);
                    }
                    this.showInterface = 0;
                    this.GUIElementI.SetActive(true);
                }
            }
        } else if (this.Input2Detect != "") { //config input
                                              //Detection touche
            if (this.e.type == EventType.KeyUp || this.e.type == EventType.MouseDown) {
                // A key release or mouse press becomes the new binding. Mouse button n maps to
                // Mouse0 + n for buttons 0 to 6, and the event is used so the click does not also
                // press the button under the cursor.
                if (this.e.type == EventType.MouseDown) {
                    KeyCode[] mouses = new KeyCode[] { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2, KeyCode.Mouse3, KeyCode.Mouse4, KeyCode.Mouse5, KeyCode.Mouse6 };
                    for (int i = 0; i < mouses.Length; i++) {
                        if (this.e.button == i) {
                            this.e.keyCode = mouses[i];
                            break;
                        }
                    }
                    this.e.Use();
                }
                //Recherche si deja uttilise
                foreach (string key in Memory.Inputs.Keys) {
                    // A key serves one action only: the first action already bound to it is
                    // unbound and saved as 0, then the waiting input gets the key, saved under
                    // "nt_" plus its name, and the key labels are refreshed.
                    if (Memory.Inputs[key].keycode == this.e.keyCode) {
                        Memory.Inputs[key].setKeyCode(KeyCode.None);
                        PlayerPrefs.SetInt("nt_" + key, 0);
                        break;
                    }
                }
                Memory.Inputs[this.Input2Detect].setKeyCode(this.e.keyCode);
                PlayerPrefs.SetInt("nt_" + this.Input2Detect, (int)this.e.keyCode);
                this.Input2Detect = "";
                this.UpdateInput();
            }
        }
        // The drawing pass runs on repaint, on every event while the cursor is free so menu
        // controls receive input, and on key and layout events while the chat field is open so it
        // can be typed in.
        if (this.e.type == EventType.Repaint || Cursor.lockState == CursorLockMode.None || (this.showChatText && (this.e.type == EventType.KeyUp || this.e.type == EventType.KeyDown || this.e.type == EventType.Layout))) {
            this.skinLabelNormal.textColor = Color.white;
            // While paused, a half-transparent texture covers the screen before the pause, options
            // or mission page is drawn.
            if (Memory.IsGamePaused()) {
                Color currentColor = GUI.color;
                currentColor.a = 0.5f;
                GUI.color = currentColor;
                GUI.DrawTexture(new Rect(0f, 0f, this.maxWidth, this.maxHeight), this.fadeOutTexture);
                Color opaqueColor = GUI.color;
                opaqueColor.a = 1f;
                GUI.color = opaqueColor;
                this.ShowFullScreen();
                switch (Memory.CurrentPage) {
                    case Page.GameMenu:
                        this.showMenu = true;
                        this.ShowPauseMenu();
                        break;
                    case Page.GameOptions:
                        this.ShowToolbar();
                        break;
                    case Page.GameMission:
                        this.showMenu = true;
                        this.ShowMission();
                        break;
                }
            } else if (this.showInterface == 0) {
                // With the full HUD shown and no pause, the chat area shows either the recent
                // messages or the history.
                if (!this.showHistorique) {
                    this.ShowMessage();
                } else {
                    this.ShowHistorique();
                }
            }
            // Pages that can show while the game runs; on any other page the HUD feeds are drawn,
            // and only on repaint.
            switch (Memory.CurrentPage) {
                case Page.QuitGame:
                    this.showMenu = true;
                    this.ShowFullScreen();
                    this.ShowQuitMenu();
                    break;
                case Page.GameOptions:
                    this.ShowFullScreen();
                    this.ShowToolbar();
                    break;
                case Page.GameSocial:
                    this.ShowSocial();
                    break;
                case Page.ScoreBoard:
                    this.ShowScoreBoard();
                    break;
                default:
                    if (this.e.type == EventType.Repaint) {
                        if (this.showInterface == 0) {
                            // The mission hint is drawn on a dark band above the skill bar,
                            // centred on its measured width.
                            if (Memory.MissionIndication != "") {
                                this.missionSize = this.Arial16Style.CalcSize(new GUIContent(Memory.MissionIndication));
                                Color currentColor = GUI.color;
                                currentColor.a = 0.5f;
                                GUI.color = currentColor;
                                GUI.DrawTexture(new Rect(0f, this.maxHeight - this.heightPicto - this.missionSize.y - 60f, this.maxWidth, this.missionSize.y + 20f), this.fadeOutTexture);
                                GUI.color = Color.white;
                                GUI.Label(new Rect((this.maxWidth - this.missionSize.x) / 2f, this.maxHeight - this.heightPicto - this.missionSize.y - 53f, this.missionSize.x, this.missionSize.y), Memory.MissionIndication, this.Arial16Style);
                            }
                            this.ShowDamage();
                            this.ShowFrag();
                            this.ShowBonus();
                            this.dashingReady.enabled = this.FPSParams && this.FPSParams.dashingAvailable();
                            // The dash text moves lower when a mode or mission panel takes the
                            // space above it.
                            this.rectDashing.anchoredPosition = new Vector2(0, Memory.partie > 0 || Memory.Mission ? -119f : -60.7f);
                            // Marker priority: the mission target, then the scroll holder in relic
                            // mode, then both flags in CTF.
                            if (Memory.Mission && Memory.Mission.isMission) {
                                //Indication cible
                                this.ShowCible(this.cibleMission);
                            } else if (this.thisNetworkView || Memory.isSpectateur) {
                                if (Memory.partie == (int)GameMode.RELIQUE && Memory.parcheminOwner != 0) {
                                    //Indication parchemin
                                    this.ShowCible(Memory.parcheminPancarte.transform.position);
                                } else if (Memory.partie == (int)GameMode.CTF) {
                                    if (Memory.Base01) {
                                        this.ShowSashimono(Memory.Base01, this.sashi01, this.cibleGaucheRouge);
                                    }
                                    if (Memory.Base02) {
                                        this.ShowSashimono(Memory.Base02, this.sashi02, this.cibleGaucheBleue);
                                    }
                                }
                            }
                        } else {
                            // With the HUD hidden only a hint about the interface key is drawn,
                            // with a black copy one pixel off as a shadow.
                            string textChangeInterface = Memory._TEXTES[273].Replace("##TOUCHE##", Memory.Inputs["interface"].description);
                            this.missionSize = this.Arial16Style.CalcSize(new GUIContent(textChangeInterface));
                            GUI.color = Color.black;
                            GUI.Label(new Rect((this.maxWidth - this.missionSize.x) / 2f + 1f, this.maxHeight - 4f - this.missionSize.y, this.missionSize.x, this.missionSize.y), textChangeInterface, this.Arial16Style);
                            GUI.color = Color.white;
                            GUI.Label(new Rect((this.maxWidth - this.missionSize.x) / 2f, this.maxHeight - 5f - this.missionSize.y, this.missionSize.x, this.missionSize.y), textChangeInterface, this.Arial16Style);
                        }
                    }
                    break;
            }
            // Visitors get no chat field. Pressing the chat key inside the field goes to
            // ChatMessage, which sends or closes, and focus is forced onto the field every pass.
            if (this.showChatText && this.showInterface == 0 && !Memory.isVisiteur) {
                if (this.e.type == EventType.KeyDown && this.e.keyCode == Memory.Inputs["chat"].keycode) {
                    this.ChatMessage();
                }
                GUI.SetNextControlName("ChatTextField");
                // The field sits lower when a mode panel is shown and takes at most 80 characters.
                this.msgChatText = GUI.TextField(new Rect(5f, Memory.partie > 0 ? 190f : 130f, 230f, 20f), this.msgChatText, 80);
                GUI.FocusControl("ChatTextField"); // fix l'erreur de focus sur le chat lors de la selection d'un input
            }
            // Tooltips from menu controls are drawn last so they appear above the page.
            if (Memory.CurrentPage != Page.None) {
                string mouseHoveringText = GUI.tooltip;
                if (mouseHoveringText != "") {
                    // Width is 8.5 px per character, rounded up, up to 45 characters and 285 px
                    // beyond: 20 characters give 170 px. The box goes 10 px right of and below the
                    // mouse, with mouse y flipped from bottom-origin to GUI top-origin, then is
                    // pushed back inside the screen.
                    float widthBox = mouseHoveringText.Length > 45 ? 285f : Mathf.Ceil(mouseHoveringText.Length * 8.5f);
                    float heightBox = this.boxStyle.CalcHeight(new GUIContent(mouseHoveringText), widthBox) + 4;
                    float guiY = this.maxHeight - Input.mousePosition.y + 10;
                    if (guiY + heightBox > this.maxHeight) {
                        guiY = this.maxHeight - heightBox;
                    }
                    if (guiY < 0) {
                        guiY = 0;
                    }
                    float guiX = Input.mousePosition.x + 10;
                    if (guiX + widthBox > this.maxWidth) {
                        guiX = this.maxWidth - widthBox;
                    }
                    if (guiX < 0) {
                        guiX = 0;
                    }
                    GUI.Box(new Rect(guiX, guiY, widthBox, heightBox), mouseHoveringText, this.boxStyle);
                }
            }
        }
    }
    /// <summary>
    /// Draws the kill feed on the left, starting at 200 px, plus 230 in multiplayer and 100 more
    /// when a mode or mission panel is shown. Each entry fades in over 1.5 s and out from 11.5 to
    /// 13 s; its row height is 18 × min(1, 3 × alpha), so a new entry slides open: 0.25 s after the
    /// kill alpha is 1/6 and the row 9 px.
    /// </summary>
    public virtual void ShowFrag() {
        if (Memory.NumKill <= 0) {
            return;
        }
        this.top = 200;
        if (!Memory.isSolo) {
            this.top += 230;
        }
        if (Memory.partie > 0 || Memory.Mission) {
            this.top += 100;
        }
        this.skinLabelNormal.textColor = Color.white;
        for (int i = 0; i < Memory.NumKill; i++) {
            Kill kill = Memory.ListKill[i];
            if (kill == null) {
                continue;
            }
            this.f = kill.temps;
            float a = 1;
            if ((Time.time - this.f) < 1.5) {
                a = (Time.time - this.f) / 1.5f;
            } else if ((Time.time - this.f) > 11.5) {
                a = 1 - (Time.time - this.f - 11.5f) / 1.5f;
            }
            if ((Time.time - this.f) < 13) {
                GUI.color = new Color(1, 1, 1, a);
                GUI.DrawTexture(new Rect(5, this.top, 17, 17), this.GetIconeTexture(Memory.ListKill[i].arme));
                GUI.Label(new Rect(30f, this.top - 10f, this.maxWidth, 18f), Memory._TEXTES[275].Replace("##VICTIME##", Memory.ListKill[i].victime).Replace("##TUEUR##", Memory.ListKill[i].tueur), this.labelStyle);
                this.top += (int)(18 * (a * 3f) > 18f ? 18f : 18 * (a * 3f));
            } else {
                // Each entry seen older than 13 s lowers the count by one, never below zero.
                Memory.NumKill = Mathf.Max(0, Memory.NumKill - 1);
            }
        }
        GUI.color = Color.white;
    }
    /// <summary>
    /// Draws picked-up crate contents under the kill feed, 18 px lower per kill entry, with the
    /// same timing and slide-in as ShowFrag. Each bonus is an icon and a signed amount laid out
    /// left to right, for example −3 drawn as "- 3".
    /// </summary>
    public virtual void ShowBonus() {
        Vector2 taille;
        taille = new Vector2();
        if (Memory.NumCaisse <= 0) {
            return;
        }
        this.top = 200 + 18 * Memory.NumKill;
        if (!Memory.isSolo) {
            this.top += 230;
        }
        if (Memory.partie > 0 || Memory.Mission) {
            this.top += 100;
        }
        this.skinLabelNormal.textColor = Color.white;
        for (int i = 0; i < Memory.NumCaisse; i++) {
            Caisse caisse = Memory.ListCaisse[i];
            if (caisse == null) {
                continue;
            }
            this.f = caisse.time;
            float a = 1;
            if ((Time.time - this.f) < 1.5) {
                a = (Time.time - this.f) / 1.5f;
            } else if ((Time.time - this.f) > 11.5) {
                a = 1 - (Time.time - this.f - 11.5f) / 1.5f;
            }
            if ((Time.time - this.f) < 13) {
                GUI.color = new Color(1, 1, 1, a);
                int left = 5;
                foreach (CaisseBonus item in caisse.bonus) {
                    GUI.DrawTexture(new Rect(left, this.top, 17, 17), this.GetIconeTexture(item.arme));
                    left += 22;
                    GUIContent texte = new GUIContent((item.nombre < 0 ? "-" : "+") + " " + Mathf.Abs(item.nombre));
                    taille = this.labelStyle.CalcSize(texte);
                    GUI.Label(new Rect(left, this.top - 10f, taille.x, taille.y), texte, this.labelStyle);
                    left += (int)taille.x + 5;
                }
                this.top += (int)(18 * (a * 3f) > 18f ? 18f : 18 * (a * 3f));
            } else {
                Memory.NumCaisse = Mathf.Max(0, Memory.NumCaisse - 1);
            }
        }
        GUI.color = Color.white;
    }
    /// <summary>
    /// Maps a weapon or item name to its icon; any name not listed, null included, gets the poison
    /// icon.
    /// </summary>
    public virtual Texture2D GetIconeTexture(string arme) {
        if (arme == nameof(this.Epee)) {
            return this.Epee;
        } else if (arme == nameof(this.Kunai)) {
            return this.Kunai;
        } else if (arme == nameof(this.KunaiExplosif)) {
            return this.KunaiExplosif;
        } else if (arme == nameof(this.Shuriken)) {
            return this.Shuriken;
        } else if (arme == nameof(this.ShurikenOmbre)) {
            return this.ShurikenOmbre;
        } else if (arme == nameof(this.Boule)) {
            return this.Boule;
        } else if (arme == nameof(this.Deflagration)) {
            return this.Deflagration;
        } else if (arme == nameof(this.Pieux)) {
            return this.Pieux;
        } else if (arme == nameof(this.Phoenix)) {
            return this.Phoenix;
        } else if (arme == nameof(this.Vague)) {
            return this.Vague;
        } else if (arme == nameof(this.Tornade)) {
            return this.Tornade;
        } else if (arme == nameof(this.Tonneau)) {
            return this.Tonneau;
        } else if (arme == nameof(this.Makibishi)) {
            return this.Makibishi;
        } else if (arme == nameof(this.Kusanagi)) {
            return this.Kusanagi;
        } else if (arme == nameof(this.Feu)) {
            return this.Feu;
        } else if (arme == "Chakra") {
            return this.ChakraIcone;
        } else if (arme == "Vie") {
            return this.VieIcone;
        } else if (arme == nameof(this.Fumigene)) {
            return this.Fumigene;
        } else if (arme == "Kagutsuchi") {
            return this.KamiKagutsuchi;
        }
        return this.Poison;
    }
    // Damage position
    public virtual void SetDamageIndication(Vector3 pos) {
        // Records the world position of a hit and plays the hit sound; while 10 markers are live,
        // further hits are dropped and play no sound.
        if (this.BloodPositionNum >= 10) {
            return;
        }
        this.Blood.Play();
        this.BloodPosition[this.BloodPositionNum] = new BloodIndicMem(pos);
        this.BloodPositionNum++;
    }
    /// <summary>
    /// Draws each live hit marker rotated around the screen centre toward its hit and removes
    /// expired ones. A marker lasts 2.5 s, fading in over its first 0.2 s and out over its last 0.2
    /// s: 0.1 s after the hit alpha is 0.5, and at 2.4 s it is 0.5 again.
    /// </summary>
    public virtual void ShowDamage() {
        int i = 0;
        float rotat = 0f;
        if (this.BloodPositionNum == 0) {
            return;
        }
        i = 0;
        float timeIndica = 2.5f;
        float timeAlpha = 0.2f;
        float alpha = 1f;
        BloodIndicMem b = null;
        while (i < this.BloodPositionNum) {
            b = this.BloodPosition[i];
            // An expired entry is removed by shifting later ones down; i is not advanced, so the
            // shifted entry is checked next.
            if (Time.time > b.temps + timeIndica) {
                for (int j = i; j < this.BloodPositionNum - 1; j++) {
                    this.BloodPosition[j] = this.BloodPosition[j + 1];
                }
                this.BloodPositionNum--;
            } else {
                if (Time.time > b.temps + timeIndica - timeAlpha) {
                    alpha = 1 - (Time.time - b.temps - timeIndica + timeAlpha) / timeAlpha;
                } else if (b.temps < Time.time + timeAlpha) {
                    alpha = (Time.time - b.temps) / timeAlpha;
                }
                alpha = Mathf.Min(1, Mathf.Max(0, alpha));
                GUI.color = new Color(1, 1, 1, alpha);
                this.screenPos = Memory.MainCamera.WorldToScreenPoint(b.position);
                // Angle in degrees from the bottom centre of the screen to the hit's screen
                // position; a point behind the camera projects mirrored, so 180° is added to turn
                // the marker around.
                rotat = Mathf.Atan2(this.screenPos.x - this.maxWidth / 2, this.screenPos.y - this.maxHeight) * 57.29578f; // 180/pi = 57.29578f
                if (this.screenPos.z > 0) {
                    rotat += 180;
                }
                // The GUI is rotated, the texture drawn 300 px above the centre, then rotated back
                // by the same angle so later drawing is not affected.
                GUIUtility.RotateAroundPivot(-rotat, new Vector2(this.maxWidth / 2, this.maxHeight / 2));
                GUI.DrawTexture(new Rect(this.maxWidth / 2 - 128f, this.maxHeight / 2 - 300f, 256f, 256f), this.BloodIndication);
                GUIUtility.RotateAroundPivot(rotat, new Vector2(this.maxWidth / 2, this.maxHeight / 2));
                i++;
            }
        }
        GUI.color = Color.white;
    }
    // message envoi serveur
    public virtual void ChatMessage() {
        // Toggles the chat field at most once per 0.2 s, never for visitors. Opening clears the
        // text; closing sends a non-empty text over the network in multiplayer, or adds it
        // straight to the local list in solo.
        if (Time.time > this.chatTime && !Memory.isVisiteur) {
            if (this.showChatText) {
                if (this.msgChatText != "") {
                    if (!Memory.isSolo) {
                        NetworkGlobal.SendChatMessage(Mathf.RoundToInt(CURE.deObfuscate(Memory.id)), this.msgChatText, (short)1);
                    } else {
                        AddMessage(new Chat(Memory.getLogin(Memory.clan, Memory.login) + " : " + this.msgChatText, Memory.ChatColor[1]));
                    }
                }
            } else {
                this.msgChatText = "";
            }
            this.showChatText = !this.showChatText;
            this.chatTime = Time.time + 0.2f;
        }
    }
    /// <summary>
    /// History cannot open while typing; the cursor is freed while it is open so the scroll view
    /// can be used, and locked again on close.
    /// </summary>
    public virtual void ChatHistoriqueMessage() {
        if (!this.showChatText && Time.time > this.chatHistoriqueTime) {
            this.showHistorique = !this.showHistorique;
            Cursor.lockState = this.showHistorique ? CursorLockMode.None : CursorLockMode.Locked;
            this.chatHistoriqueTime = Time.time + 0.2f;
        }
    }
    /// <summary>
    /// Draws up to the 10 newest messages (index 0 is the newest) below the mode and mission
    /// panels, fading in over 1.5 s and sliding open like the kill feed. Drawing stops once the
    /// summed height passes 420 px minus the top: with a mode panel and no mission the top is 210,
    /// leaving 210 px.
    /// </summary>
    public virtual void ShowMessage() {
        float lenghtmsg = 0;
        float alpha = 0;
        int nbMessages = Memory.NumChat;
        if (nbMessages <= 0) {
            return;
        }
        // Outside the game the list is emptied instead of drawn.
        if (Memory.CurrentPage == Page.MainMenu || Memory.CurrentPage == Page.Network) {
            Memory.NumChat = 0;
            return;
        }
        int nbAffiches = 10;
        if (nbAffiches > nbMessages) {
            nbAffiches = nbMessages;
        }
        float longTotalMsg = 0;
        float heightMax = 420;
        this.top = 130;
        if (Memory.partie > 0) {
            this.top += 60;
        }
        if (Memory.Mission && Memory.Mission.isMission) {
            this.top += 110;
        }
        this.top += 20;
        heightMax -= this.top;
        Chat msg = null;
        string msgText = null;
        for (int i = 0; i < nbAffiches; i++) {
            msg = Memory.ListChat[i];
            msgText = msg.texte;
            alpha = 1f;
            this.f = msg.temps;
            if (this.f < Time.time + 1.5f) {
                alpha = (Time.time - this.f) / 1.5f;
            }
            if (alpha > 1) {
                alpha = 1;
            }
            this.skinLabelNormal.textColor = new Color(msg.couleur.r, msg.couleur.g, msg.couleur.b, alpha);
            // Height measured at the 250 px label width, less 20 px.
            lenghtmsg = this.labelStyle.CalcHeight(new GUIContent(msgText), 250) - 20f;
            longTotalMsg += lenghtmsg;
            if (longTotalMsg > heightMax) { //Si depasse hauteur max box chat
                break;
            }
            GUI.Label(new Rect(5, this.top - 10f, 250f, lenghtmsg), msgText, this.labelStyle);
            this.top += (int)(lenghtmsg * (alpha * 3) > lenghtmsg ? lenghtmsg : lenghtmsg * (alpha * 3));
        }
    }
    /// <summary>
    /// Draws every stored message in a scroll view whose content height is historiqueHeight.
    /// Heights are summed for all messages, but only those within 270 px below the scroll offset
    /// are drawn.
    /// </summary>
    public virtual void ShowHistorique() {
        int nbMessages = Memory.NumChat;
        if (nbMessages <= 0) {
            return;
        }
        if (Memory.CurrentPage == Page.MainMenu) {
            return;
        }
        int heightPick = 420;
        this.top = 130;
        if (Memory.partie > 0) {
            this.top += 60;
        }
        if (Memory.Mission && Memory.Mission.isMission) {
            this.top += 110;
        }
        this.top += 20;
        heightPick -= (int)this.top;
        GUI.DrawTexture(new Rect(5f, this.top, 300f, heightPick), this.fadeOutTexture);
        this.scrollHistoriquePosition = GUI.BeginScrollView(new Rect(5f, this.top, 300f, heightPick), this.scrollHistoriquePosition, new Rect(0f, 0f, 280f, this.historiqueHeight), this.hScrollbarStyle, this.vScrollbarStyle);
        this.top = 0;
        string msgText = null;
        for (int i = 0; i < nbMessages; i++) {
            Chat chat = Memory.ListChat[i];
            msgText = chat.texte;
            heightPick = (int)this.labelStyle.CalcHeight(new GUIContent(msgText), 280f) - 20;
            if (this.top <= this.scrollHistoriquePosition.y + 270 && this.top + heightPick >= this.scrollHistoriquePosition.y) {
                this.skinLabelNormal.textColor = chat.couleur;
                GUI.Label(new Rect(0f, this.top - 10f, 280f, heightPick), msgText, this.labelStyle);
            }
            this.top += heightPick;
        }
        GUI.EndScrollView();
        // Puts the label colour back to black, the colour the menu pages draw with.
        this.skinLabelNormal.textColor = Color.black;
    }
    /// <summary>
    /// Filters and timestamps a message, then inserts it at the front of Memory.ListChat, shifting
    /// the older ones down by one.
    /// </summary>
    public virtual void AddMessage(Chat mess) {
        int i = 0;
        if (Memory.NumChat == 0) {
            this.historiqueHeight = 0;
        }
        string[] lstBanWords = new string[] { "foutre", "conne", "pede", "pédé", "pede", "encul", "bougnoul", "connard", "connar", "conar", "couille", "branle", "connasse", "salope", "bite", "fuck", "putain", "trouduk", "enfoiré", "enfoire", "gouine", "tapette", "baltringue", "grognasse", "pédale", "pedale", "pouffiasse", "pétasse", "petasse", "enflure", "bordel", "tarlouze", "bâtard", "batard", "poufiasse", "pouffiasse", "cu", "cul", "con", "chiotte", "emmerde", "gueule", "niquer", "fiotte", "pute", "racaille", "grognasse", "pourriture", "branleur", "sale porc", "ducon", "facho", "mange-merde", "enculé", "encule", "duc", "nique", "tantouse", "tantouze", "tg", "fdp", "ntm", "pd", "mongolien", "gogol", "trizo", "triso", "trisomique", "sob", "bitch", "whore", "hooker", "slut", "fuck", "fucker", "motherfucker", "mofo", "unclefucker", "motherfucking", "asshole", "shit", "dick", "prick", "bastard", "cunt", "twat", "piss", "screw", "cock", "putin" };
        // Matches any listed word, or the word followed by "s", with a run of non-word characters
        // on each side; a space is added at the end so a word closing the message still matches.
        // The match and its separators become " rogntudju ".
        string banPattern = "(" + string.Join("|", lstBanWords) + "|" + string.Join("s|", lstBanWords) + ")";
        mess.texte = Regex.Replace(mess.texte + " ", "[^A-Za-z0-9_:]+" + banPattern + "[^A-Za-z0-9_:]+", " rogntudju ", RegexOptions.IgnoreCase);
        // Local time as hours:minutes goes in front of the text.
        mess.texte = System.DateTime.Now.ToString("HH:mm") + " - " + mess.texte;
        i = Memory.NumChat;
        while (i > 0) {
            Memory.ListChat[i] = Memory.ListChat[i - 1];
            i--;
        }
        Memory.ListChat[0] = mess;
        // The count is capped at the array length minus one, which keeps the shift loop above,
        // writing index NumChat, inside the array; once full, the oldest message is overwritten.
        Memory.NumChat = Mathf.Min(Memory.NumChat + 1, Memory.ListChat.Length - 1);
        if (this.labelStyle != null) {
            // historiqueHeight is the content height of the history scroll view. It is reset when the
            // list is empty.
            this.historiqueHeight += this.labelStyle.CalcHeight(new GUIContent(mess.texte), 280);
        } else {
            // Before Start has set labelStyle the height is estimated at 16 px per started block
            // of 47 characters: 100 characters give 3 × 16 = 48.
            this.historiqueHeight += 16 * Mathf.Ceil(mess.texte.Length / 47f);//Kind of high heigth
        }
        // With no horizontal offset, or a vertical offset of zero, the view goes back to the top,
        // where the newest message is drawn.
        if (this.scrollHistoriquePosition.x == 0 || this.scrollHistoriquePosition.y / 15 == 0) {
            this.scrollHistoriquePosition.y = 0;
        }
    }
    /// <summary>
    /// Lists the other players with an add-friend button and a two-step report button. With one
    /// player or fewer, or no NetworkInit outside debug, it goes to the quit page instead.
    /// </summary>
    public virtual void ShowSocial() {
        int i = 0;
        int l = 0;
        if (Memory.NumJoueur <= 1 || (!this.NetworkInit && !Memory.debug)) {
            Memory.CurrentPage = Page.QuitGame;
            return;
        }
        //Souris iinterface
        Cursor.lockState = CursorLockMode.None;
        this.BeginPage();
        this.top = 13;
        this.left = 43;
        GUI.Label(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[320], this.titreStyle);
        this.top += 50;
        //Scroll
        this.scrollSocialPosition = GUI.BeginScrollView(new Rect(this.left, this.top, 318f, 230f), this.scrollSocialPosition, new Rect(0f, 0f, 165f, (18 + 36) * (Memory.NumJoueur - 1)), this.hScrollbarStyle, this.vScrollbarStyle);
        // Coordinates restart at 0 inside the scroll view, whose content height is 54 px per other
        // player: an 18 px name row and a 36 px button row.
        this.top = 0;
        this.left = 0;
        for (i = 0; i < Memory.NumJoueur; i++) {
            this.jc = Memory.ScoreBoard[i];
            // The player's own entry is skipped unless in debug.
            if (this.jc.login == Memory.login && !Memory.debug) {
                continue;
            }
            GUI.Label(new Rect(this.left, this.top - 10f, 300f, 40f), Memory.getLogin(this.jc.clan, this.jc.login), this.labelStyle);
            this.top += 18;
            bool add = true;
            l = 0;
            while (add && l < Memory.friends.Length) {
                if (Memory.friends[l] == this.jc.login) {
                    add = false;
                }
                l++;
            }
            if (add) {
                if (GUI.Button(new Rect(this.left, this.top, 140, 36), Memory._TEXTES[321], this.buttonStyle)) {
                    this.StartCoroutine(this.AddToFriends(this.jc.login));
                }
            } else {
                GUI.Label(new Rect(this.left, this.top, 140, 36), Memory._TEXTES[325], this.labelStyle);
            }
            bool noreported = true;
            l = 0;
            while (noreported && l < Memory.reports.Count) {
                if (Memory.reports[l] == CURE.deObfuscate(this.jc.id)) {
                    noreported = false;
                }
                l++;
            }
            if (noreported) {
                // The first click only sets confirmerReport; the next pass shows cancel and
                // confirm. Confirm stores the id in Memory.reports, calls ReportLocal and sends a
                // type 3 chat message naming both players.
                if (this.jc.confirmerReport == true) {
                    if (GUI.Button(new Rect(140 + this.left, this.top, 85, 36), Memory._TEXTES[330], this.button2Style)) {
                        this.jc.confirmerReport = false;
                    }
                    if (GUI.Button(new Rect(140 + this.left + 90, this.top, 80, 36), Memory._TEXTES[329], this.button2Style)) {
                        int rep = (int)CURE.deObfuscate(this.jc.id);
                        Memory.reports.Add(rep);
                        this.NetworkInit.ReportLocal(rep);
                        NetworkGlobal.SendChatMessage(Memory._TEXTES[331].Replace("##LOGIN1##", Memory.getLogin(this.jc.clan, this.jc.login)).Replace("##LOGIN2##", Memory.getLogin(Memory.clan, Memory.login)), (short)3);
                        this.jc.confirmerReport = false;
                    }
                } else {
                    if (GUI.Button(new Rect(140 + this.left, this.top, 170, 36), Memory._TEXTES[322], this.button2Style)) {
                        this.jc.confirmerReport = true;
                    }
                }
            } else {
                GUI.Label(new Rect(140 + this.left, this.top, 170, 36), Memory._TEXTES[326], this.labelStyle);
            }
            this.top += 36;
        }
        GUI.EndScrollView();
        this.EndPage();
    }
    /// <summary>
    /// The login is added to Memory.friends before the request is sent, so the button turns into
    /// the friend label on the next frame; the request is then loaded and disposed.
    /// </summary>
    public virtual IEnumerator AddToFriends(string login) {
        string[] old = Memory.friends;
        Memory.friends = new string[old.Length + 1];
        for (int l = 0; l < old.Length; l++) {
            Memory.friends[l] = old[l];
        }
        Memory.friends[Memory.friends.Length - 1] = login;
        UnityWebRequest www = Request.AddToFriends(login);
        yield return Request.loadRequest(www);
        www.Dispose();
    }
    /// <summary>
    /// Splits players from spectators, sorts players by score from high to low and draws a table of
    /// level, grade, score, deaths and score/death ratio, grouped by team in team modes. Both lists
    /// are sized MaxJoueur, so NumJoueur must not exceed it.
    /// </summary>
    public virtual void ShowScoreBoard() {
        int i = 0;
        int j = 0;
        int numMaxDecalage = 0;
        //Sort
        JoueurCompteur[] lstSpecateur = new JoueurCompteur[Memory.MaxJoueur];
        int nbSpecateur = 0;
        JoueurCompteur[] lst = new JoueurCompteur[Memory.MaxJoueur];
        int nbJoueur = 0;
        i = 0;
        while (i < Memory.NumJoueur) {
            this.jc = Memory.ScoreBoard[i];
            if (this.jc.spectateur) {
                lstSpecateur[nbSpecateur] = this.jc;
                nbSpecateur++;
            } else {
                lst[nbJoueur] = this.jc;
                nbJoueur++;
            }
            i++;
        }
        // Bubble sort that restarts from the last swap: i becomes the index after the last swap,
        // and a pass with no swap sets it to 0. Scores 3, 5, 1: the first pass swaps to 5, 3, 1
        // with i = 1, the second swaps nothing and ends.
        i = nbJoueur;
        while (i > 0) {
            numMaxDecalage = 0;
            for (j = 0; j < nbJoueur - 1; j++) {
                this.jc = lst[j];
                if (this.jc.score < lst[j + 1].score) {
                    lst[j] = lst[j + 1];
                    lst[j + 1] = this.jc;
                    numMaxDecalage = j + 1;
                }
            }
            i = numMaxDecalage;
        }
        //Souris iinterface
        Cursor.lockState = CursorLockMode.None;
        GUI.BeginGroup(new Rect((this.maxWidth - 500) / 2, (this.maxHeight - 450) / 2, 500f, 450f), this.beginAreaBigStyle);
        this.skinLabelNormal.textColor = Color.black;
        this.top = 13;
        this.left = 43;
        GUI.Label(new Rect(this.left, this.top, 414f, 50f), Memory._TEXTES[276], this.titreStyle);
        this.top += 50;
        //Info room
        if (PhotonNetwork.InRoom) {
            GUI.Label(new Rect(this.left, this.top, 414f, 50f), Memory._TEXTES[268] + " #" + PhotonNetwork.CurrentRoom.Name, this.titre1Style);
            this.top += 18f;
        }
        if (Memory.partie == (int)GameMode.CTF) {
            if (Memory.isSpectateur) {
                GUI.Label(new Rect(this.left, this.top, 414f, 20f), Memory._TEXTES[423].Replace("##TEAM1##", Memory._TEXTES[280].ToLower()).Replace("##NUM1##", Memory.NumCapture01 + "").Replace("##TEAM2##", Memory._TEXTES[281].ToLower()).Replace("##NUM2##", Memory.NumCapture02 + "").Replace("##TOTAL##", Memory.TotalCapture + ""), this.labelStyle);
            } else {
                GUI.Label(new Rect(this.left, this.top, 414f, 20f), Memory._TEXTES[404].Replace("##NUM1##", Memory.groupe == 1 ? Memory.NumCapture01 + "" : Memory.NumCapture02 + "").Replace("##NUM2##", Memory.groupe == 1 ? Memory.NumCapture02 + "" : Memory.NumCapture01 + "").Replace("##TOTAL##", Memory.TotalCapture + ""), this.labelStyle);
            }
            this.top += 23;
        }
        GUI.Label(new Rect(this.left, this.top, 200f, 40f), Memory._TEXTES[277], this.titre1Style);
        GUI.Label(new Rect(205f + this.left, this.top, 30f, 40f), "Lvl", this.titre1Style);
        GUI.Label(new Rect(235f + this.left, this.top, 40f, 40f), "Dan", this.titre1Style);
        GUI.Label(new Rect(280f + this.left, this.top, 30f, 40f), "K", this.titre1Style);
        GUI.Label(new Rect(315f + this.left, this.top, 30f, 40f), "D", this.titre1Style);
        GUI.Label(new Rect(350f + this.left, this.top, 50f, 40f), "KDR", this.titre1Style);
        this.top += 18;
        // Team rows: level and grade averaged and rounded, score and deaths summed; the ratio is
        // score / deaths, or score alone when deaths are 0, so 7 and 2 give "3.50".
        if (Memory.partie == (int)GameMode.EQUIPE || Memory.partie == (int)GameMode.CTF) {
            JoueurCompteur[] players1 = new JoueurCompteur[Memory.MaxJoueur];
            int numPlayers1 = 0;
            float moyNiveau1 = 0;
            float moyGrade1 = 0;
            float scoreTotal1 = 0;
            float mortTotal1 = 0;
            float moyPing1 = 0;
            float moyDecalage1 = 0;
            JoueurCompteur[] players2 = new JoueurCompteur[Memory.MaxJoueur];
            int numPlayers2 = 0;
            float moyNiveau2 = 0f;
            float moyGrade2 = 0;
            float scoreTotal2 = 0;
            float mortTotal2 = 0;
            float moyPing2 = 0;
            float moyDecalage2 = 0;
            for (i = 0; i < nbJoueur; i++) {
                this.jc = lst[i];
                // Players without FPSParams, or spectators, are left out of the team tables.
                if (this.jc == null || !this.jc.FPSParams || this.jc.spectateur) {
                    continue;
                }
                if (this.jc.FPSParams.groupe == 1) {
                    players1[numPlayers1] = this.jc;
                    numPlayers1++;
                    moyNiveau1 += CURE.deObfuscate(this.jc.FPSParams.niveau);
                    moyGrade1 += CURE.deObfuscate(this.jc.FPSParams.grade);
                    scoreTotal1 += this.jc.score;
                    mortTotal1 += this.jc.mort;
                    moyPing1 += this.jc.getPing();
                    moyDecalage1 += this.jc.getDecalage();
                } else if (this.jc.FPSParams.groupe == 2) {
                    players2[numPlayers2] = this.jc;
                    numPlayers2++;
                    moyNiveau2 += CURE.deObfuscate(this.jc.FPSParams.niveau);
                    moyGrade2 += CURE.deObfuscate(this.jc.FPSParams.grade);
                    scoreTotal2 += this.jc.score;
                    mortTotal2 += this.jc.mort;
                    moyPing2 += this.jc.getPing();
                    moyDecalage2 += this.jc.getDecalage();
                }
            }
            GUI.Label(new Rect(this.left, this.top, 200f, 10f), Memory._TEXTES[280], this.titre1Style);
            GUI.Label(new Rect(205f + this.left, this.top, 30f, 40f), numPlayers1 > 0 ? Mathf.Round(moyNiveau1 / numPlayers1) + "" : "0", this.titre1Style);
            GUI.Label(new Rect(235f + this.left, this.top, 40f, 40f), numPlayers1 > 0 ? Mathf.Round(moyGrade1 / numPlayers1) + "" : "0", this.titre1Style);
            GUI.Label(new Rect(280f + this.left, this.top, 30f, 40f), scoreTotal1 + "", this.titre1Style);
            GUI.Label(new Rect(315f + this.left, this.top, 30f, 40f), mortTotal1 + "", this.titre1Style);
            GUI.Label(new Rect(350f + this.left, this.top, 50f, 40f), mortTotal1 == 0f ? scoreTotal1.ToString("F2") : (scoreTotal1 / mortTotal1).ToString("F2"), this.titre1Style);
            this.top += 18;
            for (i = 0; i < numPlayers1; i++) {
                this.jc = players1[i];
                GUI.Label(new Rect(this.left, this.top, 200f, 20f), Memory.getLogin(this.jc.clan, this.jc.login), this.labelStyle);
                GUI.Label(new Rect(205f + this.left, this.top, 30f, 20f), CURE.deObfuscate(this.jc.FPSParams.niveau) + "", this.labelStyle);
                GUI.Label(new Rect(235f + this.left, this.top, 40f, 20f), CURE.deObfuscate(this.jc.FPSParams.grade) + "", this.labelStyle);
                GUI.Label(new Rect(280f + this.left, this.top, 30f, 20f), this.jc.score + "", this.labelStyle);
                GUI.Label(new Rect(315f + this.left, this.top, 30f, 20f), this.jc.mort + "", this.labelStyle);
                GUI.Label(new Rect(350f + this.left, this.top, 50f, 20f), this.jc.mort == 0f ? this.jc.score.ToString("F2") : (this.jc.score / this.jc.mort).ToString("F2"), this.labelStyle);
                this.top += 18;
            }
            GUI.Label(new Rect(this.left, this.top, 200f, 40f), Memory._TEXTES[281], this.titre1Style);
            GUI.Label(new Rect(205f + this.left, this.top, 30f, 40f), numPlayers2 > 0 ? Mathf.Round(moyNiveau2 / numPlayers2) + "" : "0", this.titre1Style);
            GUI.Label(new Rect(235f + this.left, this.top, 40f, 40f), numPlayers2 > 0 ? Mathf.Round(moyGrade2 / numPlayers2) + "" : "0", this.titre1Style);
            GUI.Label(new Rect(280f + this.left, this.top, 30f, 40f), scoreTotal2 + "", this.titre1Style);
            GUI.Label(new Rect(315f + this.left, this.top, 30f, 40f), mortTotal2 + "", this.titre1Style);
            GUI.Label(new Rect(350f + this.left, this.top, 50f, 40f), mortTotal2 == 0f ? scoreTotal2.ToString("F2") : (scoreTotal2 / mortTotal2).ToString("F2"), this.titre1Style);
            this.top += 20;
            for (i = 0; i < numPlayers2; i++) {
                this.jc = players2[i];
                GUI.Label(new Rect(this.left, this.top, 200f, 20f), Memory.getLogin(this.jc.clan, this.jc.login), this.labelStyle);
                GUI.Label(new Rect(205f + this.left, this.top, 30f, 20f), CURE.deObfuscate(this.jc.FPSParams.niveau) + "", this.labelStyle);
                GUI.Label(new Rect(235f + this.left, this.top, 40f, 20f), CURE.deObfuscate(this.jc.FPSParams.grade) + "", this.labelStyle);
                GUI.Label(new Rect(280f + this.left, this.top, 30f, 20f), this.jc.score + "", this.labelStyle);
                GUI.Label(new Rect(315f + this.left, this.top, 30f, 20f), this.jc.mort + "", this.labelStyle);
                GUI.Label(new Rect(350f + this.left, this.top, 50f, 20f), this.jc.mort == 0f ? this.jc.score.ToString("F2") : (this.jc.score / this.jc.mort).ToString("F2"), this.labelStyle);
                this.top += 18;
            }
            if (nbSpecateur > 0) {
                GUI.Label(new Rect(this.left, this.top, 379f, 40f), Memory._TEXTES[421], this.titre1Style);
                this.top += 20;
                for (i = 0; i < nbSpecateur; i++) {
                    this.jc = lstSpecateur[i];
                    GUI.Label(new Rect(this.left, this.top, 379f, 20f), Memory.getLogin(this.jc.clan, this.jc.login), this.labelStyle);
                    this.top += 18;
                }
            }
        } else {
            // Outside team modes each player row reads jc.FPSParams directly.
            for (i = 0; i < nbJoueur; i++) {
                this.jc = lst[i];
                GUI.Label(new Rect(this.left, this.top, 200f, 20f), Memory.getLogin(this.jc.clan, this.jc.login), this.labelStyle);
                GUI.Label(new Rect(205f + this.left, this.top, 30f, 20f), CURE.deObfuscate(this.jc.FPSParams.niveau) + "", this.labelStyle);
                GUI.Label(new Rect(235f + this.left, this.top, 40f, 20f), CURE.deObfuscate(this.jc.FPSParams.grade) + "", this.labelStyle);
                GUI.Label(new Rect(280f + this.left, this.top, 30f, 20f), this.jc.score + "", this.labelStyle);
                GUI.Label(new Rect(315f + this.left, this.top, 30f, 20f), this.jc.mort + "", this.labelStyle);
                GUI.Label(new Rect(350f + this.left, this.top, 50f, 20f), this.jc.mort == 0f ? this.jc.score.ToString("F2") : (this.jc.score / this.jc.mort).ToString("F2"), this.labelStyle);
                this.top += 18;
            }
            if (nbSpecateur > 0) {
                GUI.Label(new Rect(this.left, this.top, 414f, 40f), Memory._TEXTES[421], this.titre1Style);
                this.top += 20;
                for (i = 0; i < nbSpecateur; i++) {
                    this.jc = lstSpecateur[i];
                    GUI.Label(new Rect(this.left, this.top, 414f, 20f), Memory.getLogin(this.jc.clan, this.jc.login), this.labelStyle);
                    this.top += 18;
                }
            }
        }
        GUI.EndGroup();
    }
    /// <summary>
    /// Five times a second shows network time elapsed since Memory.chronoTimer over the duration,
    /// e.g. "01:05 /05:00", or "--" once time is up; it runs until the component is destroyed.
    /// </summary>
    public virtual IEnumerator LaunchChronometre() {
        if (Memory.partie != (int)GameMode.CHRONO) {
            yield break;
        }
        this.reseauBG.enabled = true;
        this.reseauTitre.enabled = true;
        this.reseauTemps.enabled = true;
        this.reseauTitre.text = Memory._TEXTES[282];
        while (true) {
            if (this.reseauTemps) {
                if ((PhotonNetwork.Time - Memory.chronoTimer) < Memory.chronoTimerDuration) {
                    this.reseauTemps.text = this.timeToString((float)(PhotonNetwork.Time - Memory.chronoTimer)) + " /" + this.timeToString(Memory.chronoTimerDuration);
                } else {
                    this.reseauTemps.text = "--";
                }
            }
            yield return new WaitForSeconds(.2f);
        }
    }
    /// <summary>
    /// Shows the player's team, or a spectator text, refreshed every 0.2 s.
    /// </summary>
    public virtual IEnumerator LaunchEquipe() {
        if (Memory.partie != (int)GameMode.EQUIPE && Memory.partie != (int)GameMode.CTF) {
            yield break;
        }
        this.reseauBG.enabled = true;
        this.reseauTitre.enabled = true;
        this.reseauDescription.enabled = true;
        this.reseauTitre.text = Memory._TEXTES[284];
        while (true) {
            if (this.reseauDescription) {
                if (Memory.isSpectateur) {
                    this.reseauDescription.text = Memory._TEXTES[422];
                } else {
                    this.reseauDescription.text = Memory._TEXTES[285].Replace("##TEAM##", Memory.groupe == 1 ? Memory._TEXTES[280].ToLower() : Memory._TEXTES[281].ToLower());
                }
            }
            yield return new WaitForSeconds(.2f);
        }
    }
    /// <summary>
    /// Shows how long the scroll has been held, or "--" when Memory.parcheminStayTimer is −1 or the
    /// time is up. While the player is alive it also shows a permanent message for no holder,
    /// another holder, or the player holding it.
    /// </summary>
    public virtual IEnumerator LaunchParchemin() {
        if (Memory.partie != (int)GameMode.RELIQUE) {
            yield break;
        }
        this.reseauBG.enabled = true;
        this.reseauTitre.enabled = true;
        this.reseauTemps.enabled = true;
        this.reseauTitre.text = Memory._TEXTES[283];
        while (true) {
            if (this.reseauTemps) {
                if (Memory.parcheminStayTimer != -1 && ((PhotonNetwork.Time - Memory.parcheminStayTimer) < CURE.deObfuscate(Memory.parcheminStayDuration))) {
                    this.reseauTemps.text = this.timeToString((float)(PhotonNetwork.Time - Memory.parcheminStayTimer)) + " /" + this.timeToString(CURE.deObfuscate(Memory.parcheminStayDuration));
                } else {
                    this.reseauTemps.text = "--";
                }
                if (this.FPSParams != null && !this.FPSParams.alreadyDied) {
                    if (Memory.parcheminOwner == 0) {
                        Memory.ShowPermanentInfos(Memory._TEXTES[270]);
                    } else if (Memory.parcheminOwner != CURE.deObfuscate(this.FPSParams.id)) {
                        Memory.ShowPermanentInfos(Memory._TEXTES[271]);
                    } else {
                        Memory.ShowPermanentInfos(Memory._TEXTES[272]);
                    }
                }
            }
            yield return new WaitForSeconds(.2f);
        }
    }
    /// <summary>
    /// Copies the two capture counts to the CTF panel every 0.2 s: NumCapture01 to the red text,
    /// NumCapture02 to the blue.
    /// </summary>
    public virtual IEnumerator LaunchCTF() {
        if (Memory.partie != (int)GameMode.CTF) {
            yield break;
        }
        this.ctfBG.enabled = true;
        this.ctfRouge.enabled = true;
        this.ctfBleu.enabled = true;
        while (true) {
            if (this.ctfRouge) {
                this.ctfRouge.text = Memory.NumCapture01 + "";
            }
            if (this.ctfBleu) {
                this.ctfBleu.text = Memory.NumCapture02 + "";
            }
            yield return new WaitForSeconds(.2f);
        }
    }
    /// <summary>
    /// Keeps a second LaunchMission from running while one is active.
    /// </summary>
    private bool isLaunchingMission = false;
    /// <summary>
    /// Shows the mission panel and updates it every frame while Memory.Mission is active, then
    /// hides it. For a course it also rebuilds pieces from the active direct children of the
    /// mission object, which Update scans for the nearest target.
    /// </summary>
    public virtual IEnumerator LaunchMission() {
        if (this.isLaunchingMission) {
            yield break;
        }
        this.isLaunchingMission = true;
        if (Memory.Mission.Type == MissionName.Assassinat) {
            this.missionAssassinat.enabled = true;
        } else {
            this.missionCourse.enabled = true;
        }
        this.missionBG.enabled = true;
        this.missionTitre.enabled = true;
        this.missionDescription.enabled = true;
        this.missionTemps.enabled = true;
        while (Memory.Mission && Memory.Mission.isMission) {
            switch (Memory.Mission.Type) {
                case MissionName.Assassinat:
                    this.missionTitre.text = Memory._TEXTES[286];
                    this.missionDescription.text = Memory.getLogin("", Memory.Mission.login);
                    break;
                case MissionName.Course:
                    this.missionTitre.text = Memory._TEXTES[287];
                    this.missionDescription.text = Memory._TEXTES[288] + " : " + Memory.Mission.numCheckPoint + "/" + Memory.Mission.totalCheckPoint;
                    this.pieces.RemoveRange(0, this.pieces.Count);
                    foreach (Transform child in Memory.MissionObject.GetComponentsInChildren(typeof(Transform))) {
                        if (child.parent == Memory.MissionObject.transform && child.gameObject.activeInHierarchy) {
                            this.pieces.Add(child);
                        }
                    }
                    break;
            }
            this.missionTemps.text = this.timeToString(Memory.Mission.Duration);
            yield return null;
        }
        this.missionBG.enabled = false;
        this.missionAssassinat.enabled = false;
        this.missionCourse.enabled = false;
        this.missionTitre.enabled = false;
        this.missionDescription.enabled = false;
        this.missionTemps.enabled = false;
        this.isLaunchingMission = false;
    }
    //Draw an image that rotates with aiming
    public virtual void DrawTextureRotate(float f, float width, float height, Texture2D texture) {
        // Rotates the GUI around the screen centre by f degrees, draws the texture with its corner
        // at the bottom centre, 50 px above the bottom edge, then restores the saved matrix.
        Matrix4x4 matrixBackup = GUI.matrix;
        GUIUtility.RotateAroundPivot(f, new Vector2(this.maxWidth / 2, this.maxHeight / 2));
        GUI.DrawTexture(new Rect(this.maxWidth / 2, this.maxHeight - 50f, width, height), texture);
        GUI.matrix = matrixBackup;
    }
    /// <summary>
    /// Angle for DrawTextureRotate from the vector centre − point: Atan gives −90 to 90, 180 is
    /// added when that vector's x is negative, and the result is |f − 270|. Example: a point 100 px
    /// right of the centre gives drawPos (−100, 0), f = 0 + 180, result 90.
    /// </summary>
    public virtual float getAngle(Vector3 screenPos) {
        Vector2 drawPos = new Vector2(this.maxWidth / 2f, this.maxHeight / 2f) - new Vector2(screenPos.x, screenPos.y);
        this.f = 57.29578f * Mathf.Atan(drawPos.y / drawPos.x); //180/pi = 57.29578f
        if (drawPos.x < 0f) {
            this.f += 180;
        }
        return Mathf.Abs(this.f - 270);
    }
    /// <summary>
    /// Draws a marker and its distance at a world point when it falls inside the screen minus a 50
    /// px margin, otherwise an arrow at the screen edge. Nothing is drawn for a zero point or while
    /// the player's collider is a trigger.
    /// </summary>
    public virtual void ShowCible(Vector3 pos) {
        if (this.Collider.isTrigger) {
            return;
        }
        if (pos == Vector3.zero) {
            return;
        }
        this.screenPos = Memory.MainCamera.WorldToScreenPoint(pos);
        this.f = this.getAngle(this.screenPos);
        // Shown distance is world units divided by 3, rounded: 45 units show "15m.".
        int dist = Mathf.RoundToInt(Vector3.Distance(pos, this.cameraTransform.position) / 3);
        if (this.screenPos.z > 0) { //Si devant
            if (this.screenPos.x > 50 && this.screenPos.x < this.maxWidth - 50 && this.screenPos.y > 50 && this.screenPos.y < this.maxHeight - 50) {
                // Screen y counts from the bottom and GUI y from the top, hence maxHeight − y; the
                // distance label is drawn twice, black then white one pixel up and left.
                GUI.DrawTexture(new Rect(this.screenPos.x - 16, this.maxHeight - this.screenPos.y - 16, 32f, 32f), this.cibleCentre);
                this.loginStyle.normal.textColor = new Color(0, 0, 0, 1);
                GUI.Label(new Rect(this.screenPos.x - 75 + 1, this.maxHeight - this.screenPos.y + 16, 150, 20), dist + "m.", this.loginStyle);
                this.loginStyle.normal.textColor = new Color(1, 1, 1, 1);
                GUI.Label(new Rect(this.screenPos.x - 75, this.maxHeight - this.screenPos.y + 15, 150, 20), dist + "m.", this.loginStyle);
                return;
            }
            // In front but off-screen the arrow is turned by 180°; behind the camera the projected
            // point is mirrored, so the angle is used as it is.
            this.f -= 180;
            this.DrawTextureRotate(this.f, 64f, 64f, this.cibleGauche);
        } else {
            this.DrawTextureRotate(this.f, 64f, 64f, this.cibleGauche);
        }
    }
    /// <summary>
    /// Marks a CTF flag 8 units above it along its up axis, with a status line for players, or
    /// draws an edge arrow when it is off-screen. Nothing is drawn for the enemy flag while this
    /// player carries it.
    /// </summary>
    public virtual void ShowSashimono(CTFBase @base, Texture2D picto, Texture2D bas) {
        if (this.Collider && this.Collider.isTrigger) {
            return;
        }
        if (!@base) {
            return;
        }
        if (!@base.drapeauTransform) {
            return;
        }
        if (@base.groupe != Memory.groupe && @base.drapeauJoueur != null && CURE.deObfuscate(@base.drapeauJoueur.id) == CURE.deObfuscate(Memory.id)) {
            return;
        }
        this.screenPos = Memory.MainCamera.WorldToScreenPoint(@base.drapeauTransform.position + @base.drapeauTransform.up * 8);
        this.f = this.getAngle(this.screenPos);
        if (this.screenPos.z > 0) { //Si devant
            if (this.screenPos.x > 50 && this.screenPos.x < this.maxWidth - 50 && this.screenPos.y > 50 && this.screenPos.y < this.maxHeight - 50) {
                GUI.DrawTexture(new Rect(this.screenPos.x - 15, this.maxHeight - this.screenPos.y - 15, 30f, 30f), picto);
                // Status for players only: on the own base, text 398 while the flag is home, 399
                // when it is out with no carrier, or 402 and the carrier's name; on the enemy
                // base, text 400, or 402 and the name when a teammate carries it.
                if (!Memory.isSpectateur) {
                    string capture = Memory._TEXTES[398];
                    if (@base.groupe == Memory.groupe) {
                        capture = Memory._TEXTES[398];
                        if (!@base.drapeauIn) {
                            if (@base.drapeauJoueur == null) {
                                capture = Memory._TEXTES[399];
                            } else {
                                capture = Memory._TEXTES[402] + " " + Memory.getLogin(@base.drapeauJoueur.FPSParams.clan, @base.drapeauJoueur.FPSParams.login);
                            }
                        }
                    } else {
                        capture = Memory._TEXTES[400];
                        if (!@base.drapeauIn && @base.drapeauJoueur != null && @base.drapeauJoueur.FPSParams.groupe == Memory.groupe) {
                            capture = Memory._TEXTES[402] + " " + Memory.getLogin(@base.drapeauJoueur.FPSParams.clan, @base.drapeauJoueur.FPSParams.login);
                        }
                    }
                    // Team 2 labels are blue and others red; the style's colour is put back to
                    // black afterwards.
                    this.munitionStyle.normal.textColor = @base.groupe == 2 ? Color.blue : Color.red;
                    GUI.Label(new Rect(this.screenPos.x - 50, this.maxHeight - this.screenPos.y - 30f, 100f, 20f), capture.ToUpper(), this.munitionStyle);
                    this.munitionStyle.normal.textColor = Color.black;
                }
            } else {
                this.f -= 180;
                this.DrawTextureRotate(this.f, 45f, 45f, bas);
            }
        } else {
            this.DrawTextureRotate(this.f, 45f, 45f, bas);
        }
    }
    /// <summary>
    /// Formats seconds as mm:ss with two-digit padding. Example: 125.4 rounds to 125, seconds 125 %
    /// 60 = 5, minutes round((125.4 − 5) / 60) = 2, giving "02:05". Minutes are not wrapped, so
    /// 3700 gives "61:40".
    /// </summary>
    public virtual string timeToString(float t) {
        float seconds = Mathf.Round(t) % 60;
        float minutes = Mathf.Round((t - seconds) / 60);
        string secondsStr = seconds + "";
        if (secondsStr.Length < 2) {
            secondsStr = "0" + secondsStr;
        }
        string minutesStr = minutes + "";
        if (minutesStr.Length < 2) {
            minutesStr = "0" + minutesStr;
        }
        return minutesStr + ":" + secondsStr;
    }
    /// <summary>
    /// Affiche le panneau des mission
    /// </summary>
    public virtual void ShowMission() {
        // Mission briefing page with accept and refuse buttons; shown from Update's paused mission
        // page.
        this.BeginPage();
        this.top = 13;
        this.left = 43;
        GUI.Label(new Rect(this.left, this.top, 318f, 50f), Memory.Mission.Type + "", this.titreStyle);
        this.top += 50;
        // Description tier is lvl / 10 − 1, truncated and kept inside the description array: level
        // 35 uses tier 2, and levels below 20 use tier 0.
        int niv = (int)(this.lvl / 10f) - 1;
        switch (Memory.Mission.Type) {
            case MissionName.Assassinat:
                if (niv >= Memory.assassinatDescription.Length) {
                    niv = Memory.assassinatDescription.Length - 1;
                }
                break;
            case MissionName.Course:
                if (niv >= Memory.courseDescription.Length) {
                    niv = Memory.courseDescription.Length - 1;
                }
                break;
        }
        if (niv < 0) {
            niv = 0;
        }
        string texte = null;
        switch (Memory.Mission.Type) {
            case MissionName.Assassinat:
                // The target name is chosen once, at random from PrenomJaponaisH, and redrawn
                // while it appears inside the decoded logins of the players present.
                if (this.loginMission == "") {
                    string playersLogin = "";
                    for (int i = 0; i < Memory.NumJoueur; i++) {
                        this.jc = Memory.ScoreBoard[i];
                        playersLogin += Cure.fromBase64(this.jc.login) + " ";
                    }
                    this.loginMission = Memory.PrenomJaponaisH[Mathf.Max(0, Mathf.RoundToInt(Random.value * (Memory.PrenomJaponaisH.Length - 1)))];
                    while (playersLogin.Contains(this.loginMission)) {
                        this.loginMission = Memory.PrenomJaponaisH[Mathf.Max(0, Mathf.RoundToInt(Random.value * (Memory.PrenomJaponaisH.Length - 1)))];
                    }
                }
                texte = Memory.assassinatDescription[niv].Replace("##NINJA##", this.loginMission);
                break;
            case MissionName.Course:
                texte = Memory.courseDescription[niv];
                break;
        }
        f = 318;
        float height = this.labelStyle.CalcHeight(new GUIContent(texte), f);
        float heightMax = 170;
        // Text taller than 170 px goes into a scroll view 15 px narrower, leaving room for the
        // scrollbar.
        if (height > heightMax) {
            f -= 15;
            height = this.labelStyle.CalcHeight(new GUIContent(texte), f);
            this.scrollMissionPosition = GUI.BeginScrollView(new Rect(this.left, this.top, 318f, heightMax), this.scrollMissionPosition, new Rect(0f, 0f, f, height), this.hScrollbarStyle, this.vScrollbarStyle);
            GUI.Label(new Rect(0f, 0f, f, height), texte, this.labelStyle);
            GUI.EndScrollView();
            this.top += heightMax;
        } else {
            GUI.Label(new Rect(this.left, this.top, f, height), texte, this.labelStyle);
            this.top += height;
        }
        this.top += 10;
        // Accept resumes the game, starts the mission of that type with the cached name and shows
        // its panel.
        if (GUI.Button(new Rect(this.left, this.top, 318f, 30f), Memory._TEXTES[289], this.menuStyle)) {
            this.UnPauseGame();
            switch (Memory.Mission.Type) {
                case MissionName.Assassinat:
                    this.StartCoroutine(Memory.Mission.Assassinat(this.loginMission));
                    break;
                case MissionName.Course:
                    Memory.Mission.Course();
                    break;
            }
            this.StartCoroutine(this.LaunchMission());
        }
        this.top += 50;
        // Refuse resumes the game and deletes the mission; the name is cleared so the next
        // briefing draws a new one.
        if (GUI.Button(new Rect(this.left, this.top, 318f, 30f), Memory._TEXTES[290], this.menuStyle)) {
            this.UnPauseGame();
            if (Memory.Mission) {
                Memory.Mission.DeleteMission();
                this.loginMission = "";
            }
        }
        this.EndPage();
    }
    /// <summary>
    /// Affiche le panneau d'option
    /// </summary>
    public virtual void ShowToolbar() {
        // With toolbarInt −1 lists the option panels 82 px apart; the team button appears only in
        // networked team or CTF games. Otherwise draws the chosen panel and a button back to the
        // list.
        this.BeginPage();
        this.top = 13;
        float quarterT = 82;
        this.left = 43;
        GUI.Label(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[30], this.titreStyle);
        this.top += quarterT;
        if (this.toolbarInt == -1) {
            if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[31], this.menuStyle)) {
                this.toolbarInt = 0;
            }
            this.top += quarterT;
            if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[32], this.menuStyle)) {
                this.toolbarInt = 1;
            }
            this.top += quarterT;
            if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[33], this.menuStyle)) {
                this.toolbarInt = 2;
            }
            this.top += quarterT;
            if (!Memory.isSolo && (Memory.partie == (int)GameMode.EQUIPE || Memory.partie == (int)GameMode.CTF)) {
                if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[334], this.menuStyle)) {
                    this.toolbarInt = 3;
                }
            }
        } else {
            switch (this.toolbarInt) {
                case 0:
                    this.ShowInput();
                    break;
                case 1:
                    this.VolumeControl();
                    break;
                case 2:
                    this.QualityControl();
                    break;
                case 3:
                    this.ShowTeam();
                    break;
            }
            if (GUI.Button(new Rect(this.left, 525, 314f, 40f), Memory._TEXTES[35], this.buttonStyle)) {
                this.toolbarInt = -1;
            }
        }
        this.EndPage();
    }
    /// <summary>
    /// Drawn in screen coordinates below the page group. Goes back to the pause menu when paused,
    /// otherwise to the quit page, and resets the options panel to its list.
    /// </summary>
    public virtual void ShowBackButton() {
        if (Memory.CurrentPage == Page.None) {
            return;
        }
        if (Memory.CurrentPage == Page.GameMission) {
            return;
        }
        if (GUI.Button(new Rect((this.maxWidth) / 2f - 175f, (this.maxHeight) / 2f + 285f, 141f, 46f), Memory._TEXTES[314], this.retourStyle)) {
            if (Memory.IsGamePaused()) {
                Memory.CurrentPage = Page.GameMenu;
            } else {
                Memory.CurrentPage = Page.QuitGame;
            }
            this.toolbarInt = -1;
        }
    }
    /// <summary>
    /// Entering full screen uses the monitor's current resolution; leaving it keeps the present
    /// width and height.
    /// </summary>
    public virtual void ShowFullScreen() {
        if (Memory.CurrentPage == Page.None) {
            return;
        }
        if (GUI.Button(new Rect(10f, 10f, 120f, 70f), Memory._TEXTES[312], this.pleinEcranStyle)) {
            bool fullScreen = !Screen.fullScreen;
            if (fullScreen) {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, fullScreen);
            } else {
                Screen.SetResolution(Screen.width, Screen.height, fullScreen);
            }
        }
    }
    /// <summary>
    /// Affiche l'inteface de controle des inputs
    /// </summary>
    public virtual void ShowInput() {
        // Mouse settings, then one rebind button per input, inside a 450 px scroll view; each
        // setting is written to PlayerPrefs under an "nt_" name when it changes.
        int numC = 0;
        float tailleIcone = 34;
        this.top = 0;
        // Content height holds every input row plus 7 rows for the settings and headings, and 50
        // px more.
        float height = (Memory.InputsName.Length + 7) * tailleIcone + 50;
        GUI.BeginGroup(new Rect(43, 68, 400, 520));
        this.scrollInputPosition = GUI.BeginScrollView(new Rect(0f, 0f, 318f, 450f), this.scrollInputPosition, new Rect(0f, 0f, 165f, height), this.hScrollbarStyle, this.vScrollbarStyle);
        GUI.Label(new Rect(0f, this.top, 318f, 60f), Memory._TEXTES[39], this.titre1Style);
        this.top += 40;
        GUI.Label(new Rect(0f, this.top, 65f, tailleIcone), Memory._TEXTES[40], this.labelStyle);
        this.f = Memory.Sensitivity;
        float sensitivity;
        // The text field and the slider edit the same value; text is printed and parsed with the
        // current culture, and the slider then keeps it within 0.1 to 10.
        if (float.TryParse(GUI.TextField(new Rect(100f, this.top - 5f, 60f, tailleIcone), Memory.Sensitivity.ToString("F2", System.Globalization.CultureInfo.CurrentCulture), this.fieldStyle), out sensitivity)) {
            Memory.Sensitivity = sensitivity;
        }
        Memory.Sensitivity = GUI.HorizontalSlider(new Rect(165, this.top + 10f, 130f, tailleIcone), Memory.Sensitivity, 0.1f, 10f, this.hSliderStyle, this.hSliderThumbStyle);
        // Saved only when the change since the start of this pass is above 0.05.
        if (this.f != Memory.Sensitivity && Mathf.Abs(this.f - Memory.Sensitivity) > 0.05f) {
            PlayerPrefs.SetFloat("nt_Sensitivity", Memory.Sensitivity);
        }
        this.top += tailleIcone;
        numC = Memory.MouseAcceleration;
        // Mouse acceleration is drawn only while its row is within the visible part of the scroll
        // view.
        if (this.top <= this.scrollInputPosition.y + 200f && this.top + 20f >= this.scrollInputPosition.y) {
            GUI.Label(new Rect(0f, this.top, 80f, tailleIcone), Memory._TEXTES[434], this.labelStyle);
            Memory.MouseAcceleration = GUI.SelectionGrid(new Rect(100f, this.top, 200f, tailleIcone - 2f), Memory.MouseAcceleration, new string[]{ Memory._TEXTES[436], Memory._TEXTES[435] }, 2, this.buttonStyle);
            if (numC != Memory.MouseAcceleration) {
                PlayerPrefs.SetInt("nt_MouseAcceleration", Memory.MouseAcceleration);
            }
        }
        this.top += tailleIcone;
        GUI.Label(new Rect(0f, this.top, 318f, tailleIcone), Memory._TEXTES[41], this.labelStyle);
        this.top += tailleIcone;
        numC = Memory.AxeV;
        GUI.Label(new Rect(0f, this.top, 70f, tailleIcone), Memory._TEXTES[42], this.labelStyle);
        Memory.AxeV = GUI.SelectionGrid(new Rect(100f, this.top, 200f, tailleIcone - 2f), Memory.AxeV, new string[]{ Memory._TEXTES[51], Memory._TEXTES[52] }, 2, this.buttonStyle);
        if (numC != Memory.AxeV) {
            PlayerPrefs.SetInt("nt_AxeV", Memory.AxeV);
        }
        this.top += tailleIcone;
        numC = Memory.AxeH;
        GUI.Label(new Rect(0f, this.top, 70f, tailleIcone), Memory._TEXTES[43], this.labelStyle);
        Memory.AxeH = GUI.SelectionGrid(new Rect(100, this.top, 200f, tailleIcone - 2f), Memory.AxeH, new string[]{ Memory._TEXTES[51], Memory._TEXTES[52] }, 2, this.buttonStyle);
        if (numC != Memory.AxeH) {
            PlayerPrefs.SetInt("nt_AxeH", Memory.AxeH);
        }
        this.top += tailleIcone + 10;
        GUI.Label(new Rect(0f, this.top, 318f, 60f), Memory._TEXTES[44], this.titre1Style);
        this.top += 40;
        // Writing the skin label's colour also recolours labelStyle, which is the same object.
        this.skin.label.normal.textColor = Color.black;
        // One colour per entry of Memory.InputsName, in that order; inputs for skills the player
        // does not own are grey. The array has 31 entries, so InputsName must not be longer.
        Color[] colors = new Color[]{ Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, CURE.deObfuscate(Memory.boule) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.bouclier) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.deflagration) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.marcherMur) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.kusanagi) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.acierRenforce) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.chakraVie) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.changerObjet) > 0f || CURE.deObfuscate(Memory.transformationAqueuse) > 0f || CURE.deObfuscate(Memory.invisibleman) > 0f || CURE.deObfuscate(Memory.resistanceExplosion) > 0f || CURE.deObfuscate(Memory.multishoot) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.phoenix) > 0f || CURE.deObfuscate(Memory.vague) > 0f || CURE.deObfuscate(Memory.pieux) > 0f || CURE.deObfuscate(Memory.teleportation) > 0f || CURE.deObfuscate(Memory.tornade) > 0f ? Color.black : Color.grey, CURE.deObfuscate(Memory.kamiRaijin) > 0f || CURE.deObfuscate(Memory.kamiSarutahiko) > 0f || CURE.deObfuscate(Memory.kamiFujin) > 0f || CURE.deObfuscate(Memory.kamiSusanoo) > 0f || CURE.deObfuscate(Memory.kamiKagutsuchi) > 0f ? Color.black : Color.grey, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black, Color.black };
        for (numC = 0; numC < Memory.InputsName.Length; numC++) {
            this.skin.label.normal.textColor = colors[numC];
            GUI.Label(new Rect(0, this.top, 180f, tailleIcone), Memory.Inputs[Memory.InputsName[numC]].label, this.labelStyle);
            // The button being rebound is disabled and unbound inputs are drawn half transparent;
            // the tooltip is the input's description, and a click sets Input2Detect for OnGUI.
            GUI.enabled = this.Input2Detect != Memory.InputsName[numC];
            GUI.color = Memory.Inputs[Memory.InputsName[numC]].keycode == KeyCode.None ? new Color(0, 0, 0, 0.5f) : Color.white;
            if (GUI.Button(new Rect(185, this.top, 115f, tailleIcone - 2f), new GUIContent(Memory.Inputs[Memory.InputsName[numC]].name, Memory.Inputs[Memory.InputsName[numC]].description), this.buttonStyle)) {
                this.Input2Detect = Memory.InputsName[numC];
            }
            GUI.color = Color.white;
            GUI.enabled = true;
            this.top += tailleIcone;
        }
        GUI.EndScrollView();
        GUI.EndGroup();
    }
    /// <summary>
    /// Affiche la gestion des equipes qui s'affiche uniquement en lobby
    /// </summary>
    public virtual void ShowTeam() {
        // Team switch panel; in CTF the switch is refused once either team is less than 2 captures
        // from the total.
        this.top = 68;
        this.left = 43;
        GUI.Label(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[334], this.titre1Style);
        this.top += 30;
        // The button switches team, returns the options to their list and closes the menu.
        if (Memory.partie == (int)GameMode.CTF && (Memory.TotalCapture - Memory.NumCapture01 < 2 || Memory.TotalCapture - Memory.NumCapture02 < 2)) {
            GUI.Label(new Rect(this.left, this.top, 318f, 20f), Memory._TEXTES[414], this.labelStyle);
        } else if (GUI.Button(new Rect(this.left, this.top, 318f, 20f), Memory._TEXTES[335], this.buttonStyle)) {
            this.NetworkInit.SwitchGroupe();
            this.toolbarInt = -1;
            this.UnQuitGame();
        }
        this.top += 25;
        GUI.Label(new Rect(this.left, this.top, 318f, 80f), Memory._TEXTES[336], this.labelStyle);
    }
    /// <summary>
    /// Quality 0 means automatic: the engine's current level plus 0.6 picks the shown name, so
    /// level 3 gives 3.6 and text 93, with the automatic option's name appended.
    /// </summary>
    public virtual void QualityControl() {
        GUI.Label(new Rect(43, 68, 318f, 40f), Memory._TEXTES[89], this.titre1Style);
        string res = Memory._TEXTES[90];
        float qualite = Memory.Quality;
        if (qualite <= 0.5) {
            qualite = QualitySettings.GetQualityLevel() + 0.6f;
        }
        if (qualite > 5.5) {
            res = Memory._TEXTES[91];
        } else if (qualite > 4.5) {
            res = Memory._TEXTES[92];
        } else if (qualite > 3.5) {
            res = Memory._TEXTES[93];
        } else if (qualite > 2.5) {
            res = Memory._TEXTES[94];
        } else if (qualite > 1.5) {
            res = Memory._TEXTES[95];
        }
        GUI.Label(new Rect(43, 88, 318f, 40f), Memory._TEXTES[96].Replace("##QUALITE##", res) + (Memory.Quality <= 0.5 ? " (" + Memory._TEXTES[97] + ")" : ""), this.labelStyle);
        f = Memory.Quality;
        // Grid index 0 is automatic and 1 to 6 go from the lowest named level to the highest; a
        // change is always a whole step, so it passes the 0.5 test and is saved.
        Memory.Quality = GUI.SelectionGrid(new Rect(43, 128, 318f, 280f), (int)Memory.Quality, new string[]{ Memory._TEXTES[97], Memory._TEXTES[90], Memory._TEXTES[95], Memory._TEXTES[94], Memory._TEXTES[93], Memory._TEXTES[92], Memory._TEXTES[91] }, 1, this.buttonStyle);
        if (f != Memory.Quality && Mathf.Abs(f - Memory.Quality) > 0.5f) {
            PlayerPrefs.SetFloat("nt_Quality", Memory.Quality);
        }
        GUI.Label(new Rect(43, 410, 318f, 40f), Memory._TEXTES[437], this.labelStyle);
        f = Memory.GetFieldOfView();
        float fieldOfView;
        if (float.TryParse(GUI.TextField(new Rect(43, 435, 70, 40f), Memory.FieldOfView.ToString("F2", System.Globalization.CultureInfo.CurrentCulture), this.fieldStyle), out fieldOfView)) {
            Memory.FieldOfView = fieldOfView;
        }
        // The slider keeps field of view within 50 to 100; a change above 0.05 is saved and
        // applied to the main camera at once.
        Memory.FieldOfView = GUI.HorizontalSlider(new Rect(118, 445, 235f, 40f), Memory.FieldOfView, 50f, 100f, this.hSliderStyle, this.hSliderThumbStyle);
        if (f != Memory.GetFieldOfView() && Mathf.Abs(f - Memory.FieldOfView) > 0.05f) {
            PlayerPrefs.SetFloat("nt_FieldOfView", Memory.GetFieldOfView());
            Memory.MainCamera.fieldOfView = Memory.GetFieldOfView();
        }
        // Depth of field is offered only from grid index 3 up; a change sets ForceQualityUpdate so
        // the quality settings are applied again.
        if (Memory.Quality > 2.5f) {
            bool depthOfField = Memory.DepthOfField;
            Memory.DepthOfField = GUI.Toggle(new Rect(43f, 480f, 318f, 40f), Memory.DepthOfField, Memory._TEXTES[427], this.toggleStyle);
            if (depthOfField != Memory.DepthOfField) {
                PlayerPrefs.SetInt("nt_dof", Memory.DepthOfField ? 1 : 0);
                Memory.ForceQualityUpdate = true;
            }
        }
    }
	/// <summary>
	/// Two sliders from 0 to 1, each saved on a change above 0.01; sound sets the global listener
	/// volume directly, music is applied by the Son component.
	/// </summary>
	public virtual void VolumeControl () {
		GUI.Label(new Rect(43, 68, 318f, 40f), Memory._TEXTES[98], this.titre1Style);
		f = Memory.VolumeSonore;
        Memory.VolumeSonore = GUI.HorizontalSlider(new Rect(43, 98, 318f, 40f), Memory.VolumeSonore, 0f, 1f, this.hSliderStyle, this.hSliderThumbStyle);
		if (f != Memory.VolumeSonore && Mathf.Abs(f - Memory.VolumeSonore) > 0.01f) {
			PlayerPrefs.SetFloat ("nt_VolumeSonore", Memory.VolumeSonore);
			AudioListener.volume = Memory.VolumeSonore;
		}
		GUI.Label(new Rect(43, 130, 318f, 40f), Memory._TEXTES[99], this.titre1Style);
		f = Memory.VolumeMusique;
		Memory.VolumeMusique = GUI.HorizontalSlider(new Rect(43, 160, 318f, 40f), Memory.VolumeMusique, 0f, 1f, this.hSliderStyle, this.hSliderThumbStyle);
		if (f != Memory.VolumeMusique && Mathf.Abs(f - Memory.VolumeMusique) > 0.01f) {
			PlayerPrefs.SetFloat ("nt_VolumeMusique", Memory.VolumeMusique);
			this.Musique.UpdateVolume();
		}
    }
    /// <summary>
    /// Opens a 400 × 600 group centred on screen; page coordinates are relative to it until
    /// EndPage.
    /// </summary>
    public virtual void BeginPage() {
        GUI.BeginGroup(new Rect((this.maxWidth - 400) / 2, (this.maxHeight - 600) / 2, 400f, 600f), this.beginAreaStyle);
        this.skinLabelNormal.textColor = Color.black;
    }
    /// <summary>
    /// Closes the group and adds the back button on sub-pages; the menu, quit and scoreboard pages
    /// have their own ways out.
    /// </summary>
    public virtual void EndPage() {
        GUI.EndGroup();
        if (Memory.CurrentPage != Page.GameMenu && Memory.CurrentPage != Page.QuitGame && Memory.CurrentPage != Page.ScoreBoard) {
            this.ShowBackButton();
        }
    }
    /// <summary>
    /// Pause menu for solo games: resume, options, or quit to the main menu.
    /// </summary>
    public virtual void ShowPauseMenu() {
        this.BeginPage();
        this.top = 13f;
        this.left = 43;
        GUI.Label(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[255], this.titreStyle);
        this.top += 80;
        if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[291], this.menuStyle)) {
            this.UnPauseGame();
        }
        this.top += 80;
        if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[30], this.menuStyle)) {
            Memory.CurrentPage = Page.GameOptions;
        }
        this.top += 80;
        // Quitting removes the leftover death camera, broken barrel, enemies, player and HUD,
        // restores time and sound, stops the map's playing audio, turns the lighting off and the
        // menu on.
        if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[292], this.menuStyle)) {
            GameObject death = GameObject.Find("/CameraDead(Clone)");
            if (death) {
                Destroy(death);
            }
            GameObject tonn = GameObject.Find("/TonneauCasse");
            if (tonn) {
                Destroy(tonn);
            }
            Memory.CurrentPage = Page.MainMenu;
            Time.timeScale = 1;
            AudioListener.pause = false;
            GameObject[] ennemies = GameObject.FindGameObjectsWithTag("Ennemy");
            foreach (GameObject ennemie in ennemies) {
                Destroy(ennemie);
            }
            Memory.Lighting.gameObject.SetActive(false);
            Memory.Menu.SetActive(true);
            Destroy(GameObject.FindWithTag("Player"));
            AudioSource[] sons = Memory.Map.GetComponentsInChildren(typeof(AudioSource)) as AudioSource[];
            if (sons != null) {
                foreach (AudioSource son in sons) {
                    if (son.isPlaying) {
                        son.Stop();
                    }
                }
            }
            if (this.GUIElementI) {
                Destroy(this.GUIElementI);
            }
            Memory.updateActivityDiscord(Memory._TEXTES[470]);
        }
        this.EndPage();
    }
    /// <summary>
    /// Menu for networked games, where time keeps running: resume, options, the social page, and
    /// leave.
    /// </summary>
    public virtual void ShowQuitMenu() {
        this.BeginPage();
        this.top = 13;
        this.left = 43;
        GUI.Label(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[255], this.titreStyle);
        this.top += 80;
        if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[291], this.menuStyle)) {
            this.UnQuitGame();
        }
        this.top += 80;
        if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[30], this.menuStyle)) {
            Memory.CurrentPage = Page.GameOptions;
        }
        this.top += 80;
        // The social button is live only with other players present and for non-visitors, or in
        // debug; otherwise its title is drawn as plain text.
        if ((Memory.NumJoueur > 1 && !Memory.isVisiteur) || Memory.debug) {
            if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[320], this.menuStyle)) {
                Memory.CurrentPage = Page.GameSocial;
            }
        } else {
            GUI.Label(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[320], this.menuStyle);
        }
        this.top += 80;
        if (GUI.Button(new Rect(this.left, this.top, 318f, 50f), Memory._TEXTES[292], this.menuStyle)) {
            if (this.GUIElementI) {
                Destroy(this.GUIElementI);
            }
            Memory.Lighting.gameObject.SetActive(false);
            RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1);
            // Leaves the Photon room when in one; otherwise NetworkGlobal.LeftRoom handles the
            // exit.
            if (PhotonNetwork.InRoom) {
                PhotonNetwork.LeaveRoom(true);
            } else {
                NetworkGlobal.LeftRoom();
            }
            Memory.updateActivityDiscord(Memory._TEXTES[470]);
        }
        this.EndPage();
    }
    /// <summary>
    /// Frees the cursor, stops game time and sound, and opens the pause menu.
    /// </summary>
    public virtual void PauseGame() {
        Cursor.lockState = CursorLockMode.None;
        Time.timeScale = 0;
        AudioListener.pause = true;
        Memory.CurrentPage = Page.GameMenu;
    }
    /// <summary>
    /// Reverses PauseGame and closes any page.
    /// </summary>
    public virtual void UnPauseGame() {
        Cursor.lockState = CursorLockMode.Locked;
        this.showMenu = false;
        AudioListener.pause = false;
        Time.timeScale = 1;
        Memory.CurrentPage = Page.None;
    }
    /// <summary>
    /// Opens the quit page without stopping time.
    /// </summary>
    public virtual void QuitGame() {
        Cursor.lockState = CursorLockMode.None;
        Memory.CurrentPage = Page.QuitGame;
    }
    /// <summary>
    /// Closes the quit page and locks the cursor again.
    /// </summary>
    public virtual void UnQuitGame() {
        this.showMenu = false;
        Cursor.lockState = CursorLockMode.Locked;
        Memory.CurrentPage = Page.None;
    }
    /// <summary>
    /// Unity calls this when the application is paused or resumed; while Memory reports the game as
    /// paused, the audio is kept paused.
    /// </summary>
    public virtual void OnApplicationPause(bool pause) {
        if (Memory.IsGamePaused()) {
            AudioListener.pause = true;
        }
    }
}
