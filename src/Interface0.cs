/*
 * Runs the start-up front end: Start fills Memory with starting values, scene references, prefabs
 * and pools, waits until Cure.stal is non-empty, then loads the interface texts.
 * Memory.CurrentPage then drives the rest. LateUpdate starts the Login coroutine and leaves the
 * Connect page, while OnGUI draws each page and moves through Classe, Intro and MainMenu. Login
 * turns the server's XML reply into account stats and level tables in Memory, and SaveClasse sends
 * the chosen class. The connect, connecting and isLoaded flags and the overlay's alpha and fadeDir
 * are shared by these methods. Nothing past a loading label runs before Memory._TEXTES exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

/// <summary>
/// Sits on an object with a Camera whose parent holds an Animation. When the menu takes over, its
/// grandparent is destroyed, and this object goes with it. Public fields are serialized and can be
/// assigned in the inspector.
/// </summary>
[Serializable]
public class Interface0 : MonoBehaviour
{
    /// <summary>
    /// Must be assigned. OnGUI checks it for null before using it, but Start reads its "login",
    /// "sousTitre", "intro" and "passer" styles without any check.
    /// </summary>
    public GUISkin skin; //Ce skin
    /// <summary>
    /// Disabled by StartGame at startup. It is switched back on only when the final fade to white
    /// completes on the MainMenu page, and this component's own camera object is switched off at
    /// the same time.
    /// </summary>
    public GameObject NextCamera;
    /// <summary>
    /// Copied to Memory.MapSolo in Start. The page logic activates it through Memory just before
    /// each switch to the Intro page.
    /// </summary>
    public GameObject MapSolo;
    /// <summary>
    /// These three masks are only copied into Memory in Start for use by other scripts; nothing in
    /// this class reads them afterwards.
    /// </summary>
    public LayerMask LayerDontGoThroughtThings;
    public LayerMask LayerWalkable;
    public LayerMask PlayerMask;

    /// <summary>
    /// Drawn over the whole screen on every OnGUI call, with alpha as its opacity. At alpha 1 it
    /// fully hides what the cameras render behind the pages.
    /// </summary>
    public Texture2D white; //Ecran blanc
    public Texture2D black; //Ecran noir

    /// <summary>
    /// Stays at 1 while fadeDir is 0, so the Connect and class pages always sit on an opaque white
    /// background. The MainMenu branch compares it to exactly 1, which Clamp01 makes reachable.
    /// </summary>
    private float alpha = 1; //Valeur de départ de l'écran noir
    /// <summary>
    /// Starts at 0, which keeps alpha still. fadeIn sets it to -1 so alpha falls, fadeOut sets it
    /// to 1 so alpha rises, and OnGUI multiplies it by fadeSpeed and deltaTime on each repaint.
    /// </summary>
    private int fadeDir; //Direction de démarage
    /// <summary>
    /// Alpha units per second of scaled time: at 1, a full fade from 0 to 1 takes one second at
    /// timeScale 1.
    /// </summary>
    private float fadeSpeed = 1; //Vitesse de l'effet d'ouverture

    //Variables commune

    public Texture2D startTexture; //Image du bandeau supérieur

    private GUIStyle FacebookStyle; //Style du bouton Facebook

    /// <summary>
    /// These two hold the credentials Login actually sends. They are copied from the fields only on
    /// the connect button or Enter, and cleared after any failed attempt. OnGUI also reads their
    /// emptiness, together with connect, to choose between the form and the auto-connect message.
    /// </summary>
    string loginInput = ""; //Valeur de l'input loggin
    string pwdInput = ""; //Valeur de l'input mot de passe

    /// <summary>
    /// These two hold the live text-field contents. Every Login attempt ends by clearing pwdField,
    /// while loginField is kept, so after a failure the login name stays typed and only the
    /// password must be entered again.
    /// </summary>
    string loginField = ""; //Valeur de l'input loggin
    string pwdField = ""; //Valeur de l'input mot de passe

    /// <summary>
    /// Starts from Memory.HasCrashed and can be toggled on the form. When it is true after a
    /// successful login, LateUpdate forces Memory.Quality to 1 and saves it under nt_Quality.
    /// </summary>
    bool lowSetting = Memory.HasCrashed;

    /// <summary>
    /// Because it starts true unless a crash was recorded, LateUpdate starts Login on the first
    /// frame after the texts arrive, using whatever loginInput and pwdInput hold; at startup both
    /// are empty. Login always sets it back to false when it finishes.
    /// </summary>
    private bool connect = !Memory.HasCrashed; //Pour le premier démarage, pour éviter de devoir retaper les infos 
                                               //si le joueur à rechoisis son avatar pour la joueuse

    private bool connecting = false; //On check pas deux fois

    /// <summary>
    /// Set only when the server's reply has retour equal to 1. Once true, LateUpdate stops starting
    /// Login, and the Connect page shows the greeting instead of the form.
    /// </summary>
    private bool isLoaded; //Lorsque le loging est ok

    //Style
    private GUIStyle introStyle;
    /// <summary>
    /// All four styles are fetched from skin by name in Start, before the first OnGUI call, so they
    /// are ready whenever a page draws with them.
    /// </summary>
    private GUIStyle passerStyle;
    private GUIStyle loginStyle;
    private GUIStyle titreStyle;

    //Chargement écran
    private float maxHeight;
    /// <summary>
    /// Both screen sizes are refreshed from Screen at the top of every OnGUI call, and every page
    /// lays itself out against them.
    /// </summary>
    private float maxWidth;


    //Classe
    bool[] classeBool = null;
    /// <summary>
    /// Index into Memory.classeLevel that SaveClasse reads. ShowClasse sets it to the toggle that
    /// is currently checked.
    /// </summary>
    int selectedClasse = 0;
    /// <summary>
    /// The message the ValideClasse page shows. It is "..." while the save request runs, then text
    /// 19 or 20, and it goes back to "..." after SaveClasse's 3-second wait.
    /// </summary>
    string valideClasse = "...";

    //Intro
    private float TimeStart = 0;

    //Logo
    public Texture logo;

    /// <summary>
    /// Chargement général : 
    /// Des variables statique
    /// Des effets
    /// </summary>
    public virtual IEnumerator Start()
    {
        // Start runs as a coroutine, so everything above the wait loop, including all the resource
        // loading, happens in its first frame.
        loginStyle = skin.GetStyle("login");
        titreStyle = skin.GetStyle("sousTitre");

        //Configurations
        Memory.StartKunai = Cure.obfuscate(50);
        Memory.StartKunaiExplo = Cure.obfuscate(20);
        Memory.StartShuriken = Cure.obfuscate(80);
        Memory.StartFuuma = Cure.obfuscate(1);
        Memory.StartFumigene = Cure.obfuscate(5);
        Memory.StartMakibishi = Cure.obfuscate(3);
        Memory.MaxMakibishiByMap = Cure.obfuscate(3);
        Memory.CurrentMakibishi = Cure.obfuscate(0);
        Memory.StartMaxTirSecondaire = Cure.obfuscate(5);
        Memory.parcheminStayDuration = Cure.obfuscate(45);
        // Scene references are copied into Memory so other scripts can reach them without holding
        // a reference to this component.
        Memory.MapSolo = MapSolo;
        Memory.LayerDontGoThroughtThings = LayerDontGoThroughtThings;
        Memory.LayerWalkable = LayerWalkable;
        Memory.PlayerMask = PlayerMask;

        //STYLE
        introStyle = skin.GetStyle("intro");
        passerStyle = skin.GetStyle("passer");


        //ARMES ET PARTICULES
        Memory.EpeePrefab = (GameObject)Resources.Load("Arme/Epee", typeof(GameObject));//Arme de départ
        Memory.KunaiPrefab = (GameObject)Resources.Load("Arme/Kunai", typeof(GameObject));
        // Each pooled prefab follows the same three steps: load the prefab, build a GameObjectPool
        // from it with a count, then call PrePopulate on it right away, still within this first
        // frame.
        Memory.KunaiPool = new GameObjectPool(Memory.KunaiPrefab, 10);
        Memory.KunaiPool.PrePopulate(5);
        Memory.KunaiExplosifPrefab = (GameObject)Resources.Load("Arme/KunaiExplosif", typeof(GameObject));
        Memory.KunaiExplosifPool = new GameObjectPool(Memory.KunaiExplosifPrefab, 10);
        Memory.KunaiExplosifPool.PrePopulate(5);
        Memory.BoulePrefab = (GameObject)Resources.Load("Jutsu/Boule", typeof(GameObject));
        Memory.BoulePool = new GameObjectPool(Memory.BoulePrefab, 10);
        Memory.BoulePool.PrePopulate(5);
        Memory.BouclierPrefab = (GameObject)Resources.Load("Jutsu/Bouclier", typeof(GameObject));
        Memory.DeflagrationPrefab = (GameObject)Resources.Load("Jutsu/Deflagration", typeof(GameObject));
        Memory.ShurikenPrefab = (GameObject)Resources.Load("Arme/Shuriken", typeof(GameObject));
        Memory.ShurikenPool = new GameObjectPool(Memory.ShurikenPrefab, 10);
        Memory.ShurikenPool.PrePopulate(5);
        Memory.PhoenixPrefab = (GameObject)Resources.Load("Jutsu/Phoenix", typeof(GameObject));

        Memory.VaguePrefab = (GameObject)Resources.Load("Jutsu/Vague", typeof(GameObject));
        Memory.PieuxPrefab = (GameObject)Resources.Load("Jutsu/Pieux", typeof(GameObject));
        Memory.TornadePrefab = (GameObject)Resources.Load("Jutsu/Tornade", typeof(GameObject));

        Memory.ShurikenOmbrePrefab = (GameObject)Resources.Load("Arme/ShurikenOmbre", typeof(GameObject));
        Memory.ShurikenOmbrePool = new GameObjectPool(Memory.ShurikenOmbrePrefab, 4);
        Memory.ShurikenOmbrePool.PrePopulate(2);

        Memory.FumeePrefab = (GameObject)Resources.Load("Particule/Fumee", typeof(GameObject));
        // This pool gets a callback that sends an "Init" message to the object it receives.
        // SendMessage with default options logs an error when no component on that object has a
        // method named Init.
        Memory.FumeePool = new GameObjectPool(Memory.FumeePrefab, 4, new Action<GameObject>((target) =>
        {
            target.SendMessage("Init");
        }));
        Memory.FumeePool.PrePopulate(5);

        Memory.MakibishiPrefab = (GameObject)Resources.Load("Arme/Makibishi", typeof(GameObject));
        Memory.MakibishiPool = new GameObjectPool(Memory.MakibishiPrefab, 4);
        Memory.MakibishiPool.PrePopulate(5);

        Memory.FumigenePrefab = (GameObject)Resources.Load("Arme/Fumigene", typeof(GameObject));
        Memory.FumigenePool = new GameObjectPool(Memory.FumigenePrefab, 4);
        Memory.FumigenePool.PrePopulate(5);

        Memory.KusanagiPrefab = (GameObject)Resources.Load("Jutsu/Kusanagi", typeof(GameObject));
        Memory.KusanagiPool = new GameObjectPool(Memory.KusanagiPrefab, 4);
        Memory.KusanagiPool.PrePopulate(5);

        Memory.AcierRenforcePrefab = (GameObject)Resources.Load("Jutsu/AcierRenforce", typeof(GameObject));
        Memory.ChakraViePrefab = (GameObject)Resources.Load("Jutsu/ChakraVie", typeof(GameObject));


        //VISUEL
        Memory.Player = (GameObject)Resources.Load("Ninja/FirstPersonController", typeof(GameObject));
        Memory.PlayerN = (GameObject)Resources.Load("Ninja/FirstPersonControllerNetwork", typeof(GameObject));
        Memory.Ennemy = (GameObject)Resources.Load("Ninja/Ennemy", typeof(GameObject));
        Memory.EnnemySpecial = (GameObject)Resources.Load("Ninja/EnnemySpecial", typeof(GameObject));

        Memory.LevelUp = (GameObject)Resources.Load("Particule/LevelUp", typeof(GameObject));

        Memory.Jump = new GameObjectPool((GameObject)Resources.Load("Particule/jump", typeof(GameObject)), 4, null, false);
        Memory.Jump.PrePopulate(2);
        Memory.Blood = new GameObjectPool((GameObject)Resources.Load("Particule/Blood", typeof(GameObject)), 4, null, false);
        Memory.Blood.PrePopulate(2);
        Memory.BloodReal = new GameObjectPool((GameObject)Resources.Load("Particule/BloodReal", typeof(GameObject)), 4, null, false);
        Memory.BloodReal.PrePopulate(2);
        Memory.ProjectionBlood = new GameObjectPool((GameObject)Resources.Load("Particule/ProjectionBlood", typeof(GameObject)), 20);
        Memory.ProjectionBlood.PrePopulate(10);

        Memory.ProtectionFeu = new GameObjectPool((GameObject)Resources.Load("Jutsu/ProtectionFeu", typeof(GameObject)), 4);
        Memory.ProtectionFeu.PrePopulate(2);
        Memory.TransformationAqueuse = new GameObjectPool((GameObject)Resources.Load("Jutsu/TransformationAqueuse", typeof(GameObject)), 4);
        Memory.TransformationAqueuse.PrePopulate(2);

        Memory.RaijinPrefab = (GameObject)Resources.Load("Jutsu/Raijin", typeof(GameObject));
        Memory.SarutahikoPrefab = (GameObject)Resources.Load("Jutsu/Sarutahiko", typeof(GameObject));
        Memory.FujinPrefab = (GameObject)Resources.Load("Jutsu/Fujin", typeof(GameObject));
        Memory.SusanooPrefab = (GameObject)Resources.Load("Jutsu/Susanoo", typeof(GameObject));
        Memory.KagutsuchiPrefab = (GameObject)Resources.Load("Jutsu/Kagutsuchi", typeof(GameObject));

        Memory.ProtectionBL = new GameObjectPool((GameObject)Resources.Load("Jutsu/ProtectionBL", typeof(GameObject)), 10, null, false);
        Memory.ProtectionBL.PrePopulate(5);

        // Loaded with typeof(Transform), so Resources.Load returns the prefab's root Transform
        // rather than the GameObject, and Memory.DeadH and DeadF hold Transforms.
        Memory.DeadH = (Transform)Resources.Load("Ninja/ninjaRagdollH", typeof(Transform));
        Memory.DeadF = (Transform)Resources.Load("Ninja/ninjaRagdollF", typeof(Transform));
        Memory.CameraDead = (GameObject)Resources.Load("Ninja/CameraDead", typeof(GameObject));
        Memory.Minimap = (GameObject)Resources.Load("Utils/Minimap", typeof(GameObject));
        Memory.MinimapOther = (GameObject)Resources.Load("Utils/MinimapOther", typeof(GameObject));

        //AUTRES EFFETS
        Memory.GroundImpact = new GameObjectPool((GameObject)Resources.Load("Particule/GroundImpact", typeof(GameObject)), 4);
        Memory.GroundImpact.PrePopulate(2);
        Memory.DirtDust = new GameObjectPool((GameObject)Resources.Load("Particule/DirtAndDust", typeof(GameObject)), 10);
        Memory.DirtDust.PrePopulate(5);
        Memory.EauImpact = new GameObjectPool((GameObject)Resources.Load("Particule/EauParticules", typeof(GameObject)), 10);
        Memory.EauImpact.PrePopulate(5);
        Memory.Etincelle = new GameObjectPool((GameObject)Resources.Load("Particule/Etincelle", typeof(GameObject)), 6);
        Memory.Etincelle.PrePopulate(3);

        Memory.Explosion = new GameObjectPool((GameObject)Resources.Load("Particule/Explosion", typeof(GameObject)), 6);
        Memory.Explosion.PrePopulate(3);
        Memory.ExplosionTonneau = new GameObjectPool((GameObject)Resources.Load("Particule/ExplosionTonneau", typeof(GameObject)), 2);
        Memory.ExplosionTonneau.PrePopulate(1);
        Memory.ExplosionPhoenix = new GameObjectPool((GameObject)Resources.Load("Particule/ExplosionPhoenix", typeof(GameObject)), 2);
        Memory.ExplosionPhoenix.PrePopulate(1);

        Memory.EauMarche = new GameObjectPool((GameObject)Resources.Load("Particule/EauParticulesMarche", typeof(GameObject)), 10);
        Memory.EauMarche.PrePopulate(5);
        Memory.ArbreMarche = new GameObjectPool((GameObject)Resources.Load("Particule/TreeParticulesMarche", typeof(GameObject)), 10);
        Memory.ArbreMarche.PrePopulate(5);
        Memory.Teleportation = (GameObject)Resources.Load("Jutsu/Teleportation", typeof(GameObject));
        Memory.Cible = (GameObject)Resources.Load("Utils/Cible", typeof(GameObject));

        // Passing true makes FindObjectsOfType include inactive objects, so the light is found
        // even if it is already disabled. The first light named MemoryLighting is kept and
        // switched off. If there is none, Memory.Lighting keeps its previous value.
        foreach (Light light in GameObject.FindObjectsOfType<Light>(true)) {
            if(light.gameObject.name == "MemoryLighting")
            {
                Memory.Lighting = light;
                Memory.Lighting.gameObject.SetActive(false);
                break;
            }
        }

        Memory.Parchemin = (GameObject)Resources.Load("Utils/Parchemin", typeof(GameObject));

        Memory.Drapeau01 = (GameObject)Resources.Load("Utils/Sashi01", typeof(GameObject));
        Memory.Drapeau02 = (GameObject)Resources.Load("Utils/Sashi02", typeof(GameObject));


        //DEMARAGE
        Time.timeScale = 1;
        // StartGame hides NextCamera and sets the page to Connect. It runs only after all of
        // Memory has been filled above.
        StartGame();

        // Sets the white overlay back to fully opaque, so the scene stays hidden until the Intro
        // page calls fadeIn.
        alpha = 1;

        // Yields one frame at a time until Cure.stal is non-empty, and only then starts the text
        // download. Until Memory._TEXTES arrives, LateUpdate returns early and OnGUI shows only
        // the loading label.
        while (Cure.stal == "")
        {
            yield return null;
        }

        // Run through Memory.DoCoroutine rather than this component's StartCoroutine. Login starts
        // the same download again once it has read the account's language.
        Memory.DoCoroutine(Memory.getTexte());
    }


    /// <summary>
    /// Effet de transition : ouverture
    /// </summary>
    public virtual void fadeIn()
    {

        // Called on every OnGUI pass while the page is Intro. It only sets the direction; OnGUI's
        // repaint step then lowers alpha toward 0.
        fadeDir = -1;
    }

    /// <summary>
    /// Effet de transition : Fermeture
    /// </summary>
    public virtual void fadeOut()
    {

        // Called on every OnGUI pass on MainMenu. Alpha climbs back toward 1, and reaching exactly
        // 1 triggers the camera swap and the teardown.
        fadeDir = 1;
    }

    /// <summary>
    /// Handles the non-drawing side of the Connect page each frame: it starts the login request
    /// and, once logged in, decides between the class page and the intro. OnGUI handles the
    /// remaining pages.
    /// </summary>
    public virtual void LateUpdate()
    {
        // Every page indexes Memory._TEXTES directly, so no page logic may run before the texts
        // exist.
        if (Memory._TEXTES == null)
        {
            return;//On n'a pas recu toutes les données 
        }  

        if(!this.isLoaded)
        {//Il s'est pas connecté à un compte
            // Login sets connecting to true before its first yield, so later frames cannot start a
            // second request while one is in flight. Because Login also clears connect, a new
            // attempt needs the connect button, Enter, or the visitor button.
            if(!connecting && connect) 
            {//On v se connecter
                StartCoroutine(Login());
            }
        }
        else
        {//Il s'est connecté à un compte
            if(Memory.CurrentPage == Page.Connect)
            {//Avant de se connecter à un compte il doit choisir les options
                // This block runs only on the frame when the page is still Connect after a
                // successful login. The page is changed a few lines below, so the quality setting
                // is applied and saved just once.
                if(lowSetting)
                {
                    Memory.Quality = 1;
                    PlayerPrefs.SetFloat("nt_Quality", Memory.Quality);
                }

                // Login copies the server's classe attribute into Memory.classe, so an empty
                // attribute sends the player to the class choice instead of the intro.
                if(Memory.classe == "")
                {//Avant de choisir une classe il doit se connecter
                    Memory.CurrentPage = Page.Classe;
                }
                else
                {
                    // The map is activated before the page becomes Intro, and Discord is updated
                    // through Memory using text 470 as the activity.
                    Memory.MapSolo.SetActive(true);
                    Memory.CurrentPage = Page.Intro;//Il a une classe il peut aller vers l'intro
                    Memory.DoCoroutine(Memory.updateDiscord());
                    Memory.updateActivityDiscord(Memory._TEXTES[470]);
                }
            }
        }
    }

    /// <summary>
    /// On draw le trucs
    /// </summary>
    public virtual void OnGUI()
    {
        // Refreshed on every call, so the layout follows window resizes.
        maxHeight = Screen.height;
        maxWidth = Screen.width;

        // Skipped when skin is missing, which leaves whatever GUI.skin was already set.
        if (skin != null)
        {
            GUI.skin = skin;
        }

        // Alpha moves one unit per second of scaled time, since fadeSpeed is 1, once a frame (on
        // its repaint). While the intro runs at timeScale 0.7, a full fade takes about 1 / 0.7 ≈
        // 1.43 real seconds. Clamp01 keeps alpha exactly within 0..1.
        if (Event.current.type == EventType.Repaint)
        {
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
        }
        alpha = Mathf.Clamp01(alpha);

        // This changes the label style on the shared skin each frame, so every label drawn
        // afterwards with the default label style is black.
        GUI.skin.label.normal.textColor = Color.black;

        // GUI.color's alpha tints the texture drawn next, which is how the overlay fades. It is
        // set back to 1 right after, so the page drawn on top stays opaque.
        Color newColor = GUI.color;
        newColor.a = alpha;
        GUI.color = newColor;
        // In Unity a lower GUI.depth draws in front, so -1000 puts this script's output over other
        // scripts' OnGUI output.
        GUI.depth = -1000;

        GUI.DrawTexture(new Rect(0, 0, maxWidth, maxHeight), white);

        newColor = GUI.color;
        newColor.a = 1;
        GUI.color = newColor;

        if (Memory._TEXTES == null)
        {
            // A literal English string, because no localized text exists yet at this point.
            GUI.Label(new Rect(maxWidth / 2 - 150, 200, 400, 60), "Loading text please wait...");
            //Le chargement des textes n'est pas finit
            return;
        }

        // Page state machine. Classe, ValideClasse, Intro and MainMenu advance from here, while
        // Connect is left from LateUpdate.
        switch (Memory.CurrentPage)
        {
            case Page.None:
                break;

            //Premier page
            case Page.Connect:
                // The Connect page has three displays. The form shows only when not connected, no
                // attempt is pending and both credentials are empty. Any pending attempt,
                // including the startup one and the visitor one, shows the wait message. A
                // successful login shows the greeting.
                if (!this.isLoaded)
                {//Il s'est pas connecter à un compte
                    if(!connect && loginInput == "" && pwdInput == "")
                    {//Il s'est jamais connecté
                        ShowConnect();
                    }
                    else
                    {
                        AutoConnect();//On essais le mot de..
                    }
                }
                else
                {//Il s'est connecté à un compte                    
                    SuccessConnect();
                }
                break;


            case Page.Classe:
            case Page.ValideClasse:

    	        // With no class yet, the list appears only once Login has filled
    	        // Memory.classeLevel; a null or empty list shows the loading message. If a class
    	        // is already set, this goes to the intro the same way LateUpdate does.
    	        if (Memory.classe == "")
        	    {
                    if (Memory.classeLevel != null)
        	        {
        	            if (Memory.classeLevel.Count > 0)
        	            {
        	                ShowClasse();
        	            }
        	            else
        	            {
        	                Loading();
        	            }
        	        }
        	        else
        	        {
        	            Loading();
        	        }
    	        }
    	        else
    	        {
                    //Déjà une classe il passe à la suite
    	            Memory.MapSolo.SetActive(true);
        	        Memory.CurrentPage = Page.Intro;
        	    }

                break;

            // Both calls run on every GUI event while on this page. PlayIntro switches the page to
            // MainMenu when the intro ends, which starts the fade back.
            case Page.Intro:
                PlayIntro();
                fadeIn();
                break;

            case Page.MainMenu:
    	        // After the intro, alpha starts near 0 and rises by about 1 per second at
    	        // timeScale 1. When it reaches 1, the parent's animation stops, the cameras swap,
    	        // the grandparent hierarchy (this object included) is destroyed at the end of the
    	        // frame, and nt_introEnded is saved as 1.
    	        fadeOut();

    	        if (alpha == 1)
    	        {
    	            transform.parent.GetComponent<Animation>().Stop();

    	            GetComponent<Camera>().gameObject.SetActive(false);
    	            NextCamera.gameObject.SetActive(true);

    	            GameObject.Destroy(transform.parent.parent.gameObject);

    	            PlayerPrefs.SetInt("nt_introEnded", 1);
    	        }
    	    break;
        }
    }

    /// <summary>
    /// Each entry of Memory.langues is a pair of name and value from Login. A button shows the
    /// name; clicking it stores the value in Memory.langue and reloads the texts. The 740-wide area
    /// is centred and buttons are right-aligned at x 560; with 3 languages it is 108 px tall, with
    /// buttons at y 0, 36 and 72.
    /// </summary>
    public virtual void ShowLangue()
    {
        int i = 0;
        string[] s = null;

        float offset = 0;

        float w = 740;


        GUILayout.BeginArea(new Rect((maxWidth - w) / 2, 30 , w, Memory.langues.Count * 36));
        for (i = 0; i < Memory.langues.Count; i++)
        {
            s = Memory.langues[i];
            if (GUI.Button(new Rect(w - 180, offset, 180, 36), s[0]))
            {
                Memory.langue = s[1];
                Memory.DoCoroutine(Memory.getTexte());
            }

            offset += 36;
        }
        GUILayout.EndArea();
    }

    public virtual void ShowClasse()
    {
        int i = 0;
        string[] s = null;

        // Created once, on the first draw, with one false entry for each class Login delivered.
        if (classeBool == null)
        {
            classeBool = new bool[Memory.classeLevel.Count];
            for (i = 0; i < Memory.classeLevel.Count; i++)
            {
                classeBool[i] = false;
            }
        }

        // A copy of the previous frame's checkboxes, used to tell which toggle the user has just
        // checked.
        bool[] tmpClasseBool = null;
        if (classeBool != null)
        {
            tmpClasseBool = new bool[classeBool.Length];
            for (i = 0; i < classeBool.Length; i++)
            {
                tmpClasseBool[i] = classeBool[i];
            }

        }

        // Becomes true when some toggle that was checked on the previous frame is still checked.
        // Only then does the validate button appear.
        Boolean change = false;


        float w = 400;

        BeginPage(w, 600);

        // Greeting: text 15 with ##LOGIN## replaced by Cure.fromBase64 of the stored login.
        GUI.Label(new Rect(0, 0, w, 20), Memory._TEXTES[15].Replace("##LOGIN##", Cure.fromBase64(Memory.login)), loginStyle);
        GUI.Label(new Rect(0, 30, w, 120), Memory._TEXTES[16], titreStyle);


        // While the save runs, only its status message is drawn, so the toggles and button
        // disappear and cannot be clicked again.
        if (Memory.CurrentPage == Page.ValideClasse)
        {
            GUI.Label(new Rect(0, 155, w, 60), valideClasse);
        }
        else
        {
            for (i = 0; i < Memory.classeLevel.Count; i++)
            {
                s = Memory.classeLevel[i];
                // Rows are 40 px apart from y 155. Each class entry is {name, val, ennemy}, and
                // the second and third items are parsed as indexes into Memory._TEXTES for the
                // element and opposing labels, so a non-numeric value throws FormatException here.
                classeBool[i] = GUI.Toggle(new Rect(0, 155 + i * 40, w, 40), classeBool[i], Memory._TEXTES[17]
                    .Replace("##CLASSE##", s[0])
                    .Replace("##ELEMENT##", Memory._TEXTES[int.Parse(s[1])])
                    .Replace("##OPPOSE##", Memory._TEXTES[int.Parse(s[2])]));

                if (tmpClasseBool != null && classeBool[i] && tmpClasseBool[i])
                {
                    change = true;
                }

                // Ends as the last checked index in list order; the block below overrides it when
                // a toggle was newly checked.
                if (classeBool[i])
                {
                    selectedClasse = i;
                }
            }

            // Trace: class 2 is checked and the user clicks class 0. Entry 2 stays checked, so
            // change is true; the search finds 0 as newly checked, sets selectedClasse to 0 and
            // unchecks 2. The toggles therefore behave as a single choice.
            if (change)
            {
                int testClasse = -1;

                // Stops at the first index that is checked now but was not checked on the previous
                // frame.
                for (i = 0; i < tmpClasseBool.Length && testClasse < 0; i++)
                {

                    if (!tmpClasseBool[i] && classeBool[i])
                    {
                        testClasse = i;
                    }
                }

                // When nothing was newly checked, testClasse stays -1 and the current selection is
                // left as it is.
                if (testClasse >= 0)
                {
                    selectedClasse = testClasse;
                    for (i = 0; i < testClasse; i++)
                    {
                        classeBool[i] = false;
                    }

                    for (i = testClasse + 1; i < classeBool.Length; i++)
                    {
                        classeBool[i] = false;
                    }
                }

                // Placed just below the last toggle; with 5 classes it sits at y 155 + 200 = 355.
                // A click switches to ValideClasse first, then starts SaveClasse by its method
                // name.
                if (GUI.Button(new Rect(0, 155 + Memory.classeLevel.Count * 40, w, 40), Memory._TEXTES[18]))
                {
                    Memory.CurrentPage = Page.ValideClasse;
                    StartCoroutine("SaveClasse");
                }
            }
        }

        EndPage();
        // Banner 740 by 250 px, centred, with its bottom 20 px above the screen edge; on a
        // 1080-high screen its top is at y 810.
        GUI.DrawTexture(new Rect(maxWidth / 2 - 740 / 2, maxHeight - 250 - 20, 740, 250), startTexture);
        // The language buttons are drawn last, outside BeginPage's area.
        ShowLangue();
    }

    public virtual IEnumerator SaveClasse()
    {
        // Reads the entry chosen in ShowClasse; its second item is both the value sent to the
        // server and the value stored as Memory.classe.
        string[] classe = Memory.classeLevel[selectedClasse];

        UnityWebRequest www = Request.SaveClasse(classe[1]);


        // Waits for Request.loadRequest to finish with the request before the result is read.
        yield return Request.loadRequest(www);

        // On a network failure nothing is set, so after the wait the class list comes back with
        // the "..." message.
        if (www.result == UnityWebRequest.Result.Success)
        {
            Request.getSID(www);

            try
            {
                // A visitor's choice is accepted even when the reply is not "1". Once
                // Memory.classe is set, OnGUI's next pass goes straight to the intro without
                // waiting for the delay below.
                if (www.downloadHandler.text.Trim() == "1" || Memory.isVisiteur)
                {
                    valideClasse = Memory._TEXTES[19];
                    Memory.classe = classe[1];

                }
                else
                {
                    valideClasse = Memory._TEXTES[20];
                }
            }
            catch (Exception) { }
        }

        // The request is disposed once its text has been read.
        www.Dispose();

        // On rejection, text 20 stays on screen for 3 seconds of scaled time before the list
        // returns.
        yield return new WaitForSeconds(3);

        // Only a failed or rejected save goes back to the list; a successful one has already left
        // for the intro through OnGUI.
        if (Memory.classe == "")
        {
            Memory.CurrentPage = Page.Classe;
        }

        valideClasse = "...";

    }

    /// <summary>
    /// Permet la connection grace aux 'loginInput' et 'pwdInput'
    /// </summary>
    public virtual void ShowConnect()
    {
        // The form sits in a 400-wide area centred at y 100. It is drawn only while no attempt is
        // pending and no credentials are stored.
        float w = 400;

        BeginPage(w, 600);
        GUILayout.Label(Memory._TEXTES[21]);

        GUILayout.Space(14);

        // Enter submits only when both fields are filled, matching the rule that enables the
        // connect button. The key event is checked here, before the text fields are laid out.
        if(loginField != "" && pwdField != "")
        {
            if (Event.current.type == EventType.KeyDown)
            {
                if(Event.current.keyCode == KeyCode.KeypadEnter || Event.current.keyCode == KeyCode.Return)
                {
                    loginInput = loginField;
                    pwdInput = pwdField;
                    connect = true;
                }
            }
        }

        
        // Labels are fixed at 100 px wide so the two fields line up; the Space(100) below indents
        // the checkbox to the same column.
        GUILayout.BeginHorizontal();
        GUILayout.Label(Memory._TEXTES[22], GUILayout.Width(100));

        loginField = GUILayout.TextField(loginField);
        GUILayout.EndHorizontal();

        GUILayout.Space(5);

        GUILayout.BeginHorizontal();
        GUILayout.Label(Memory._TEXTES[23], GUILayout.Width(100));
        // Drawn through PasswordField so the field shows one mask character per typed character.
        pwdField = PasswordField(pwdField, "*");
        GUILayout.EndHorizontal();


        GUILayout.Space(7);
        GUILayout.BeginHorizontal();
        GUILayout.Space(100);
        // Only records the choice here; LateUpdate applies it after a successful login.
        lowSetting = GUILayout.Toggle(lowSetting, Memory._TEXTES[473]);
        GUILayout.EndHorizontal();

        GUILayout.Space(14);

        // Greys out the connect button while either field is empty. GUI.enabled is global, so it
        // is set back to true right after that button.
        GUI.enabled = loginField != "" && pwdField != "";

        if (GUILayout.Button(Memory._TEXTES[24], GUILayout.Height(36)))
        {
            loginInput = loginField;
            pwdInput = pwdField;
            connect = true;
        }

        GUI.enabled = true;

        GUILayout.Space(10);

        // Visitor mode only sets the flag and requests a connection. loginInput and pwdInput are
        // left as they are, so Login is sent with whatever they hold, and the wait message shows
        // meanwhile.
        if(GUILayout.Button(Memory._TEXTES[25], GUILayout.Height(36)))
        {
            Memory.isVisiteur = true;

            connect = true;
        }

        GUILayout.Label(Memory._TEXTES[26]);

        GUILayout.Space(10);

        if (GUILayout.Button(Memory._TEXTES[362], GUILayout.Height(36)))
        {
            // Only "en" and "fr" are used in the register address. Any other language, for example
            // "de", opens Request.AbsolutUrl + "/en/register".
            string lang = Memory.langue.ToLower();
            if(lang != "en" && lang != "fr")
            {
                lang = "en";
            }
            Application.OpenURL(Request.AbsolutUrl + "/" + lang + "/register");
        }


        EndPage();
        ShowLangue();
        GUI.DrawTexture(new Rect(maxWidth / 2 - 740 / 2, maxHeight - 250 - 20, 740, 250), startTexture);
    }

    /// <summary>
    /// Gère l'affichage des caractères en *
    /// </summary>
    /// <param name="password"></param>
    /// <param name="maskChar"></param>
    /// <returns></returns>
    public static string PasswordField(string password, string maskChar)
    {
        // Builds the text the field will display. On Repaint and MouseDown it is all mask
        // characters: for "abc" with "*", that gives "***". On other events, including key
        // presses, it is the real password, so typing edits the real text.
        string passwordResult = null;
        if (Event.current.type == EventType.Repaint || Event.current.type == EventType.MouseDown)
        {
            passwordResult = "";
            for (int i = 0; i < password.Length; i++)
            {
                passwordResult += maskChar;
            }
        }
        else
        {
            passwordResult = password;
        }
        // GUI.changed is cleared first so that, after the field, it reports only an edit made in
        // this field.
        GUI.changed = false;
        passwordResult = GUILayout.TextField(passwordResult);

        // The field's result is taken only when the user changed it; otherwise the masked display
        // string is never returned as the password.
        if (GUI.changed)
        {
            password = passwordResult;
        }

        return password;
    }

    /// <summary>
    /// Connexion automatique
    /// </summary>
    public virtual void AutoConnect()
    {
        // Shown while a login is pending: text 27 across the full width at y 100, above the bottom
        // banner.
        GUI.Label(new Rect(0, 100, maxWidth, 40), Memory._TEXTES[27], loginStyle);
        GUI.DrawTexture(new Rect(maxWidth / 2 - 740 / 2, maxHeight - 250 - 20, 740, 250), startTexture);
    }

    /// <summary>
    /// Avant les premières pages, lorsque les info de connection sont vérifié
    /// </summary>
    public virtual void Loading()
    {

        // Same layout as AutoConnect but with text 28; the class page shows it while
        // Memory.classeLevel is null or empty.
        GUI.Label(new Rect(0, 100, maxWidth, 40), Memory._TEXTES[28], loginStyle);
        GUI.DrawTexture(new Rect(maxWidth / 2 - 740 / 2, maxHeight - 250 - 20, 740, 250), startTexture);
    }

    /// <summary>
    /// Affichage une fois connecté
    /// </summary>
    public virtual void SuccessConnect()
    {
        // Greeting drawn on the Connect page after a successful login, using the same text 15 and
        // login decoding as the class page header.
        GUI.Label(new Rect(0, 100, maxWidth, 40), Memory._TEXTES[15].Replace("##LOGIN##", Cure.fromBase64(Memory.login)), loginStyle);
        GUI.DrawTexture(new Rect(maxWidth / 2 - 740 / 2, maxHeight - 250 - 20, 740, 250), startTexture);
    }

    /// <summary>
    /// Effectue la connection login pwd
    /// </summary>
    public virtual IEnumerator Login()
    {
        // Set before the first yield so LateUpdate cannot start a second attempt; it is cleared
        // only at the very end of the coroutine.
        connecting = true;

        // Sends whatever loginInput and pwdInput currently hold, which are empty for the startup
        // and visitor attempts.
        UnityWebRequest www = Request.Login(loginInput, pwdInput);

        yield return Request.loadRequest(www);

        if (www.result == UnityWebRequest.Result.Success)
        {
            Debug.Log(www.downloadHandler.text);
            // Request.getSID receives every successful response before the body is parsed.
            Request.getSID(www);

            // An empty body counts as a failure: the credentials are cleared and the form returns.
            if (www.downloadHandler.text != "")
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(www.downloadHandler.text);

                    // A missing retour or params element makes Item(0) return null, so the
                    // following access throws into the catch below, which clears the credentials.
                    string retour = xmlDoc.GetElementsByTagName("retour").Item(0).InnerText;
                    XmlNode parametres = xmlDoc.GetElementsByTagName("params").Item(0);

                    // Account data is read only when retour is 1. The shared lists further down
                    // are read either way, so languages, classes and tables refresh even after a
                    // rejected login.
                    if (retour == "1")
                    {
                        // The login name is stored through Cure.toBase64, and the avatar attribute
                        // of the same element is passed to Memory.LoadAvatar as a separate
                        // coroutine.
                        Memory.login = Cure.toBase64(xmlDoc.GetElementsByTagName("login").Item(0).InnerText);
                        Memory.DoCoroutine(Memory.LoadAvatar(xmlDoc.GetElementsByTagName("login").Item(0).Attributes["avatar"].Value));
                        Memory.xp = Cure.encryptAES(parametres.Attributes["experience"].Value);
                        Memory.id = Cure.obfuscate(int.Parse(xmlDoc.GetElementsByTagName("login").Item(0).Attributes["id"].Value));
                        Memory.maxid = Cure.obfuscate(int.Parse(xmlDoc.GetElementsByTagName("login").Item(0).Attributes["maxid"].Value) + 100);

                        Memory.classe = parametres.Attributes["classe"].Value;


                        // Translates the server's class value: if it matches an entry of
                        // Memory.classesElt, it is replaced by the classesIndice entry at the same
                        // index. An unmatched value, empty included, is kept as it is.
                        for (int i = 0; i < Memory.classesElt.Length; i++)
                        {
                            if (Memory.classesElt[i] == Memory.classe)
                            {
                                Memory.classe = Memory.classesIndice[i];
                                break;
                            }
                        }

                        // int.Parse throws on a missing or non-numeric attribute, which aborts the
                        // whole parse through the catch.
                        Memory.age = int.Parse(parametres.Attributes["age"].Value);
                        Memory.langue = parametres.Attributes["langue"].Value;
                        Memory.sexe = parametres.Attributes["sexe"].Value;
                        // Any sex value other than H or F falls back to H.
                        if(Memory.sexe != "H" && Memory.sexe != "F")
                        {
                            Memory.sexe = "H";
                        }
                        Memory.clan = parametres.Attributes["clan"].Value;
                        // Roles arrive dash-separated; "a-b" becomes the array {"a", "b"}.
                        Memory.roles = parametres.Attributes["roles"].Value.Split('-');

                        Memory.accomplissement = parametres.Attributes["accomplissement"].Value;
                        Memory.vie = Cure.obfuscate(int.Parse(parametres.Attributes["vie"].Value));
                        Memory.chakra = Cure.obfuscate(int.Parse(parametres.Attributes["chakra"].Value));
                        Memory.vitesse = Cure.obfuscate(int.Parse(parametres.Attributes["vitesse"].Value));
                        Memory.force = Cure.obfuscate(int.Parse(parametres.Attributes["force"].Value));

                        // For any class but 356, the block further down replaces this value with
                        // 0.
                        Memory.transformationAqueuse = Cure.obfuscate(int.Parse(parametres.Attributes["transformationAqueuse"].Value));
                        Memory.boule = Cure.obfuscate(int.Parse(parametres.Attributes["bouleElementaire"].Value));
                        Memory.doubleSaut = Cure.obfuscate(int.Parse(parametres.Attributes["doubleSaut"].Value));
                        Memory.bouclier = Cure.obfuscate(int.Parse(parametres.Attributes["bouclierElementaire"].Value));
                        Memory.marcherMur = Cure.obfuscate(int.Parse(parametres.Attributes["marcherMur"].Value));
                        Memory.deflagration = Cure.obfuscate(int.Parse(parametres.Attributes["deflagrationElementaire"].Value));


                        // Each class from 355 to 359 reads its own three skill attributes; every
                        // other class gets those three set to 0. Comparison is against
                        // Memory.classe after the translation above.
                        if (Memory.classe == "355")
                        {
                            Memory.resistanceExplosion = Cure.obfuscate(int.Parse(parametres.Attributes["resistanceExplosion"].Value));
                            Memory.phoenix = Cure.obfuscate(int.Parse(parametres.Attributes["phoenix"].Value));
                            Memory.kamiKagutsuchi = Cure.obfuscate(int.Parse(parametres.Attributes["kamiKagutsuchi"].Value));
                        }
                        else
                        {
                            Memory.resistanceExplosion = Cure.obfuscate(0);
                            Memory.phoenix = Cure.obfuscate(0);
                            Memory.kamiKagutsuchi = Cure.obfuscate(0);
                        }

                        if (Memory.classe == "356")
                        {
                            Memory.transformationAqueuse = Cure.obfuscate(int.Parse(parametres.Attributes["transformationAqueuse"].Value));
                            Memory.vague = Cure.obfuscate(int.Parse(parametres.Attributes["vague"].Value));
                            Memory.kamiSusanoo = Cure.obfuscate(int.Parse(parametres.Attributes["kamiSusanoo"].Value));
                        }
                        else
                        {
                            Memory.transformationAqueuse = Cure.obfuscate(0);
                            Memory.vague = Cure.obfuscate(0);
                            Memory.kamiSusanoo = Cure.obfuscate(0);
                        }

                        if (Memory.classe == "357")
                        {
                            Memory.changerObjet = Cure.obfuscate(int.Parse(parametres.Attributes["changerObjet"].Value));
                            Memory.pieux = Cure.obfuscate(int.Parse(parametres.Attributes["pieux"].Value));
                            Memory.kamiSarutahiko = Cure.obfuscate(int.Parse(parametres.Attributes["kamiSarutahiko"].Value));
                        }
                        else
                        {
                            Memory.changerObjet = Cure.obfuscate(0);
                            Memory.pieux = Cure.obfuscate(0);
                            Memory.kamiSarutahiko = Cure.obfuscate(0);
                        }

                        if (Memory.classe == "358")
                        {
                            Memory.multishoot = Cure.obfuscate(int.Parse(parametres.Attributes["multishoot"].Value));
                            Memory.teleportation = Cure.obfuscate(int.Parse(parametres.Attributes["teleportation"].Value));
                            Memory.kamiRaijin = Cure.obfuscate(int.Parse(parametres.Attributes["kamiRaijin"].Value));
                        }
                        else
                        {
                            Memory.multishoot = Cure.obfuscate(0);
                            Memory.teleportation = Cure.obfuscate(0);
                            Memory.kamiRaijin = Cure.obfuscate(0);
                        }

                        if (Memory.classe == "359")
                        {
                            Memory.invisibleman = Cure.obfuscate(int.Parse(parametres.Attributes["invisibleman"].Value));
                            Memory.tornade = Cure.obfuscate(int.Parse(parametres.Attributes["tornade"].Value));
                            Memory.kamiFujin = Cure.obfuscate(int.Parse(parametres.Attributes["kamiFujin"].Value));
                        }
                        else
                        {
                            Memory.invisibleman = Cure.obfuscate(0);
                            Memory.tornade = Cure.obfuscate(0);
                            Memory.kamiFujin = Cure.obfuscate(0);
                        }

                        
                        // These skills, the grade and the two counters further down are read for
                        // every class.
                        Memory.kusanagi = Cure.obfuscate(int.Parse(parametres.Attributes["kusanagi"].Value));
                        Memory.acierRenforce = Cure.obfuscate(int.Parse(parametres.Attributes["acierRenforce"].Value));
                        Memory.chakraVie = Cure.obfuscate(int.Parse(parametres.Attributes["chakraVie"].Value));
                        Memory.grade = Cure.obfuscate(int.Parse(parametres.Attributes["grade"].Value));

                        Memory.masque = int.Parse(parametres.Attributes["masque"].Value);
                        Memory.costume = int.Parse(parametres.Attributes["costume"].Value);
                        Memory.couleurCostume = int.Parse(parametres.Attributes["couleurCostume"].Value);
                        Memory.detailCostume = int.Parse(parametres.Attributes["detailCostume"].Value);
                        Memory.couleurMasque = int.Parse(parametres.Attributes["couleurMasque"].Value);
                        Memory.detailMasque = int.Parse(parametres.Attributes["detailMasque"].Value);

                        Memory.assassinnat = Cure.obfuscate(int.Parse(parametres.Attributes["assassinnat"].Value));
                        Memory.course = Cure.obfuscate(int.Parse(parametres.Attributes["course"].Value));

                        // Set only after every account attribute has parsed. An exception anywhere
                        // above leaves it false.
                        this.isLoaded = true;
                    }
                    else
                    {
                        // A rejected login clears the submitted credentials, so OnGUI shows the
                        // form again once connect is cleared at the end.
                        loginInput = "";
                        pwdInput = "";
                    }

                    //On récupère les info génériques (textes et langues..)

                    //Liste des langues
                    XmlNode langues = xmlDoc.GetElementsByTagName("langue").Item(0);
                    // The first element named langue anywhere in the reply is used; each child
                    // supplies name and val attributes.
                    int ls = langues.ChildNodes.Count;

                    // Each list is emptied before refilling, so calling Login again never appends
                    // duplicates.
                    Memory.langues.RemoveRange(0, Memory.langues.Count);

                    for (int i = 0; i < ls; i++)
                    {
                        string[] langue = { 
                            langues.ChildNodes.Item(i).Attributes["name"].Value, 
                            langues.ChildNodes.Item(i).Attributes["val"].Value 
                        };

                        Memory.langues.Add(langue);
                    }
                    
                    //Liste des amis
                    XmlNode friends = xmlDoc.GetElementsByTagName("friends").Item(0);
                    // Friends are replaced by a new array sized to the child count, each name
                    // stored through Cure.toBase64.
                    ls = friends.ChildNodes.Count;

                    Memory.friends = new string[ls];
                    for (int i = 0; i < ls; i++)
                    {
                        Memory.friends[i] = Cure.toBase64(friends.ChildNodes.Item(i).InnerText);
                    }

                    //Liste des classe
                    XmlNode classe = xmlDoc.GetElementsByTagName("classe").Item(0);
                    ls = classe.ChildNodes.Count;

                    // Fills the list ShowClasse reads. Each child must carry name, val and ennemy
                    // attributes, or the attribute access throws.
                    Memory.classeLevel.RemoveRange(0, Memory.classeLevel.Count);

                    for (int i = 0; i < ls; i++)
                    {
                        string[] classes = { 
                                classe.ChildNodes.Item(i).Attributes["name"].Value, 
                                classe.ChildNodes.Item(i).Attributes["val"].Value,
                                classe.ChildNodes.Item(i).Attributes["ennemy"].Value
                            };

                        Memory.classeLevel.Add(classes);
                    }



                    //levelUp capacité et aptitude
                    XmlNode levelUp = xmlDoc.GetElementsByTagName("levelUp").Item(0);

                    // Only the first two children of levelUp are read: the first gives the
                    // capacity values and the second the aptitude values.
                    Memory.levelUpCapacite = int.Parse(levelUp.ChildNodes.Item(0).Attributes["val"].Value);
                    Memory.levelUpAptitude = int.Parse(levelUp.ChildNodes.Item(1).Attributes["val"].Value);
                    Memory.levelUpCapaciteD = int.Parse(levelUp.ChildNodes.Item(0).Attributes["depart"].Value);
                    Memory.levelUpAptitudeD = int.Parse(levelUp.ChildNodes.Item(1).Attributes["depart"].Value);


                    //Niveau d'expérience
                    XmlNode experience = xmlDoc.GetElementsByTagName("experience").Item(0);
                    ls = experience.ChildNodes.Count;

                    int iNiveau;
                    string iName;
                    int iValInt;
                    float iVal1;
                    float iVal2;
                    float iVal3;
                    float iVal4;
                    float iVal5;
                    int iChakra;
                    int iDegat;
                    Jutsu iJutsu;

                    // Each experience child becomes a Jutsu holding only its niveau, name and val,
                    // the last stored in val1.
                    Memory.experienceLevel.RemoveRange(0, Memory.experienceLevel.Count);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(experience.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iName = experience.ChildNodes.Item(i).Attributes["name"].Value;
                        iValInt = int.Parse(experience.ChildNodes.Item(i).Attributes["val"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.name = iName;
                        iJutsu.val1 = iValInt;

                        Memory.experienceLevel.Add(iJutsu);
                    }

                    //Noms des grades
                    XmlNode grade = xmlDoc.GetElementsByTagName("grade").Item(0);
                    ls = grade.ChildNodes.Count;

                    // gradeLevel is replaced by a new array, one name for each child, in document
                    // order.
                    Memory.gradeLevel = new string[ls];

                    for (int i = 0; i < ls; i++)
                    {
                        Memory.gradeLevel[i] = grade.ChildNodes.Item(i).Attributes["name"].Value;
                    }

                    //Forcelevel!
                    XmlNode forceL = xmlDoc.GetElementsByTagName("force").Item(0);
                    ls = forceL.ChildNodes.Count;

                    Memory.forceLevel.RemoveRange(0, Memory.forceLevel.Count);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(forceL.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // Decimal values arrive with "a" in place of the separator. It is replaced
                        // by Cure.Separator before float.Parse, which reads the number with the
                        // current culture.
                        iVal2 = float.Parse(forceL.ChildNodes.Item(i).Attributes["val"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.val2 = iVal2;

                        Memory.forceLevel.Add(iJutsu);
                    }

                    //vieLevel!
                    XmlNode vieL = xmlDoc.GetElementsByTagName("vie").Item(0);
                    ls = vieL.ChildNodes.Count;

                    Memory.vieLevel.RemoveRange(0, Memory.vieLevel.Count);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(vieL.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal2 = float.Parse(vieL.ChildNodes.Item(i).Attributes["val"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.val2 = iVal2;

                        Memory.vieLevel.Add(iJutsu);
                    }

                    //vitesseLevel!
                    XmlNode vitesseL = xmlDoc.GetElementsByTagName("vitesse").Item(0);
                    ls = vitesseL.ChildNodes.Count;

                    Memory.vitesseLevel.RemoveRange(0, Memory.vitesseLevel.Count);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(vitesseL.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal2 = float.Parse(vitesseL.ChildNodes.Item(i).Attributes["val"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.val2 = iVal2;

                        Memory.vitesseLevel.Add(iJutsu);
                    }

                    //chakraLevel!
                    XmlNode chakraL = xmlDoc.GetElementsByTagName("chakra").Item(0);
                    ls = chakraL.ChildNodes.Count;

                    Memory.chakraLevel.RemoveRange(0, Memory.chakraLevel.Count);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(chakraL.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal2 = float.Parse(chakraL.ChildNodes.Item(i).Attributes["val"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.val2 = iVal2;

                        Memory.chakraLevel.Add(iJutsu);
                    }

                    //marcher sur le mur!
                    XmlNode marcherMurL = xmlDoc.GetElementsByTagName("marcherMur").Item(0);
                    ls = marcherMurL.ChildNodes.Count;

                    // From this table on, index 0 of each list is a header built from the parent
                    // element's niveau and limit attributes. The per-level rows follow from index
                    // 1, so a table with 3 levels has 4 entries.
                    Memory.marcherMurLevel.RemoveRange(0, Memory.marcherMurLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(marcherMurL.Attributes["niveau"].Value);
                    iJutsu.limit = marcherMurL.Attributes["limit"].Value;
                    Memory.marcherMurLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(marcherMurL.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // Rows hold the chakra cost and a float last value.
                        iChakra = int.Parse(marcherMurL.ChildNodes.Item(i).Attributes["chakra"].Value);

                        iVal3 = float.Parse(marcherMurL.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.chakra = iChakra;
                        iJutsu.last = iVal3;

                        Memory.marcherMurLevel.Add(iJutsu);
                    }

                    //double saut!
                    XmlNode doubleSautL = xmlDoc.GetElementsByTagName("doubleSaut").Item(0);
                    ls = doubleSautL.ChildNodes.Count;

                    Memory.doubleSautLevel.RemoveRange(0, Memory.doubleSautLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(doubleSautL.Attributes["niveau"].Value);
                    iJutsu.limit = doubleSautL.Attributes["limit"].Value;
                    Memory.doubleSautLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(doubleSautL.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // Two floats per level are read here, saut1 and saut2.
                        iVal1 = float.Parse(doubleSautL.ChildNodes.Item(i).Attributes["saut1"].Value.Replace("a", Cure.Separator));
                        iVal2 = float.Parse(doubleSautL.ChildNodes.Item(i).Attributes["saut2"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.saut1 = iVal1;
                        iJutsu.saut2 = iVal2;

                        Memory.doubleSautLevel.Add(iJutsu);
                    }

                    //bouleElementaire!
                    XmlNode boule = xmlDoc.GetElementsByTagName("bouleElementaire").Item(0);
                    ls = boule.ChildNodes.Count;

                    Memory.bouleLevel.RemoveRange(0, Memory.bouleLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(boule.Attributes["niveau"].Value);
                    iJutsu.limit = boule.Attributes["limit"].Value;
                    Memory.bouleLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(boule.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iDegat = int.Parse(boule.ChildNodes.Item(i).Attributes["degat"].Value);
                        // The rayon attribute is stored in the Jutsu's rayon, next to the degat
                        // and chakra ints.
                        iVal1 = float.Parse(boule.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(boule.ChildNodes.Item(i).Attributes["chakra"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.degat = iDegat;
                        iJutsu.rayon = iVal1;
                        iJutsu.chakra = iChakra;

                        Memory.bouleLevel.Add(iJutsu);
                    }

                    //bouclierElementaire!
                    XmlNode bouclier = xmlDoc.GetElementsByTagName("bouclierElementaire").Item(0);
                    ls = bouclier.ChildNodes.Count;

                    Memory.bouclierLevel.RemoveRange(0, Memory.bouclierLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(bouclier.Attributes["niveau"].Value);
                    iJutsu.limit = bouclier.Attributes["limit"].Value;

                    Memory.bouclierLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(bouclier.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // The reduction attribute is stored in reduc and last in last, both as
                        // floats.
                        iVal2 = float.Parse(bouclier.ChildNodes.Item(i).Attributes["reduction"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(bouclier.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal3 = float.Parse(bouclier.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.reduc = iVal2;
                        iJutsu.chakra = iChakra;
                        iJutsu.last = iVal3;

                        Memory.bouclierLevel.Add(iJutsu);
                    }

                    //deflagrationElementaire!
                    XmlNode deflagration = xmlDoc.GetElementsByTagName("deflagrationElementaire").Item(0);
                    ls = deflagration.ChildNodes.Count;

                    Memory.deflagrationLevel.RemoveRange(0, Memory.deflagrationLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(deflagration.Attributes["niveau"].Value);
                    iJutsu.limit = deflagration.Attributes["limit"].Value;
                    Memory.deflagrationLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(deflagration.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iDegat = int.Parse(deflagration.ChildNodes.Item(i).Attributes["degat"].Value);
                        iVal1 = float.Parse(deflagration.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(deflagration.ChildNodes.Item(i).Attributes["chakra"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.degat = iDegat;
                        iJutsu.rayon = iVal1;
                        iJutsu.chakra = iChakra;

                        Memory.deflagrationLevel.Add(iJutsu);
                    }


                    //Kusangi!
                    XmlNode kusanagi = xmlDoc.GetElementsByTagName("kusanagi").Item(0);
                    ls = kusanagi.ChildNodes.Count;

                    Memory.kusanagiLevel.RemoveRange(0, Memory.kusanagiLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(kusanagi.Attributes["niveau"].Value);
                    iJutsu.limit = kusanagi.Attributes["limit"].Value;
                    Memory.kusanagiLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(kusanagi.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iDegat = int.Parse(kusanagi.ChildNodes.Item(i).Attributes["degat"].Value);
                        // Here the last attribute is read next to the degat and chakra ints.
                        iVal3 = float.Parse(kusanagi.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(kusanagi.ChildNodes.Item(i).Attributes["chakra"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.degat = iDegat;
                        iJutsu.last = iVal3;
                        iJutsu.chakra = iChakra;

                        Memory.kusanagiLevel.Add(iJutsu);
                    }

                    //acier renforce!
                    XmlNode acierR = xmlDoc.GetElementsByTagName("acierRenforce").Item(0);
                    ls = acierR.ChildNodes.Count;

                    Memory.acierRenforceLevel.RemoveRange(0, Memory.acierRenforceLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(acierR.Attributes["niveau"].Value);
                    iJutsu.limit = acierR.Attributes["limit"].Value;
                    Memory.acierRenforceLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(acierR.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // The degat attribute of this table is parsed as a float and stored in
                        // rayon, not in degat.
                        iVal1 = float.Parse(acierR.ChildNodes.Item(i).Attributes["degat"].Value.Replace("a", Cure.Separator));
                        iVal3 = float.Parse(acierR.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(acierR.ChildNodes.Item(i).Attributes["chakra"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.rayon = iVal1;
                        iJutsu.last = iVal3;
                        iJutsu.chakra = iChakra;

                        Memory.acierRenforceLevel.Add(iJutsu);
                    }

                    //chakra for life!
                    XmlNode chakraV = xmlDoc.GetElementsByTagName("chakraVie").Item(0);
                    ls = chakraV.ChildNodes.Count;

                    Memory.chakraVieLevel.RemoveRange(0, Memory.chakraVieLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(chakraV.Attributes["niveau"].Value);
                    iJutsu.limit = chakraV.Attributes["limit"].Value;
                    Memory.chakraVieLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(chakraV.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal3 = float.Parse(chakraV.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(chakraV.ChildNodes.Item(i).Attributes["chakra"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.last = iVal3;
                        iJutsu.chakra = iChakra;

                        Memory.chakraVieLevel.Add(iJutsu);
                    }


                    //changer d'objectif!
                    XmlNode changerO = xmlDoc.GetElementsByTagName("changerObjet").Item(0);
                    ls = changerO.ChildNodes.Count;

                    Memory.changerObjetLevel.RemoveRange(0, Memory.changerObjetLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(changerO.Attributes["niveau"].Value);
                    iJutsu.limit = changerO.Attributes["limit"].Value;
                    Memory.changerObjetLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(changerO.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // Rows carry only niveau and last; no chakra cost is read for this table.
                        iVal3 = float.Parse(changerO.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.last = iVal3;

                        Memory.changerObjetLevel.Add(iJutsu);
                    }

                    //multi shoot!
                    XmlNode multishoot = xmlDoc.GetElementsByTagName("multishoot").Item(0);
                    ls = multishoot.ChildNodes.Count;

                    Memory.multishootLevel.RemoveRange(0, Memory.multishootLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(multishoot.Attributes["niveau"].Value);
                    iJutsu.limit = multishoot.Attributes["limit"].Value;
                    Memory.multishootLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(multishoot.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // The speed attribute goes into speed.
                        iVal1 = float.Parse(multishoot.ChildNodes.Item(i).Attributes["speed"].Value.Replace("a", Cure.Separator));
                        iVal3 = float.Parse(multishoot.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(multishoot.ChildNodes.Item(i).Attributes["chakra"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.speed = iVal1;
                        iJutsu.last = iVal3;
                        iJutsu.chakra = iChakra;

                        Memory.multishootLevel.Add(iJutsu);
                    }


                    //invisible man!
                    XmlNode invisibleMan = xmlDoc.GetElementsByTagName("invisibleman").Item(0);
                    ls = invisibleMan.ChildNodes.Count;

                    Memory.invisiblemanLevel.RemoveRange(0, Memory.invisiblemanLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(invisibleMan.Attributes["niveau"].Value);
                    iJutsu.limit = invisibleMan.Attributes["limit"].Value;
                    Memory.invisiblemanLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(invisibleMan.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // The opacity attribute is stored in val2.
                        iVal2 = float.Parse(invisibleMan.ChildNodes.Item(i).Attributes["opacity"].Value.Replace("a", Cure.Separator));
                        iVal3 = float.Parse(invisibleMan.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.val2 = iVal2;
                        iJutsu.last = iVal3;

                        Memory.invisiblemanLevel.Add(iJutsu);
                    }


                    //resistanceExplosion!
                    XmlNode resistanceE = xmlDoc.GetElementsByTagName("resistanceExplosion").Item(0);
                    ls = resistanceE.ChildNodes.Count;

                    Memory.resistanceExplosionLevel.RemoveRange(0, Memory.resistanceExplosionLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(resistanceE.Attributes["niveau"].Value);
                    iJutsu.limit = resistanceE.Attributes["limit"].Value;
                    Memory.resistanceExplosionLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(resistanceE.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal2 = float.Parse(resistanceE.ChildNodes.Item(i).Attributes["reduction"].Value.Replace("a", Cure.Separator));
                        iVal3 = float.Parse(resistanceE.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.reduc = iVal2;
                        iJutsu.last = iVal3;

                        Memory.resistanceExplosionLevel.Add(iJutsu);
                    }


                    //transformationAqueuse!
                    XmlNode transformationA = xmlDoc.GetElementsByTagName("transformationAqueuse").Item(0);
                    ls = transformationA.ChildNodes.Count;

                    Memory.transformationAqueuseLevel.RemoveRange(0, Memory.transformationAqueuseLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(transformationA.Attributes["niveau"].Value);
                    iJutsu.limit = transformationA.Attributes["limit"].Value;
                    Memory.transformationAqueuseLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(transformationA.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal2 = float.Parse(transformationA.ChildNodes.Item(i).Attributes["reduction"].Value.Replace("a", Cure.Separator));
                        iVal3 = float.Parse(transformationA.ChildNodes.Item(i).Attributes["last"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.reduc = iVal2;
                        iJutsu.last = iVal3;

                        Memory.transformationAqueuseLevel.Add(iJutsu);
                    }


                    //phoenix!
                    XmlNode phoenix = xmlDoc.GetElementsByTagName("phoenix").Item(0);
                    ls = phoenix.ChildNodes.Count;

                    Memory.phoenixLevel.RemoveRange(0, Memory.phoenixLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(phoenix.Attributes["niveau"].Value);
                    iJutsu.limit = phoenix.Attributes["limit"].Value;
                    Memory.phoenixLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(phoenix.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iDegat = int.Parse(phoenix.ChildNodes.Item(i).Attributes["degat"].Value);
                        iVal1 = float.Parse(phoenix.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(phoenix.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal4 = float.Parse(phoenix.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.degat = iDegat;
                        iJutsu.rayon = iVal1;
                        iJutsu.chakra = iChakra;
                        iJutsu.distance = iVal4;

                        Memory.phoenixLevel.Add(iJutsu);
                    }


                    //vague!
                    XmlNode vague = xmlDoc.GetElementsByTagName("vague").Item(0);
                    ls = vague.ChildNodes.Count;

                    Memory.vagueLevel.RemoveRange(0, Memory.vagueLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(vague.Attributes["niveau"].Value);
                    iJutsu.limit = vague.Attributes["limit"].Value;
                    Memory.vagueLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(vague.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iDegat = int.Parse(vague.ChildNodes.Item(i).Attributes["degat"].Value);
                        // The temps attribute of vague is stored in speed.
                        iVal1 = float.Parse(vague.ChildNodes.Item(i).Attributes["temps"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(vague.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal4 = float.Parse(vague.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.degat = iDegat;
                        iJutsu.speed = iVal1;
                        iJutsu.chakra = iChakra;
                        iJutsu.distance = iVal4;

                        Memory.vagueLevel.Add(iJutsu);
                    }


                    //pieux!
                    XmlNode pieux = xmlDoc.GetElementsByTagName("pieux").Item(0);
                    ls = pieux.ChildNodes.Count;

                    Memory.pieuxLevel.RemoveRange(0, Memory.pieuxLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(pieux.Attributes["niveau"].Value);
                    iJutsu.limit = pieux.Attributes["limit"].Value;
                    Memory.pieuxLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(pieux.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iDegat = int.Parse(pieux.ChildNodes.Item(i).Attributes["degat"].Value);
                        iVal1 = float.Parse(pieux.ChildNodes.Item(i).Attributes["largeur"].Value.Replace("a", Cure.Separator));
                        iVal2 = float.Parse(pieux.ChildNodes.Item(i).Attributes["longueur"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(pieux.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal4 = float.Parse(pieux.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.degat = iDegat;
                        iJutsu.largeur = iVal1;
                        iJutsu.longueur = iVal2;
                        iJutsu.chakra = iChakra;
                        iJutsu.distance = iVal4;

                        Memory.pieuxLevel.Add(iJutsu);
                    }


                    //teleportation!
                    XmlNode teleport = xmlDoc.GetElementsByTagName("teleportation").Item(0);
                    ls = teleport.ChildNodes.Count;

                    Memory.teleportationLevel.RemoveRange(0, Memory.teleportationLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(teleport.Attributes["niveau"].Value);
                    iJutsu.limit = teleport.Attributes["limit"].Value;
                    Memory.teleportationLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(teleport.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iChakra = int.Parse(teleport.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal4 = float.Parse(teleport.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));
                        // The vie attribute is parsed as an int and stored in val1.
                        iDegat = int.Parse(teleport.ChildNodes.Item(i).Attributes["vie"].Value);

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.distance = iVal4;
                        iJutsu.val1 = iDegat;
                        iJutsu.chakra = iChakra;

                        Memory.teleportationLevel.Add(iJutsu);
                    }


                    //tornade
                    XmlNode tornade = xmlDoc.GetElementsByTagName("tornade").Item(0);
                    ls = tornade.ChildNodes.Count;

                    Memory.tornadeLevel.RemoveRange(0, Memory.tornadeLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(tornade.Attributes["niveau"].Value);
                    iJutsu.limit = tornade.Attributes["limit"].Value;
                    Memory.tornadeLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(tornade.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iDegat = int.Parse(tornade.ChildNodes.Item(i).Attributes["degat"].Value);
                        iVal4 = float.Parse(tornade.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(tornade.ChildNodes.Item(i).Attributes["chakra"].Value);
                        // The temps attribute of tornade goes into val2, while last is left unset.
                        iVal2 = float.Parse(tornade.ChildNodes.Item(i).Attributes["temps"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.degat = iDegat;
                        iJutsu.distance = iVal4;
                        iJutsu.chakra = iChakra;
                        iJutsu.val2 = iVal2;

                        Memory.tornadeLevel.Add(iJutsu);
                    }


                    //kamiRaijin
                    XmlNode raijin = xmlDoc.GetElementsByTagName("kamiRaijin").Item(0);
                    ls = raijin.ChildNodes.Count;

                    Memory.kamiRaijinLevel.RemoveRange(0, Memory.kamiRaijinLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(raijin.Attributes["niveau"].Value);
                    iJutsu.limit = raijin.Attributes["limit"].Value;
                    Memory.kamiRaijinLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(raijin.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // For the kami tables, effect goes into speed, temps into last, and rayon
                        // and distance keep their own fields.
                        iVal1 = float.Parse(raijin.ChildNodes.Item(i).Attributes["effect"].Value.Replace("a", Cure.Separator));
                        iVal2 = float.Parse(raijin.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iVal4 = float.Parse(raijin.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(raijin.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal3 = float.Parse(raijin.ChildNodes.Item(i).Attributes["temps"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.speed = iVal1;
                        iJutsu.rayon = iVal2;
                        iJutsu.distance = iVal4;
                        iJutsu.chakra = iChakra;
                        iJutsu.last = iVal3;

                        Memory.kamiRaijinLevel.Add(iJutsu);
                    }

                    //kamiSarutahiko
                    XmlNode kamiSarutahiko = xmlDoc.GetElementsByTagName("kamiSarutahiko").Item(0);
                    ls = kamiSarutahiko.ChildNodes.Count;

                    Memory.kamiSarutahikoLevel.RemoveRange(0, Memory.kamiSarutahikoLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(kamiSarutahiko.Attributes["niveau"].Value);
                    iJutsu.limit = kamiSarutahiko.Attributes["limit"].Value;
                    Memory.kamiSarutahikoLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(kamiSarutahiko.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal1 = float.Parse(kamiSarutahiko.ChildNodes.Item(i).Attributes["effect"].Value.Replace("a", Cure.Separator));
                        iVal2 = float.Parse(kamiSarutahiko.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iVal4 = float.Parse(kamiSarutahiko.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(kamiSarutahiko.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal3 = float.Parse(kamiSarutahiko.ChildNodes.Item(i).Attributes["temps"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.speed = iVal1;
                        iJutsu.rayon = iVal2;
                        iJutsu.distance = iVal4;
                        iJutsu.chakra = iChakra;
                        iJutsu.last = iVal3;

                        Memory.kamiSarutahikoLevel.Add(iJutsu);
                    }


                    //kamiFujin
                    XmlNode kamiFujin = xmlDoc.GetElementsByTagName("kamiFujin").Item(0);
                    ls = kamiFujin.ChildNodes.Count;

                    Memory.kamiFujinLevel.RemoveRange(0, Memory.kamiFujinLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(kamiFujin.Attributes["niveau"].Value);
                    iJutsu.limit = kamiFujin.Attributes["limit"].Value;
                    Memory.kamiFujinLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(kamiFujin.ChildNodes.Item(i).Attributes["niveau"].Value);
                        iVal4 = float.Parse(kamiFujin.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));
                        iVal2 = float.Parse(kamiFujin.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(kamiFujin.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal3 = float.Parse(kamiFujin.ChildNodes.Item(i).Attributes["temps"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.rayon = iVal2;
                        iJutsu.distance = iVal4;
                        iJutsu.chakra = iChakra;
                        iJutsu.last = iVal3;

                        Memory.kamiFujinLevel.Add(iJutsu);
                    }


                    //kamiSusanoo
                    XmlNode kamiSusanoo = xmlDoc.GetElementsByTagName("kamiSusanoo").Item(0);
                    ls = kamiSusanoo.ChildNodes.Count;

                    Memory.kamiSusanooLevel.RemoveRange(0, Memory.kamiSusanooLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(kamiSusanoo.Attributes["niveau"].Value);
                    iJutsu.limit = kamiSusanoo.Attributes["limit"].Value;
                    Memory.kamiSusanooLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(kamiSusanoo.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // Unlike the other kami tables, effect is parsed as an int and stored in
                        // val1.
                        iValInt = int.Parse(kamiSusanoo.ChildNodes.Item(i).Attributes["effect"].Value);
                        iVal2 = float.Parse(kamiSusanoo.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iVal4 = float.Parse(kamiSusanoo.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(kamiSusanoo.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal3 = float.Parse(kamiSusanoo.ChildNodes.Item(i).Attributes["temps"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.val1 = iValInt;
                        iJutsu.rayon = iVal2;
                        iJutsu.distance = iVal4;
                        iJutsu.chakra = iChakra;
                        iJutsu.last = iVal3;

                        Memory.kamiSusanooLevel.Add(iJutsu);
                    }


                    //kamiKagutsuchi
                    XmlNode kamiKagutsuchi = xmlDoc.GetElementsByTagName("kamiKagutsuchi").Item(0);
                    ls = kamiKagutsuchi.ChildNodes.Count;

                    Memory.kamiKagutsuchiLevel.RemoveRange(0, Memory.kamiKagutsuchiLevel.Count);

                    iJutsu = new Jutsu();
                    iJutsu.niveau = int.Parse(kamiKagutsuchi.Attributes["niveau"].Value);
                    iJutsu.limit = kamiKagutsuchi.Attributes["limit"].Value;
                    Memory.kamiKagutsuchiLevel.Add(iJutsu);

                    for (int i = 0; i < ls; i++)
                    {
                        iNiveau = int.Parse(kamiKagutsuchi.ChildNodes.Item(i).Attributes["niveau"].Value);
                        // Here effect goes into reduc and temps into last, with rayon and distance
                        // in their own fields.
                        iVal2 = float.Parse(kamiKagutsuchi.ChildNodes.Item(i).Attributes["effect"].Value.Replace("a", Cure.Separator));
                        iVal3 = float.Parse(kamiKagutsuchi.ChildNodes.Item(i).Attributes["rayon"].Value.Replace("a", Cure.Separator));
                        iVal4 = float.Parse(kamiKagutsuchi.ChildNodes.Item(i).Attributes["distance"].Value.Replace("a", Cure.Separator));
                        iChakra = int.Parse(kamiKagutsuchi.ChildNodes.Item(i).Attributes["chakra"].Value);
                        iVal5 = float.Parse(kamiKagutsuchi.ChildNodes.Item(i).Attributes["temps"].Value.Replace("a", Cure.Separator));

                        iJutsu = new Jutsu();

                        iJutsu.niveau = iNiveau;
                        iJutsu.reduc = iVal2;
                        iJutsu.rayon = iVal3;
                        iJutsu.distance = iVal4;
                        iJutsu.chakra = iChakra;
                        iJutsu.last = iVal5;

                        Memory.kamiKagutsuchiLevel.Add(iJutsu);
                    }

                    //Carte
                    XmlNode map = xmlDoc.GetElementsByTagName("map").Item(0);
                    ls = map.ChildNodes.Count;

                    // The four map arrays are parallel and indexed alike: numeric name, the
                    // element's inner text as an int, the url string, and a ctf flag that is true
                    // only for "1".
                    Memory.map = new int[ls];
                    Memory.mapE = new int[ls];
                    Memory.mapS = new string[ls];
                    Memory.mapCTF = new bool[ls];
                    for (int i = 0; i < ls; i++)
                    {
                        Memory.map[i] = int.Parse(map.ChildNodes.Item(i).Attributes["name"].Value);
                        Memory.mapE[i] = int.Parse(map.ChildNodes.Item(i).InnerText);
                        Memory.mapS[i] = map.ChildNodes.Item(i).Attributes["url"].Value;
                        Memory.mapCTF[i] = map.ChildNodes.Item(i).Attributes["ctf"].Value == "1";
                    }

                    // Texts are reloaded last, so they come in the language just read into
                    // Memory.langue.
                    Memory.DoCoroutine(Memory.getTexte()); //On démarre le chargement des textes
                }
                catch (Exception ex)
                {
                    // Any parse failure clears the submitted credentials and is only logged, so
                    // the form returns without a message to the player.
                    loginInput = "";
                    pwdInput = "";

                    Debug.Log(ex);
                }
            }
            else
            {
                loginInput = "";
                pwdInput = "";
            }
        }
        else
        {
            // A request that did not succeed is treated like a rejection.
            loginInput = "";
            pwdInput = "";
        }

        // Runs on every path, success or failure, once parsing is done.
        www.Dispose();

        // The password field is always emptied, and both flags are cleared last, so LateUpdate may
        // start a new attempt only once this coroutine has fully finished.
        pwdField = "";
        connect = false;
        connecting = false;
    }

    /// <summary>
    /// Play l'intro
    /// </summary>
    public virtual void PlayIntro()
    {
        // TimeStart is 0 until the animation is first started below, so the scrolling text is
        // skipped on that first call.
        if (TimeStart > 0)
        {
            float w = 600;

            // The text block is measured at 600 px wide so it is laid out at its full height.
            float heightDialog = introStyle.CalcHeight(new GUIContent(Memory._TEXTES[293]), w);

            //on débute la scroll
            float Positiony = (1 - (Time.time - TimeStart) / 11) * heightDialog;


            // The text starts one block-height below the top and rises by one block-height per 11
            // seconds of Time.time. With heightDialog 800, it is at y 800 at start, 400 after 5.5
            // s and 0 after 11 s. The logo follows 30 px under the text.
            GUI.Label(new Rect((maxWidth - w) / 2, Positiony, w, heightDialog), Memory._TEXTES[293], introStyle);
            GUI.Label(new Rect((maxWidth - 256) / 2, Positiony + heightDialog + 30, 256, 256), new GUIContent(logo, ""), new GUIStyle());

        }


        // Whenever the parent's Animation is not playing, it is played again and TimeStart is
        // reset, which restarts the scroll.
        if (!transform.parent.GetComponent<Animation>().isPlaying)
        {
            // Slows the game to 0.7 during the intro; Time.time is scaled, so the timings here
            // stretch in real time.
            Time.timeScale = 0.7f;


            transform.parent.GetComponent<Animation>().Play();
            TimeStart = Time.time;
        }
        else
        {
            // The intro ends after 22 s of scaled time, about 31.4 real seconds at 0.7, or when
            // the skip button is pressed. Either way the time scale goes back to 1 and the page
            // becomes MainMenu.
            if (Time.time > TimeStart + 22 || GUI.Button(new Rect(10, maxHeight - 57, 141, 47), Memory._TEXTES[313], passerStyle))
            {
                Time.timeScale = 1;
                Memory.CurrentPage = Page.MainMenu;
            }
        }
    }

    /// <summary>
    /// Commence une page
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public virtual void BeginPage(float width, float height)
    {
        // Opens a GUILayout area centred horizontally at y 100; with maxWidth 1920 and width 400
        // it starts at x 760. Every call must be matched by EndPage on the same OnGUI pass.
        GUILayout.BeginArea(new Rect((maxWidth - (width)) / 2, 100, width, height));
    }

    /// <summary>
    /// Clos une page
    /// </summary>
    public virtual void EndPage()
    {
        // Closes the area opened by BeginPage.
        GUILayout.EndArea();
    }



    /// <summary>
    /// Démarage du jeu
    /// </summary>
    public virtual void StartGame()
    {
        // Called at the end of Start's loading. NextCamera stays off until the MainMenu fade
        // finishes, and the page starts at Connect.
        NextCamera.SetActive(false);
        Memory.CurrentPage = Page.Connect;
    }
}
