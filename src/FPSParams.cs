/*
 * Holds a networked character's runtime state: identity, stats, ability flags and timers, cached
 * components, audio sources, weapon prefabs and movement scratch values. Awake fills the cached
 * references by looking up components on the object and named child transforms, and creates the
 * collections the rest of the class reads: the kami list, the per-weapon timer dictionary, the
 * tick buffer and the two five-slot kill arrays. Public fields marked NonSerialized are not saved
 * by Unity or shown in the Inspector, so they start at their type defaults and are set only by
 * code at runtime. Unmarked public fields are set in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.Pun;

[System.Serializable]
public partial class FPSParams : MonoBehaviour {
	/// <summary>
	/// Filled in Awake from transform so that every Find and position read in Awake goes through
	/// one cached reference.
	/// </summary>
	private Transform thisTransform;
	private CapsuleCollider thisCollider;
	private Rigidbody thisRigidbody;
	private AudioListener thisAudioListener;

	/// <summary>
	/// From here down, a NonSerialized field is not kept between sessions and cannot be set in the
	/// Editor. Its value exists only once code assigns it.
	/// </summary>
	[System.NonSerialized] public NetworkInit NetworkInit;
    /// <summary>
    /// Set in Awake by a string-named GetComponent lookup. It stays null if the object has no
    /// FPSWalker.
    /// </summary>
    private FPSWalker FPSWalker;
	[System.NonSerialized] public Component[] Renderers;
	[System.NonSerialized] public PhotonView thisNetworkView;
	[System.NonSerialized] public JoueurCompteur thisJoueurCompteur;
	/// <summary>
	/// AI and AISpecial are fetched in Awake the same way and are null on objects without those
	/// components, so code that uses them must check for null first.
	/// </summary>
	[System.NonSerialized] public AI AI;
	[System.NonSerialized] public AISpecial AISpecial;
	[System.NonSerialized] public Transform thisRotation;
	private Vector3 thisFireDecalage;
	[System.NonSerialized] public bool isMine;
	[System.NonSerialized] public bool isNetwork;
	[System.NonSerialized] public bool isPlayer;
	[System.NonSerialized] public bool isMoving;
	[System.NonSerialized] public bool isInstantiate;
	private float timeWaitForInit;
	[System.NonSerialized] public bool isControllable;
	/// <summary>
	/// Created in Awake with one slot per unit of Memory.SendRate. ticksCount is reset to 0 there
	/// so that counting starts at the first slot.
	/// </summary>
	private Tick[] ticks;
	private Tick tick;
	private int ticksCount;

	/// <summary>
	/// Fields without NonSerialized, like this one, are assigned in the Inspector on the prefab and
	/// are not touched by Awake.
	/// </summary>
	public Animation ani;
	public SkinnedMeshRenderer myNinja;
	public Material[] ninjaDead;
	public MeshRenderer rock;
	public GameObject epee;
	public GameObject kusanagiGO;
	[System.NonSerialized] public Son Musique;
	public Texture2D headDefault;
	public Texture2D costumeDefault;
	
	[System.NonSerialized] public TextMesh LoginMesh;
	public Renderer GradeMesh;
	
	[System.NonSerialized] public string munition1;
	[System.NonSerialized] public string munition2;
	[System.NonSerialized] public string munition3;
	[System.NonSerialized] public string munition4;
	[System.NonSerialized] public string munition5;
	[System.NonSerialized] public string munition6;
	[System.NonSerialized] public string tirSecondaire;
	[System.NonSerialized] public string xp;
	[System.NonSerialized] public string ArmeActuelle;
	[System.NonSerialized] public bool Grounded;
	[System.NonSerialized] public int jump;
	private bool jumpInputRelease;
	private float jumpTime;
	[System.NonSerialized] public bool Arbre;
	[System.NonSerialized] public bool SwordDefense;
	private RaycastHit[] hits;
	private RaycastHit hit;
	/// <summary>
	/// The only string field here with an initializer, so it reads as empty rather than null before
	/// it is assigned. Every other string field starts null.
	/// </summary>
	[System.NonSerialized] public string login = "";
	[System.NonSerialized] public string id;
	[System.NonSerialized] public bool isVisiteur;
	[System.NonSerialized] public string sexe;
	/// <summary>
	/// Not allocated in this class, unlike classeKill, so it stays null until some code assigns an
	/// array.
	/// </summary>
	[System.NonSerialized] public string[] classeFinal;
	[System.NonSerialized] public Color classeColor;
	[System.NonSerialized] public string niveau;
	[System.NonSerialized] public string clan;
	[System.NonSerialized] public string course;
	[System.NonSerialized] public string assassinnat;
	[System.NonSerialized] public string force;
	[System.NonSerialized] public string vitesse;
	[System.NonSerialized] public string vie;
	[System.NonSerialized] public string chakra;
	[System.NonSerialized] public string grade;
	[System.NonSerialized] public string marcherMur;
	[System.NonSerialized] public string doubleSaut;
	[System.NonSerialized] public string boule;
	[System.NonSerialized] public string bouclier;
	[System.NonSerialized] public string deflagration;
	[System.NonSerialized] public string changerObjet;
	[System.NonSerialized] public string multishoot;
	[System.NonSerialized] public string invisibleman;
	[System.NonSerialized] public string resistanceExplosion;
	[System.NonSerialized] public string transformationAqueuse;
	[System.NonSerialized] public string phoenix;
	[System.NonSerialized] public string vague;
	[System.NonSerialized] public string pieux;
	[System.NonSerialized] public string teleportation;
	[System.NonSerialized] public string tornade;
	[System.NonSerialized] public string kusanagi;
	[System.NonSerialized] public string acierRenforce;
	[System.NonSerialized] public string chakraVie;
	[System.NonSerialized] public string kamiFujin;
	[System.NonSerialized] public string kamiRaijin;
	[System.NonSerialized] public string kamiSarutahiko;
	[System.NonSerialized] public string kamiSusanoo;
	[System.NonSerialized] public string kamiKagutsuchi;
	[System.NonSerialized] public float forceFinal;
	[System.NonSerialized] public float vitesseFinal;
	[System.NonSerialized] public int vieFinal;
	[System.NonSerialized] public int vieActuelle;
	[System.NonSerialized] public string vas;
	[System.NonSerialized] public int chakraFinal;
	[System.NonSerialized] public int chakraActuel;
	[System.NonSerialized] public string cas;
	[System.NonSerialized] public float jaugeRage;
	[System.NonSerialized] public float jaugeRageMax;
	[System.NonSerialized] public int jaugeRespiration;
	[System.NonSerialized] public Jutsu marcherMurFinal;
	[System.NonSerialized] public Jutsu doubleSautFinal;
	[System.NonSerialized] public Jutsu bouleFinal;
	[System.NonSerialized] public Jutsu bouclierFinal;
	[System.NonSerialized] public Jutsu deflagrationFinal;
	[System.NonSerialized] public Jutsu kusanagiFinal;
	[System.NonSerialized] public Jutsu acierRenforceFinal;
	[System.NonSerialized] public Jutsu chakraVieFinal;
	[System.NonSerialized] public Jutsu kamiFujinFinal;
	[System.NonSerialized] public Jutsu kamiRaijinFinal;
	[System.NonSerialized] public Jutsu kamiSarutahikoFinal;
	[System.NonSerialized] public Jutsu kamiSusanooFinal;
	[System.NonSerialized] public Jutsu kamiKagutsuchiFinal;
	[System.NonSerialized] public Jutsu changerObjetFinal;
	[System.NonSerialized] public Jutsu multiShootFinal;
	[System.NonSerialized] public Jutsu invisibleManFinal;
	[System.NonSerialized] public Jutsu resistanceExplosionFinal;
	[System.NonSerialized] public Jutsu transformationAqueuseFinal;
	[System.NonSerialized] public Jutsu phoenixFinal;
	[System.NonSerialized] public Jutsu vagueFinal;
	[System.NonSerialized] public Jutsu pieuxFinal;
	[System.NonSerialized] public Jutsu teleportationFinal;
	[System.NonSerialized] public Jutsu tornadeFinal;
	
	[System.NonSerialized] public bool J1EActif;
	[System.NonSerialized] public string J1EType;
	[System.NonSerialized] public bool J1EAvailable;
	[System.NonSerialized] public bool bouclierActif;
	[System.NonSerialized] public bool marcherMurActif;
	[System.NonSerialized] public bool fumigeneActif;
	[System.NonSerialized] public bool makibishiActif;
	[System.NonSerialized] public bool acierRenforceActif;
	[System.NonSerialized] public bool chakraVieActif;
	[System.NonSerialized] public bool kamiRaijinActif;
	[System.NonSerialized] public bool kamiSarutahikoActif;
	[System.NonSerialized] public bool kamiSusanooActif;
	[System.NonSerialized] public bool kamiKagutsuchiActif;
	[System.NonSerialized] public Jutsu kamiRaijinOrigine;
	[System.NonSerialized] public Jutsu kamiKagutsuchiOrigine;
	[System.NonSerialized] public Jutsu kamiSusanooOrigine;
	[System.NonSerialized] public Jutsu kamiSarutahikoOrigine;
	[System.NonSerialized] public KamiRaijin KamiRaijin;
	[System.NonSerialized] public KamiKagutsuchi KamiKagutsuchi;
	[System.NonSerialized] public KamiSusanoo KamiSusanoo;
	[System.NonSerialized] public KamiSarutahiko KamiSarutahiko;
	[System.NonSerialized] public KamiFujin KamiFujin;
	[System.NonSerialized] public bool teleportationActif;
	[System.NonSerialized] public float timeMakibishi;
	[System.NonSerialized] public float timeFumigene;
	[System.NonSerialized] public float timeMarcherMur;
	[System.NonSerialized] public float timeBouclier;
	[System.NonSerialized] public float J1ETime;
	[System.NonSerialized] public float timeAcierRenforce;
	[System.NonSerialized] public float timeChakraVie;
	[System.NonSerialized] public float timeUlti;
	[System.NonSerialized] public float timeKami;
	private float TimeBonusParcho;


	[System.NonSerialized] public int masque;
	[System.NonSerialized] public int costume;
	[System.NonSerialized] public int couleurCostume;
	[System.NonSerialized] public int detailCostume;
	[System.NonSerialized] public int couleurMasque;
	[System.NonSerialized] public int detailMasque;
	[System.NonSerialized] public bool alreadyDied;
	
	
	[System.NonSerialized]
	public short groupe;
	private bool parcheminInit;
	
	/// <summary>
	/// Private and not serialized, so it is always null when Awake runs, and the lookup there fills
	/// it.
	/// </summary>
	private AudioSource Rock;
	public AudioClip BloodFemme;
	public AudioClip BloodHomme;
	/// <summary>
	/// This AudioSource field has the same name as the Jutsu type used by the ...Final fields. C#
	/// settles which one is meant by context, so the field declarations above still refer to the
	/// type.
	/// </summary>
	private AudioSource Jutsu;
	public AudioClip JutsuFemme;
	private AudioSource JutsuQuick;
	public AudioClip JutsuQuickFemme;
	[System.NonSerialized] public AudioSource Rage;
	public AudioClip RageFemme;
	[System.NonSerialized] public AudioSource Coeur;
	[System.NonSerialized] public AudioSource Respiration;
	public AudioClip RespirationFemme;
	[System.NonSerialized] public AudioSource Parchemin;
	[System.NonSerialized] public AudioSource Dashing;
	public AudioClip swordSon;
	[System.NonSerialized] public AudioSource NoMore;
	[System.NonSerialized] public AudioSource Fire;
	[System.NonSerialized] public AudioSource FireWater;
	private Component[] Upper;


	
	[System.NonSerialized] public Nuage RunParticle;
	private float timeAddChakra;
	
	private bool falling;
	private float fallingHeight;
	[System.NonSerialized] public float TimeRespawn;
	[System.NonSerialized] public GameObject deadInvincibilite;
	[System.NonSerialized] public Transform shadow;
	[System.NonSerialized] public Renderer shadowRenderer;
	[System.NonSerialized] public Xft.XffectComponent kamiEffect;
	/// <summary>
	/// Created empty in Awake. It is never null after Awake.
	/// </summary>
	[System.NonSerialized] public List<GameObject> kamiList;
	private float waterTimeMarche;
	private float arbreTimeMarche;
	
	private AnimationState aniArriere;
	private AnimationState aniCourse;
	private AnimationState aniAttente;
	private AnimationState aniAttenteA;
	private AnimationState aniSaut;
	private AnimationState aniSort;
	private AnimationState aniNager;
	
	[System.NonSerialized] public Transform posJambe;

	[System.NonSerialized] public int kitutu;
	[System.NonSerialized] public int sushininjato;
	[System.NonSerialized] public int sushibishi;
	[System.NonSerialized] public float lastKill;
	[System.NonSerialized] public int numLast;
	[System.NonSerialized] public string[] classeKill;
	[System.NonSerialized] public int classeKillNum;
	[System.NonSerialized] public string[] classeKillWithoutDie;
	[System.NonSerialized] public int classeKillWithoutDieNum;
	
	
	
	//////////////////////////////////// ARMES \\\\\\\\\\\\\\\\\\\\\\\\\\\\\\

	public GameObject A_kunai;
	public GameObject A_kunaiExplo;
	public GameObject A_sort;
	public GameObject A_sort1;
	public GameObject A_shuriken;
	public GameObject A_epee;
	public GameObject A_kusanagi;
	public GameObject A_fumaa;
	public GameObject A_fumigene;
	 public GameObject A_makibishi;
	[System.NonSerialized] public GameObject A_actuelle;
	private Transform A_reference;
	
	[System.NonSerialized] public GameObject cible;
	[System.NonSerialized] public Vector3 cibleFind;
	[System.NonSerialized] public Sword Sword;
	[System.NonSerialized] public GameObject cibleActu;
	[System.NonSerialized] public GameObject chakraVieGO;
	[System.NonSerialized] public GameObject acierRenforceGO;
	[System.NonSerialized] public GameObject bouclierGO;
	[System.NonSerialized] public GameObject protectionFeuGO;
	[System.NonSerialized] public GameObject transformationAqueuseGO;
	
	
	[System.NonSerialized] public short doFire;
	
	/// <summary>
	/// Maps a weapon or ability name to a time value. Awake adds every known name with 0, so
	/// lookups on those names never miss.
	/// </summary>
	private Dictionary<string,float> TimeArme;
	
	public float altitude;
	private Vector3 normalToWalk;
	private float angle;
	private Vector3 lastPosition;
	private bool teleported;
	
	[System.NonSerialized] public byte keyFront;
	[System.NonSerialized] public byte keyBack;
	[System.NonSerialized] public byte keyRight;
	[System.NonSerialized] public byte keyLeft;
	[System.NonSerialized] public byte keyJump;
	[System.NonSerialized] public byte keyFire1;
	[System.NonSerialized] public byte keyFire2;

	
	[System.NonSerialized] private float currentDashTime;
	[System.NonSerialized] private float timeOfPression;
	/// <summary>
	/// A scratch reference reused by each lookup in Awake. Each Find overwrites it, so it must be
	/// tested right after its own Find, before the next one.
	/// </summary>
	private Transform find;

	/// <summary>
	/// Runs once, when the component loads. The caches and collections are built here, so other
	/// code should not read these fields before Awake. Each child lookup is guarded by a null test,
	/// so a missing child leaves its field null instead of throwing.
	/// </summary>
	public virtual void Awake () {
		
		thisTransform = transform;
		thisRigidbody = GetComponent<Rigidbody>();
		thisCollider = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
		thisAudioListener = (AudioListener)GetComponent(typeof(AudioListener));
		
		// GetComponent with a string returns a Component. The as cast gives null when it is
		// absent, so none of these three lines throws on a missing component.
		FPSWalker = GetComponent("FPSWalker") as FPSWalker;
		AISpecial = GetComponent("AISpecial") as AISpecial;
		AI = GetComponent("AI") as AI;
		
		kamiList = new List<GameObject>();
		
		// Seeded with the position at load, so the field starts equal to the current position
		// rather than at Vector3.zero.
		lastPosition = thisTransform.position;

		shadow = thisTransform.Find("shadow");
		// Only the presence of shadow is tested. A shadow child with no nested "plan" child would
		// make the chained GetComponent run on null.
		if(shadow) { shadowRenderer = shadow.Find("plan").GetComponent<Renderer>(); }
		
		TimeArme = new Dictionary<string, float>();

		// There are 22 names. Dictionary.Add throws ArgumentException on a duplicate key, so a
		// name repeated in this list would stop Awake partway.
		foreach (string arme in new[]{"Epee","Kunai","KunaiExplosif","Boule","Bouclier","Deflagration","Shuriken","Phoenix","Vague","Pieux","Tornade","ShurikenOmbre","Fumigene","Makibishi","Kusanagi","AcierRenforce","ChakraVie","Raijin","Sarutahiko","Fujin","Susanoo","Kagutsuchi"})
		{
			TimeArme.Add(arme,0);
		}
		
		// The cast drops any fractional part of SendRate. For example, a rate of 20 gives a
		// 20-slot array whose entries all start null.
		ticks = new Tick[(int)Memory.SendRate];
		ticksCount = 0;
        
        find = thisTransform.Find("kami");
        if (find)
        {
            // hideKami is called only when the "kami" child exists, just after kamiEffect is set,
            // so it runs with that reference already filled.
            kamiEffect = find.gameObject.GetComponent(typeof(Xft.XffectComponent)) as Xft.XffectComponent;
	        hideKami();
        }
        
	
	
		// A slash-separated path walks nested children: a child "Login" under a child "Login". The
		// TextMesh is taken from the inner one.
		find = thisTransform.Find("Login/Login");
		if(find)
		{
	       LoginMesh = find.gameObject.GetComponent("TextMesh") as TextMesh;
		}
		
		
	    // Each audio lookup below follows the same pattern. A child with the given name is found,
	    // and its AudioSource is taken or null is left.
	    find = thisTransform.Find("Jutsu");
	    if (find)
	    {
	        Jutsu = find.gameObject.GetComponent("AudioSource") as AudioSource;
	    }
	    
	    find = thisTransform.Find("JutsuQuick");
	    if (find)
	    {
	        JutsuQuick = find.gameObject.GetComponent("AudioSource") as AudioSource;
	    }
        
        find = thisTransform.Find("Rage");
        if (find)
        {
            Rage = find.gameObject.GetComponent("AudioSource") as AudioSource;
        }
	
	    find = thisTransform.Find("Fire");
	    if (find)
	    {
	        Fire = find.gameObject.GetComponent("AudioSource") as AudioSource;
	    }
	    
	    find = thisTransform.Find("FireWater");
	    if (find)
	    {
	        FireWater = find.gameObject.GetComponent("AudioSource") as AudioSource;
	    }
	    
	    find = thisTransform.Find("Coeur");
	    if (find)
	    {
	        Coeur = find.gameObject.GetComponent("AudioSource") as AudioSource;
	    }
	    
	    find = thisTransform.Find("Respiration");
	    if (find)
	    {
	        Respiration = find.gameObject.GetComponent("AudioSource") as AudioSource;
	    }
	    
	    find = thisTransform.Find("Parchemin");
	    if (find)
	    {
	        Parchemin = find.gameObject.GetComponent("AudioSource") as AudioSource;
	    }
	
	    // The "Run" child is kept as posJambe even when it has no Nuage. In that case RunParticle
	    // is null while posJambe is set.
	    posJambe = thisTransform.Find("Run");
        if (posJambe)
        {
            RunParticle = posJambe.GetComponent("Nuage") as Nuage;
        }
        // Rock is filled only while it is still unset, so a repeated call would not replace an
        // existing source.
        if (!Rock)
        {
            find = thisTransform.Find("Rock");
            if (find)
            {
                Rock = find.gameObject.GetComponent("AudioSource") as AudioSource;
            }
        }
  
        // The path must match the child's name in the hierarchy exactly as written, which differs
        // in spelling from the field it fills.
        find = thisTransform.Find("deadInvicibilite");
        if (find)
        {
            deadInvincibilite = find.gameObject;
        }
        
        // A five-level path to the right-hand bone. No null test follows, so A_reference is null
        // if any level of the path is missing.
        A_reference = thisTransform.Find("Main Camera/ninja/Bone_brasD/Bone_avbrasD/Bone_mainD");
        
        find = thisTransform.Find("NoMore");
        if (find)
        {
            NoMore = find.gameObject.GetComponent("AudioSource") as AudioSource;
        }
        
        find = thisTransform.Find("Dashing");
        if (find)
        {
            Dashing = find.gameObject.GetComponent("AudioSource") as AudioSource;
        }
        
	    // Looked up by type rather than by string name. The result is null when the "Musique"
	    // child has no Son.
	    find = thisTransform.Find("Musique");
	    if (find)
	    {
	        Musique = find.GetComponent(typeof(Son)) as Son;
	    }
	    
	    // Both hold five entries, and every entry starts null. Indexes 0 to 4 are valid, and
	    // writing a sixth entry throws IndexOutOfRangeException.
	    classeKill = new string[5];
	    classeKillWithoutDie = new string[5];
	}

	/// <summary>
	/// These public fields are serialized, so a value saved in the Inspector on the prefab
	/// overrides the initializer. For example, m_SlopeSlideSpeed is 3 only when no other value was
	/// saved.
	/// </summary>
	public Vector3 m_ExternalForce;
	public Vector3 m_SlideForce;
	public float m_SlopeSlideSpeed = 3f;
	public float m_OnSteepGroundSince;
	public RaycastHit m_WallHit;

	/// <summary>
	/// The private movement and input fields below have no initializer, so they start at zero,
	/// false, or Quaternion/Vector3 default values.
	/// </summary>
	private Quaternion xQuaternion;
    private float horizontal;
    private float vertical;
    private bool jumpAsked;

    private bool doFirstJump;
    private bool doSecondJump;

    private float rotationX;
    private float previousRotationX;
    private float rotationY;

    private Vector3 currentTickPosition;
    private Vector3 moveDirection;
    private float inputModifyFactor;
    private bool isOnFire;


    /// <summary>
    /// Neither is assigned in Awake, so both stay null until some code sets them.
    /// </summary>
    private Bonus bonus;
    private CheckPoint check;
}
