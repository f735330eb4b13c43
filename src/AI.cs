/*
 * Drives a computer-controlled fighter by turning its decisions into the same key presses and look
 * angles that a player's FPSParams receives. Start is a coroutine: it waits for the local player,
 * then scales this bot's ranges, stats and jutsu levels from the player's level and picks a random
 * name and look. Each FixedUpdate chooses between chasing, patrolling and shooting. CanSeeTarget
 * and CanHearTarget set the destination; on the solo map a NavMesh path gives the next corner, and
 * elsewhere a two-point back-and-forth does; changeArme picks a weapon while firing. Every
 * decision is pushed to FPSParams as go/stop calls plus one AddTick per step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AI : MonoBehaviour{
    /// <summary>
    /// The defaults of shootRange, attackRange, shootAngle and patrolSize are overwritten in Start
    /// once the player's level is known.
    /// </summary>
    private float shootRange = 50f;
    private float attackRange = 200f;
    /// <summary>
    /// Splits melee from throwing in changeArme; while firing, the bot only keeps walking toward
    /// its corner when the target is farther than this.
    /// </summary>
    private float epeeRange = 20f;
    private float shootAngle = 180f;
    private float patrolSize = 200f; // Taille du champ dans lequel il patrol
    /// <summary>
    /// Used by changeArme to force the sword and by CanSeeTarget to detect the player at any angle.
    /// </summary>
    private float dontComeCloserRange = 4f; // Il arrete de venir plus pres que 4 mètres
    /// <summary>
    /// Horizontal distance at which a path corner counts as reached; Start lowers it to 1 on the
    /// tutorial map.
    /// </summary>
    private float navmeshProx = 3f;
    /// <summary>
    /// Input flags, each 0 or 1, rebuilt every FixedUpdate and turned into FPSParams go/stop calls;
    /// only droite and gauche keep their value between steps, to hold a strafing side.
    /// </summary>
    private int droite = 0;
    private int gauche = 0;
    private int avancer = 0;
    private int reculer= 0;
    private int sauter= 0;
    private int tirer= 0;
    private int tirersecondaire= 0;
    /// <summary>
    /// Yaw and pitch in degrees, taken from quaternionX and quaternionY and passed to AddTick.
    /// </summary>
    private float rotationX= 0f;
    private float rotationY= 0f;
    /// <summary>
    /// Time at which the strafing side next flips while firing.
    /// </summary>
    private float timeChangerDirection= 0f;
    /// <summary>
    /// Point the bot heads for: the player's position once detected, otherwise a random patrol
    /// point around initPosition.
    /// </summary>
    private Vector3 destination = Vector3.zero;
    bool isMapSolo;
    bool isMapTutoriel;
    private Quaternion quaternionX = Quaternion.identity;
    private Quaternion quaternionY = Quaternion.identity;
    private Vector3 direction = Vector3.zero;
    private Vector3 target_position = Vector3.zero;
    private RaycastHit hit;
    private float target_distance = 0f;
    private float target_invisibilite = 0f;
    /// <summary>
    /// Stall detection state: distance_time is the next check, distance_last the position at the
    /// previous check, distance_notMove the count of checks where the bot barely moved.
    /// </summary>
    private float distance_time = 0f;
    private int distance_notMove = 0;
    private Vector3 distance_last = Vector3.zero;
    /// <summary>
    /// When this time passes on the solo map a new random destination is chosen; it is pushed 30
    /// seconds ahead on detection or a new path, and set to 0 to force a new pick at once.
    /// </summary>
    private float destinationTime = 0f;
    private Transform thisTransform;
    private CapsuleCollider target_collider;

    public Transform target;
    public LayerMask layerMask;
    private FPSParams target_FPSParams;

    [System.NonSerialized]
    public Vector3 initPosition;
    private float TimeChangeArme;
    
    [System.NonSerialized]
    public bool isMission = false;
    private FPSParams FPSParams;
    /// <summary>
    /// Earliest time a new NavMesh path may be computed: 2 seconds after a success, 0.2 seconds
    /// after a failed CalculatePath.
    /// </summary>
    private float lastNavmeshCalculation = 0f;
    private UnityEngine.AI.NavMeshPath navmeshPath;
    private UnityEngine.AI.NavMeshHit navmeshHit;
    /// <summary>
    /// Path corners being followed, with navmeshCurrent as the index of the next one; an empty
    /// array means a path must be built.
    /// </summary>
    private Vector3[] navmeshPositions;
    private int navmeshCurrent = 0;
    /// <summary>
    /// Distance to the current corner at the previous step, compared with the new one to detect
    /// walking without progress.
    /// </summary>
    private float navmeshLastProx = 0f;
    private float navmeshCurrentProx= 0f;
    [System.NonSerialized]
    public bool wakeUp;
    [System.NonSerialized]
    public float modificateur = 1f;

    /// <summary>
    /// Startup coroutine: it yields frame by frame until the player exists and reports
    /// isInstantiate, then fills this bot's FPSParams and ends by starting FPSParams.OnInstantiate.
    /// </summary>
    public virtual System.Collections.IEnumerator Start(){
        thisTransform = transform;
        this.FPSParams = GetComponent("FPSParams") as FPSParams;
        navmeshPath = new UnityEngine.AI.NavMeshPath();
        navmeshPositions = new Vector3[0];
        destination = GetRandomDestination();
        initPosition = thisTransform.position;
        isMapSolo = Memory.Map == Memory.MapSolo;
        isMapTutoriel = Memory.carte == 4;
        if (isMapTutoriel){
            navmeshProx = 1;
            isMission = true;
        }
        int i = 0;
        while (!Memory.PlayerOrigine){ // On attend que le player soit instantiate
            yield return null;
        }
        
        // The aim point is the child "Run" of the player; FixedUpdate raises it by half the
        // player's capsule height.
        target = Memory.PlayerOrigine.transform.Find("Run");
        target_FPSParams = Memory.PlayerOrigine.GetComponent("FPSParams") as FPSParams;
        while (!target_FPSParams.isInstantiate){
            yield return null;
        }
        target_collider = Memory.PlayerOrigine.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
        // The player's invisibility value is read once here; later changes are not seen by
        // CanSeeTarget.
        target_invisibilite = target_FPSParams.invisibleManFinal.val2;


        // Example on the solo map with niveau 30: shootRange 31, attackRange max(25, 102.3) =
        // 102.3, shootAngle 93, patrolSize 155; off the solo map shootRange is 40 and attackRange
        // 45.
        var niveauJoueur = Calculate.GetNiveau(System.Convert.ToDouble(Cure.decryptAES(Memory.xp)),(int) Cure.deObfuscate(Memory.grade));
        shootRange = Mathf.Max(20,isMapSolo ? (niveauJoueur.niveau+1) : 40);
        attackRange = Mathf.Max(25f,isMapSolo ? 3.3f *(niveauJoueur.niveau+1) : 45);
        shootAngle = Mathf.Max(50,3*(niveauJoueur.niveau+1));
        patrolSize = Mathf.Max(40, 5*(niveauJoueur.niveau+1));
        
        // The bot's level is the player's level minus one when above 1: player level 5 gives 4,
        // and level 1 stays 1.
        FPSParams.niveau = Cure.obfuscate(Calculate.GetNiveau(System.Convert.ToDouble(Cure.decryptAES(Memory.xp)),(int) Cure.deObfuscate(Memory.grade)).niveau) ;
        if (Cure.deObfuscate(FPSParams.niveau) > 1) {
            FPSParams.niveau = Cure.obfuscate(Cure.deObfuscate(FPSParams.niveau) - 1);
        }
        // pointsCapacite and pointsAptitude are ints, so the divisions by 4 and 7 below are integer
        // divisions done before modificateur is applied. Example: pointsCapacite=10 gives
        // 2*modificateur, not 2.5*modificateur.
        int pointsCapacite = (int)(Memory.levelUpCapaciteD + Memory.levelUpCapacite *Cure.deObfuscate(FPSParams.niveau));
        int pointsAptitude =  (int)(Memory.levelUpAptitudeD + Memory.levelUpAptitude* Cure.deObfuscate(FPSParams.niveau));
        FPSParams.classeFinal = Calculate.GetEnnemyClasse(Memory.classe);
        // The four base stats each get the same quarter of pointsCapacite, rounded after
        // modificateur is applied.
        FPSParams.force = Cure.obfuscate(Mathf.Round(pointsCapacite/4*modificateur))  ;
        FPSParams.vitesse =  Cure.obfuscate(Mathf.Round(pointsCapacite/4* modificateur)) ;
        FPSParams.vie = Cure.obfuscate(Mathf.Round(pointsCapacite/4* modificateur)) ;
        FPSParams.chakra = Cure.obfuscate(Mathf.Round(pointsCapacite/4* modificateur));
        FPSParams.grade = Memory.grade;

        FPSParams.deflagration =  Cure.obfuscate(0);
        FPSParams.bouclier =  Cure.obfuscate(0);
        FPSParams.boule =  Cure.obfuscate(0);
        FPSParams.doubleSaut =  Cure.obfuscate(0);
        FPSParams.marcherMur =  Cure.obfuscate(0);
        FPSParams.kusanagi =  Cure.obfuscate(0);
        FPSParams.acierRenforce =  Cure.obfuscate(0);
        FPSParams.chakraVie =  Cure.obfuscate(0);
        FPSParams.resistanceExplosion =  Cure.obfuscate(0);
        FPSParams.phoenix =  Cure.obfuscate(0);
        FPSParams.transformationAqueuse =  Cure.obfuscate(0);
        FPSParams.vague =  Cure.obfuscate(0);
        FPSParams.changerObjet =  Cure.obfuscate(0);
        FPSParams.pieux =  Cure.obfuscate(0);
        FPSParams.multishoot =  Cure.obfuscate(0);
        FPSParams.teleportation =  Cure.obfuscate(0);
        FPSParams.invisibleman =  Cure.obfuscate(0);
        FPSParams.tornade =  Cure.obfuscate(0);
        FPSParams.kamiRaijin =  Cure.obfuscate(0);
        FPSParams.kamiSarutahiko =  Cure.obfuscate(0);
        FPSParams.kamiFujin =  Cure.obfuscate(0);
        FPSParams.kamiSusanoo =  Cure.obfuscate(0);
        FPSParams.kamiKagutsuchi =  Cure.obfuscate(0);
        // Each jutsu is given pointsAptitude/7 scaled by modificateur when the bot's level reaches
        // niveau of the first entry of that jutsu's level table; otherwise it stays 0 as set
        // above.
        Jutsu j = null;
        j = Memory.marcherMurLevel[0];
        if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
            FPSParams.marcherMur = Cure.obfuscate(Mathf.Round(pointsAptitude/7*modificateur));
        } else {
        j = Memory.doubleSautLevel[0];
        }
        if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
            FPSParams.doubleSaut = Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
        }
        j = Memory.bouleLevel[0];
        if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
            FPSParams.boule = Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
        }
        j = Memory.bouclierLevel[0];
        if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
            FPSParams.bouclier =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
        }
        j = Memory.deflagrationLevel[0];
        if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
            FPSParams.deflagration = Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
        }
        
        // Only the pair of jutsus matching the class code in classeFinal[1] can be given; any
        // other code leaves them all at 0, and the kami jutsus are never raised.
        switch (FPSParams.classeFinal[1])
        {
            case "355" :
                j = Memory.resistanceExplosionLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.resistanceExplosion =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                j = Memory.phoenixLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.phoenix =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                break;
            case "356" :
                j = Memory.transformationAqueuseLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.transformationAqueuse =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                j = Memory.vagueLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.vague =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                break;
            case "357" :
                j = Memory.changerObjetLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.changerObjet =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                j = Memory.pieuxLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.pieux =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                break;
            case "358" :
                j = Memory.multishootLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.multishoot = Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                j = Memory.teleportationLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.teleportation =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                break;
            case "359" :
                j = Memory.invisiblemanLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.invisibleman =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                j = Memory.tornadeLevel[0];
                if (Cure.deObfuscate(FPSParams.niveau) >= j.niveau) {
                    FPSParams.tornade =  Cure.obfuscate(Mathf.Round(pointsAptitude/7* modificateur));
                }
                break;
        }
        // Random.value above 0.7 gives "F", so about 30% of bots are female.
        FPSParams.sexe = Random.value>0.7f ? "F" : "H" ;
        // The id is 10000 plus Memory.maxid plus the number left in the object name after removing
        // "IA": a bot named "IA3" with maxid 50 gets 10053; int.Parse throws if the rest is not an
        // integer.
        FPSParams.id = Cure.obfuscate(10000 + Cure.deObfuscate(Memory.maxid) + int.Parse(this.gameObject.name.Replace("IA", "")));
            bool recommencer = true;
        // The loop rerolls the name while it is empty; a name matching a login among the first
        // NumJoueur scoreboard entries is emptied again.
        while (recommencer && this.FPSParams.login == ""){
            if (this.FPSParams.sexe == "H"){
                // The index is Random.value times (Length - 1), rounded: with 10 names it falls in
                // 0 to 9.
                i = Mathf.Max(0, Mathf.RoundToInt(Random.value*(Memory.PrenomJaponaisH.Length-1 )));
                this.FPSParams.login = Cure.toBase64(Memory.PrenomJaponaisH[i]);
            }else{
                i = Mathf.Max(0, Mathf.RoundToInt(Random.value*(Memory.PrenomJaponaisF.Length-1 )));
                this.FPSParams.login = Cure.toBase64(Memory.PrenomJaponaisF[i]);
            }
            if (this.FPSParams.login != ""){
                recommencer = false;
                i = 0; 
                for(; !recommencer && i < Memory.NumJoueur ; i++){//Verifie que le login n'existe pas déjà
                    if (Memory.ScoreBoard[i].login == this.FPSParams.login){
                        recommencer = true;
                        this.FPSParams.login = "";
                    }
                }
            }
        } 
        // These zeros stay in place if the skin lookup below throws partway through.
        FPSParams.couleurCostume = 0;
        FPSParams.detailCostume = 0;
        FPSParams.masque = 0;
        FPSParams.couleurMasque = 0;
        FPSParams.detailMasque = 0;
        // Each skin entry is an object array whose items 2 and 3 are lists of colours and details;
        // any exception while reading them is logged and the rest of Start still runs.
        try{
            object[] skin = null;
            if (this.FPSParams.sexe == "H"){
                FPSParams.costume = Mathf.Max(0, Random.Range(0, Memory.skinsH.Count-1));
                skin = Memory.skinsH[this.FPSParams.costume] as object[];
            }else{
                FPSParams.costume = Mathf.Max(0, Random.Range(0, Memory.skinsF.Count-1));
                skin = Memory.skinsF[this.FPSParams.costume] as object[];
            }
            System.Collections.Generic.List<object> data = skin[2] as System.Collections.Generic.List<object>;
            FPSParams.couleurCostume = Mathf.Max(0, Random.Range(0, data.Count-1));
            data = skin[3] as System.Collections.Generic.List<object>;
            FPSParams.detailCostume = Mathf.Max(0, Random.Range(0, data.Count-1));
            if (this.FPSParams.sexe == "H"){
                FPSParams.masque = Mathf.Max(0, Random.Range(0, Memory.masquesH.Count-1));
                skin = Memory.masquesH[this.FPSParams.masque] as object[];
            }else{
                FPSParams.masque = Mathf.Max(0, Random.Range(0, Memory.masquesF.Count-1));
                skin = Memory.masquesF[this.FPSParams.masque] as object[];
            }
            data = skin[2] as System.Collections.Generic.List<object>;
            FPSParams.couleurMasque = Mathf.Max(0, Random.Range(0, data.Count-1));
            data = skin[3] as System.Collections.Generic.List<object>;
            FPSParams.detailMasque = Mathf.Max(0, Random.Range(0, data.Count-1));
        }catch(System.Exception error){
            Debug.Log(error) ;
        }
        StartCoroutine(FPSParams.OnInstantiate());
    }
    
    /// <summary>
    /// Runs once per physics step and does nothing until the player exists and this bot's FPSParams
    /// reports isInstantiate.
    /// </summary>
    public virtual void FixedUpdate () {
        if (!Memory.PlayerOrigine || !FPSParams.isInstantiate){
            return;
        }
        quaternionX = Quaternion.identity;
        quaternionY = Quaternion.identity;
        direction = Vector3.zero;
        // Without a target or its collider the aim point is placed at 10000 on each axis, so every
        // range check fails.
        target_position = target && target_collider ? target.position + target.up*target_collider.height/2 : new Vector3(10000,10000,10000);
        // target_distance is horizontal only; the 3D distance is used just for the aim lift below.
        target_distance = DestinationDistance(true);

        tirer = 0;
        tirersecondaire = 0;
        avancer = 0;
        reculer = 0;
        sauter = 0;
        // Seeing the player also allows firing; hearing only changes the destination.
        if (CanSeeTarget()){//Le player est détecté
            destination = target_position;
            destinationTime = Time.time+30;
            // Clearing the path on the solo map makes the block below compute a new one toward the
            // player in the same step, at most once per recalculation delay.
            if (isMapSolo && lastNavmeshCalculation<Time.time ){
                navmeshPositions = new Vector3[0];
            }
            // Firing needs a clear line to the player, the target inside both attackRange and
            // shootRange, and the angle from forward within shootAngle.
            if (DirectTarget() && target_distance < attackRange && Vector3.Angle(destination - thisTransform.position, thisTransform.TransformDirection(Vector3.forward)) <= shootAngle && target_distance < shootRange){ // player visible
                tirer = 1;
                // The weapon is reconsidered at most once per second while firing.
                if (TimeChangeArme < Time.time){
                    TimeChangeArme = Time.time+1;
                    changeArme(target_distance);
                }
            }
        }else if (CanHearTarget()){//Le player est détecté
            destination = target_position;
            destinationTime = Time.time+30;
            if (isMapSolo && lastNavmeshCalculation<Time.time ){
                navmeshPositions = new Vector3[0];
            }     
        }
        
        float rand;
        // Movement runs when not firing, or when firing with the sword so the bot can close in.
        if (tirer == 0 || FPSParams.ArmeActuelle == "Epee"){
            if (isMapSolo){

                // Every 0.2 seconds the position is compared with the last check; a move under 0.1
                // counts as a stall.
                if (distance_time < Time.time){
                    if (distance_last == Vector3.zero){
                        distance_last = thisTransform.position;
                    }
                    if ((thisTransform.position - distance_last).magnitude < 0.1f){
                        distance_notMove ++;
                        // A stalled bot that owns wall walking turns it on and starts counting
                        // again.
                        if (Cure.deObfuscate(FPSParams.marcherMur) > 0 && !FPSParams.marcherMurActif){
                            FPSParams.MarcherMur(!FPSParams.marcherMurActif);
                            distance_notMove = 0;
                        }
                        // After five stalled checks the destination deadline is cleared, so a new
                        // random destination is picked.
                        if (distance_notMove >= 5){
                            destinationTime = 0;
                            distance_notMove = 0;
                        }
                        
                    }
                    distance_time = Time.time+0.2f;
                    distance_last = thisTransform.position;
                }

                // A new destination is only taken when a path may be computed, so the old path is
                // not dropped without a replacement.
                if (destinationTime < Time.time && lastNavmeshCalculation<Time.time){
                    destination = GetRandomDestination();
                    navmeshPositions = new Vector3[0];
                }

 
                // Both ends are snapped to the NavMesh within 50 units and clamped inside the
                // terrain before CalculatePath.
                if (navmeshPositions.Length == 0 && lastNavmeshCalculation<Time.time){

                    var p = thisTransform.position;
                    UnityEngine.AI.NavMesh.SamplePosition(p, out navmeshHit, 50f, -1);
                    if (navmeshHit.hit){
                       p = ClampPosition(navmeshHit.position);
                    }
                    UnityEngine.AI.NavMesh.SamplePosition(destination, out navmeshHit, 50f, -1);
                    if (navmeshHit.hit){
                        destination = ClampPosition(navmeshHit.position);
                        if (UnityEngine.AI.NavMesh.CalculatePath(p, destination, -1, navmeshPath)) {
                            lastNavmeshCalculation = Time.time+2;
                            // Partial paths are kept, so the bot walks as far as the NavMesh
                            // allows.
                            if (navmeshPath.status != UnityEngine.AI.NavMeshPathStatus.PathInvalid){
                                navmeshPositions = navmeshPath.corners;
                                navmeshCurrent = 0;
                                destinationTime = Time.time+30;
                            }
                        }else{
                            lastNavmeshCalculation = Time.time+0.2f;
                        }
                    }else{//Impossible de trouver un chemin
                        // When the destination has no NavMesh point nearby, the deadline is
                        // cleared so another random destination is tried.
                        destinationTime = 0;
                    }
                }
            }else{
                // Off the solo map the bot patrols between two points 7 units to either side of
                // initPosition, along its right vector when the points were made; the modulo sends
                // it back to the first point after the second.
                if (navmeshPositions.Length == 0){
                    navmeshPositions =  new Vector3[2];
                    navmeshPositions[0] = initPosition + thisTransform.right*7;
                    navmeshPositions[1] = initPosition - thisTransform.right*7;
                }
                navmeshCurrent %= navmeshPositions.Length;
            }
            if (navmeshPositions.Length != 0){
                if (navmeshCurrent < navmeshPositions.Length ){
                    navmeshCurrentProx = (new Vector2(thisTransform.position.x, thisTransform.position.z) - new Vector2(navmeshPositions[navmeshCurrent].x, navmeshPositions[navmeshCurrent].z)).magnitude;
                    // The bot moves to the next corner once it is within navmeshProx horizontally,
                    // or, outside the tutorial, once its distance stops changing by more than 0.01
                    // between steps while it walks forward (not while it turns on the spot).
                    if (navmeshCurrentProx < navmeshProx || (!isMapTutoriel && FPSParams.keyFront == 1 && Mathf.Abs(navmeshCurrentProx - navmeshLastProx) < 0.01f)){
                        navmeshCurrent++;
                        navmeshCurrentProx = 0;
                    }
                    navmeshLastProx = navmeshCurrentProx;
                }
                if (navmeshCurrent < navmeshPositions.Length){
                    // The direction is expressed in the bot's local space, so its z sign tells
                    // whether the corner lies ahead.
                    if (tirer == 0 || (tirer == 1 && target_distance > epeeRange)){
                        direction = thisTransform.InverseTransformDirection((navmeshPositions[navmeshCurrent]-thisTransform.position).normalized).normalized;
                    }
                    if (tirer == 0){
                        // The yaw faces the corner, so the bot turns toward it while walking.
                        quaternionX = Quaternion.LookRotation(navmeshPositions[navmeshCurrent]-thisTransform.position);
                        // The pitch uses the reversed vector, the same convention as the aiming while
                        // firing below.
                        quaternionY = Quaternion.LookRotation( thisTransform.position - navmeshPositions[navmeshCurrent]);                                 
                    }
                }else{
                    // Past the last corner the deadline is cleared, so a new destination is chosen
                    // on the solo map.
                    destinationTime = 0;
                }
            }

            

        }


        // A random jump on about 1% of steps, raised to about 4% while firing; on the tutorial map
        // rand is 0 and the bot never jumps here.
        rand = isMapTutoriel ? 0 : Random.value; //Evite qu'il reste bloqué
        if (rand > 0.99){
            sauter = 1;
        }
        if (tirer == 1){
            // The aim lifts the vertical component by the 3D distance divided by forceFinal,
            // halved, times 3 for Shuriken or 1.3 otherwise: distance 30 with forceFinal 10 and a
            // Kunai gives 30/10/2*1.3 = 1.95.
            quaternionY = Quaternion.LookRotation(thisTransform.position - target_position +Vector3.up*(DestinationDistance(false)/FPSParams.forceFinal)/2*(FPSParams.ArmeActuelle == "Shuriken" ? 3 : 1.3f ));
            quaternionX = Quaternion.LookRotation(target_position - thisTransform.position);
            if (!isMapTutoriel){
                if (rand > 0.96){
                    sauter = 1;
                }
                // While firing outside the tutorial, the strafing side is chosen at random the
                // first time, then flips every 0.5 to 2.5 seconds.
                if (timeChangerDirection < Time.time){
                    timeChangerDirection = Time.time+Random.value*2+0.5f;
                    if (droite == 0 && gauche == 0){
                        droite = Random.value>0.5f ? 1 : 0;
                        gauche = droite == 0 ? 1 : 0 ;
                    }else{
                        droite = droite == 1 ? 0 : 1;
                        gauche = gauche == 1 ? 0 : 1 ;
                    }
                }
            }
        }else{
             droite = 0;
             gauche = 0;
        }
    
        // The bot walks forward only when the current corner is in its front half; it never walks
        // backward.
        avancer = direction.z > 0 ? 1 : 0;
        rotationX = Memory.ClampAngle(quaternionX.eulerAngles.y, -360, 360);
        rotationY = Memory.ClampAngle(quaternionY.eulerAngles.x, -360, 360);
            
        if (avancer == 0){
            FPSParams.frontStop();
        }else{
            FPSParams.frontGo();
        }
        if (reculer == 0){
            FPSParams.backStop();
        }else if (reculer == 1){
            FPSParams.backGo();
        }
        if (droite == 0){
            FPSParams.rightStop();
        }else{
            FPSParams.rightGo();
        }
        if (gauche == 0){
            FPSParams.leftStop();
        }else{
            FPSParams.leftGo();
        }
        if (sauter == 0){
            FPSParams.jumpStop();
        }else{
            FPSParams.jumpGo();
        }

        // Each fire button is pressed only when FPSParams.CanFire allows it and the matching flag
        // is set.
        if (!FPSParams.CanFire(false)){
            FPSParams.fire1Stop();
        }else if (tirer == 0){
            FPSParams.fire1Stop();
        }else{
            FPSParams.fire1Go();
        }
        if (!FPSParams.CanFire(true)){
            FPSParams.fire2Stop();
        }else if (tirersecondaire == 0){
            FPSParams.fire2Stop();
        }else{
            FPSParams.fire2Go();
        }

        // One tick per physics step carries the look angles and time to FPSParams.
        FPSParams.AddTick(rotationX, rotationY, 0f, 0f, 0f, Time.time);
    }
    

    /// <summary>
    /// Sets wakeUp so CanHearTarget detects the player from any distance.
    /// </summary>
    public virtual void WakeUpStupid(){
        wakeUp = true;
    }

    /// <summary>
    /// Each axis gets the difference of two random offsets, so the point lies within patrolSize/2
    /// of initPosition and most often near it: patrolSize 40 gives at most 20 units either way.
    /// </summary>
    public virtual Vector3 GetRandomDestination() {
        return ClampPosition(new Vector3(initPosition.x + Random.value * patrolSize / 2 - Random.value * patrolSize / 2, initPosition.y, initPosition.z + Random.value * patrolSize / 2 - Random.value * patrolSize / 2));
    }

    /// <summary>
    /// With a terrain, x and z are kept at least 50 units inside its edges and y is replaced by
    /// Terrain.SampleHeight at that spot; without a terrain the position is returned unchanged.
    /// </summary>
    public virtual Vector3 ClampPosition(Vector3 pos){
        if (Memory.Terrain){
            pos.x = Mathf.Clamp(pos.x, Memory.TerrainPos.x +50, Memory.TerrainPos.x + Memory.TerrainData.size.x -50);
            pos.z = Mathf.Clamp(pos.z, Memory.TerrainPos.z +50, Memory.TerrainPos.z + Memory.TerrainData.size.z -50);
            pos.y = Memory.Terrain.SampleHeight(pos);
        }
        return pos;
    }

    /// <summary>
    /// Beyond epeeRange: Kunai for t above 0.5, then KunaiExplosif for t above 0.2, then Shuriken,
    /// then sword, each throwing weapon only if it has ammunition, so t = 0.7 without Kunai
    /// ammunition still tries KunaiExplosif. Below dontComeCloserRange it takes the sword; in
    /// between it takes the Kunai if it has ammunition and otherwise keeps the current weapon.
    /// </summary>
    public virtual void changeArme(float targetDistance){
        if (targetDistance > epeeRange){
            float t = Random.value;
            if (t > 0.5f && FPSParams.hasMunition1()){
                StartCoroutine(FPSParams.SetArme("Kunai"));
            }else if (t > 0.2f && FPSParams.hasMunition2()){
                StartCoroutine(FPSParams.SetArme("KunaiExplosif"));
            }else if (FPSParams.hasMunition3()){
                StartCoroutine(FPSParams.SetArme("Shuriken"));
            }else{
                StartCoroutine(FPSParams.SetArme("Epee"));
            }
        }else if (targetDistance < dontComeCloserRange){
            StartCoroutine(FPSParams.SetArme("Epee"));
        }else{
            if (FPSParams.hasMunition1()){
                StartCoroutine(FPSParams.SetArme("Kunai"));
            }
        }
    }

    /// <summary>
    /// Measures from this bot to target_position: on the x/z plane when _2d is true, in full 3D
    /// otherwise.
    /// </summary>
    public virtual float DestinationDistance(bool _2d){
        if (_2d){
            return (new Vector2(thisTransform.position.x, thisTransform.position.z) - new Vector2(target_position.x, target_position.z)).magnitude;
        }else{
            return Vector3.Distance(thisTransform.position, target_position);
        }
    }

    /// <summary>
    /// The player is seen when inside rangeLimit and within 120 degrees of forward, or at any angle
    /// closer than dontComeCloserRange. With invisibility 30 active both limits shrink to 70%, and
    /// they never fall below half: invisibility 80 gives 50%.
    /// </summary>
    public virtual bool CanSeeTarget(){
        if(!target_FPSParams || !target_FPSParams.isInstantiate || !target_collider || target_collider.isTrigger){
            return false;
        }
        if (target_distance < dontComeCloserRange){
                return true;
            }
        float shootLimit = 120;
        float rangeLimit = attackRange;
        
        if (target_invisibilite > 0){
            rangeLimit *= Mathf.Max(0.5f, 1f - (target_FPSParams.J1EActif ? target_invisibilite/100 : 0));
            shootLimit *= Mathf.Max(0.5f, 1f - (target_FPSParams.J1EActif ? target_invisibilite/100 : 0));
        }

        return (target_distance < rangeLimit && Vector3.Angle(target_position - thisTransform.position, thisTransform.forward ) < shootLimit);
    }

    /// <summary>
    /// True only when the first hit on the line to the target, among layerMask layers, is tagged
    /// "Player"; its collider is only checked after CanSeeTarget has confirmed it exists.
    /// </summary>
    public virtual bool DirectTarget(){
        if (!target_FPSParams.isInstantiate || target_collider.isTrigger){
            return false;
        }
        return (Physics.Linecast(thisTransform.position, target_position, out hit, layerMask) && hit.transform.tag=="Player");
    }

    /// <summary>
    /// The player is heard when wakeUp is set, or when it holds a movement key within half of
    /// attackRange: attackRange 45 gives 22.5.
    /// </summary>
    public virtual bool CanHearTarget(){
        if(!target_FPSParams || !target_FPSParams.isInstantiate || !target_collider || target_collider.isTrigger){
            return false;
        }
        return wakeUp || ((target_FPSParams.keyRight==1 || target_FPSParams.keyLeft==1 || target_FPSParams.keyFront==1 || target_FPSParams.keyBack==1) && target_distance < attackRange/2);
    }
}
