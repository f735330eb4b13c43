/*
 * Drives a networked enemy. The master client picks the nearest eligible player every two seconds,
 * turns toward it or walks to it, and sends RPCs that spawn deflagrations and pooled projectiles
 * on every client. Start waits for FPSParams, Memory.PlayerOrigine and Memory.Interface2, then
 * sets the stats, announces the enemy in chat and runs FPSParams.OnInstantiate. Only position is
 * streamed, so non-master clients make the body kinematic and turn it themselves inside the Boule
 * RPC. Dy sets isDead, which halts FixedUpdate, then destroys the networked object and has the
 * master request a new spawn.
 */
using UnityEngine;
using System.Collections;
using Photon.Pun;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class AISpecial : MonoBehaviourPun, IPunObservable, IPunInstantiateMagicCallback
{
    /// <summary>
    /// All three ranges are compared with a flat distance that ignores height. shootRange0 gates
    /// Deflagration. shootRange1 decides between standing to turn and shoot or walking closer.
    /// attackRange decides whether AttackPlayer runs at all.
    /// </summary>
    public float shootRange0 = 60.0f;
    public float shootRange1 = 150.0f;
    public float attackRange = 200.0f;
    public LayerMask layerMask; // [SET] > Objets et décors

    /// <summary>
    /// This is multiplied by Time.deltaTime as the Slerp factor. At a 0.02 s step that gives 1.2,
    /// which Slerp clamps to 1, so each call finishes the turn at once.
    /// </summary>
    private float rotationSpeed = 60.0f;

    public Transform target;
    CapsuleCollider targetCollider;

    /// <summary>
    /// With isSearching, this limits SearchTarget to one run per two seconds. FixedUpdate backdates
    /// it while there is no target.
    /// </summary>
    float TimeLastSearch = 0.0f;
    bool isSearching = false;

    FPSParams FPSParams;

    Vector3 lastVisiblePosition;

    Transform thisTransform;
    Transform thisRotation;
    PhotonView thisNetworkView;
    RaycastHit hit;
    float targetDistance;
    Vector3 thisFireDecalage;
    /// <summary>
    /// Set by WakeUpStupid. While true, CanSeeTarget and DirectTarget report true whatever the
    /// distance or line of sight. It is cleared when the target's collider is a trigger.
    /// </summary>
    bool wakeUp = false;
    /// <summary>
    /// TimeDeflagration and TimeBoule hold the earliest Time.time at which each attack may fire
    /// again. Shoot pushes them 1 s and 0.3 s ahead.
    /// </summary>
    float TimeDeflagration = 0.0f;
    float TimeBoule = 0.0f;
    public int stateCount;

    public virtual void Awake()
    {
        thisTransform = transform;
        thisNetworkView = GetComponent("PhotonView") as PhotonView;
        thisRotation = thisTransform.Find("rotation");
        // This is computed once from the orientation at Awake. It is then added to every Boule
        // spawn point.
        thisFireDecalage = thisTransform.up * 0.7f;
        FPSParams = GetComponent("FPSParams") as FPSParams;
        // The object is renamed to its owner's actor number as text, so actor 3 gives "3".
        name = thisNetworkView.Owner.ActorNumber.ToString();
    }

    /// <summary>
    /// Waits until FPSParams and the local player exist, then until Memory.Interface2 exists,
    /// before overwriting stats; the values below replace whatever the prefab held.
    /// </summary>
    public virtual IEnumerator Start()
    {
        while (!FPSParams)
        {
            yield return null;
        }
        while (!Memory.PlayerOrigine)
        {
            yield return null;
        }
        // Grounded and a first target search happen as soon as the local player exists, before any
        // stats are written.
        FPSParams.Grounded = true;
        SearchTarget();
        while (!Memory.Interface2)
        {
            yield return null;
        }
        FPSParams.force = Cure.obfuscate(200);
        FPSParams.vitesse = Cure.obfuscate(200);
        FPSParams.vie = Cure.obfuscate(200);
        FPSParams.chakra = Cure.obfuscate(200);
        FPSParams.bouclier = Cure.obfuscate(0);
        FPSParams.doubleSaut = Cure.obfuscate(0);
        FPSParams.marcherMur = Cure.obfuscate(0);
        FPSParams.changerObjet = Cure.obfuscate(0);
        FPSParams.pieux = Cure.obfuscate(0);
        FPSParams.multishoot = Cure.obfuscate(0);
        FPSParams.teleportation = Cure.obfuscate(0);
        FPSParams.invisibleman = Cure.obfuscate(0);
        FPSParams.tornade = Cure.obfuscate(0);
        FPSParams.resistanceExplosion = Cure.obfuscate(0);
        FPSParams.phoenix = Cure.obfuscate(0);
        FPSParams.transformationAqueuse = Cure.obfuscate(0);
        FPSParams.vague = Cure.obfuscate(0);
        FPSParams.kamiRaijin = Cure.obfuscate(0);
        FPSParams.kamiSarutahiko = Cure.obfuscate(0);
        FPSParams.kamiFujin = Cure.obfuscate(0);
        FPSParams.kamiSusanoo = Cure.obfuscate(0);
        FPSParams.kamiKagutsuchi = Cure.obfuscate(0);
        FPSParams.boule = Cure.obfuscate(13);
        FPSParams.deflagration = Cure.obfuscate(100);
        FPSParams.kusanagi = Cure.obfuscate(100);
        FPSParams.acierRenforce = Cure.obfuscate(100);
        FPSParams.chakraVie = Cure.obfuscate(100);
        FPSParams.grade = Cure.obfuscate(16);
        // Experience is val1 of the second-to-last level entry times 17, so the list needs at
        // least two entries. The same value, with 16, also yields the level.
        double lvl = Memory.experienceLevel[Memory.experienceLevel.Count - 2].val1 * 17; // xp old * x
        FPSParams.xp = Cure.encryptAES(lvl.ToString());
        FPSParams.niveau = Cure.obfuscate(Calculate.GetNiveau(lvl, 16).niveau);
        FPSParams.login = Cure.toBase64("YOKAI");
        // Text entry 301 has ##LOGIN## replaced by the login built from the clan and login set
        // above, and is posted to chat.
        Memory.Interface2.AddMessage(new Chat(Memory._TEXTES[301].Replace("##LOGIN##", Memory.getLogin(FPSParams.clan, FPSParams.login)), Memory.ChatColor[2]));
        FPSParams.sexe = "H";
        FPSParams.classeFinal = Calculate.GetEnnemyClasse(Memory.classe);
        FPSParams.id = Cure.obfuscate(1);
        // OnInstantiate starts only after every stat above has been written.
        StartCoroutine(FPSParams.OnInstantiate());
    }

    public virtual void FixedUpdate()
    {
        // Once Dy has run, this client stops all targeting, moving and firing.
        if (isDead)
        {
            return;
        }
        // Only the master searches, moves and fires. Other clients get the position through
        // OnPhotonSerializeView and the attacks through the RPCs.
        if (PhotonNetwork.IsMasterClient)
        {
            if (TimeLastSearch + 2.0f < Time.time && !isSearching)
            {
                SearchTarget();
            }
            if (!target)
            {
                // Backdating by two seconds makes the search condition true on the next step, so
                // the search repeats every physics step until a target is found.
                TimeLastSearch = Time.time - 2.0f;
                return;
            }
            // For example, an enemy at (0,50,0) and a target at (30,0,40) give 50, since height is
            // dropped.
            targetDistance = Vector3.Distance(new Vector3(thisTransform.position.x, 0.0f, thisTransform.position.z), new Vector3(target.position.x, 0.0f, target.position.z));
            if (CanSeeTarget())
            {
                if (DirectTarget() && targetDistance < attackRange)
                {
                    // The stored position is refreshed only while line of sight holds within
                    // attackRange. MoveTowards and RotateTowards aim at it.
                    lastVisiblePosition = target.position;
                    AttackPlayer();
                }
            }
        }
    }
    public virtual void OnDisconnectedFromServer()
    {
        NetworkGlobal.SendChatMessage(Cure.fromBase64(FPSParams.login) + " : Warped !", 3);
        // All clients receive the numeric id through the scene RPC, and then the death routine
        // runs locally.
        NetworkGlobal.ScenePhotonView.RPC("DisconnectedMessage", RpcTarget.All, Mathf.RoundToInt(Cure.deObfuscate(FPSParams.id)));
        StartCoroutine(Dy());
    }

    public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (!PhotonNetwork.IsMasterClient)
        {
            // On non-master clients the body becomes kinematic, so physics does not move it
            // between streamed positions.
            this.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    /// <summary>
    /// Writes only the position; the master moves the boss, the other clients put it where it is received.
    /// </summary>
    void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            stream.SendNext(thisTransform.position);
        }
        else if (stream.IsReading)
        {
            thisTransform.position = (Vector3)stream.ReceiveNext();
        }
    }
    public virtual void WakeUpStupid()
    {
        wakeUp = true;
    }
    public virtual void SearchTarget()
    {
        // Search for a player
        isSearching = true;
        // Scans the first Memory.NumJoueur scoreboard entries, skipping spectators and any entry
        // whose id equals this enemy's. A closestDistance of -1 means nothing has been found yet.
        // Because the comparison is strict, ties keep the earlier entry. If no entry qualifies,
        // the previous target is kept.
        JoueurCompteur currentPlayer = null;
        float closestDistance = -1;
        float currentDistance = 0;
        JoueurCompteur closestPlayer = null;
        for (int i = 0; i < Memory.NumJoueur; i++)
        {
            currentPlayer = Memory.ScoreBoard[i];
            if (!currentPlayer.spectateur && Cure.deObfuscate(currentPlayer.id) != Cure.deObfuscate(FPSParams.id))
            {
                currentDistance = Vector3.Distance(thisTransform.position, currentPlayer.transform.position); // looks for shortest distance
                if (currentDistance < closestDistance || closestDistance == -1)
                {
                    closestDistance = currentDistance;
                    closestPlayer = currentPlayer;
                }
            }
        }
        if (closestPlayer != null)
        {
            target = closestPlayer.transform;
            // If the target has no CapsuleCollider, CanSeeTarget returns false and the enemy stays
            // idle.
            targetCollider = (CapsuleCollider)target.gameObject.GetComponent(typeof(CapsuleCollider));
        }
        TimeLastSearch = Time.time;
        isSearching = false;
    }
    public virtual bool CanSeeTarget()
    {
        if (!targetCollider)
        {
            return false;
        }
        // A target whose capsule is a trigger counts as unseen, and it also ends wakeUp.
        if (targetCollider.isTrigger)
        {
            wakeUp = false;
            return false;
        }
        if (wakeUp)
        {
            return true;
        }
        if (targetDistance < shootRange0)
        {
            return true;
        }
        // Visibility here depends only on flat distance. Walls are tested afterwards in
        // DirectTarget.
        if (targetDistance < attackRange)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// This relies on CanSeeTarget having returned true first, which ensures targetCollider is not
    /// null.
    /// </summary>
    public virtual bool DirectTarget()
    {
        if (targetCollider.isTrigger)
        {
            wakeUp = false;
            return false;
        }
        if (wakeUp)
        {
            return true;
        }
        // The line runs from the rotation child to one unit above the target's pivot along its up
        // axis. The result is true only when the first hit on layerMask is the target's own
        // transform, so any scenery in between blocks it.
        if (Physics.Linecast(thisRotation.position, target.position + target.up, out hit, (int)layerMask))
        {
            if (hit.transform == target)
            {
                return true;
            }
        }
        return false;
    }

    public virtual void Shoot()
    {
        // At a flat distance of 50, with the default ranges, both attacks fire. At 100 only Boule
        // fires, since AttackPlayer already limits Shoot to below shootRange1.
        if (targetDistance < shootRange0 && Time.time > TimeDeflagration)
        {
            TimeDeflagration = Time.time + 1.0f;
            thisNetworkView.RPC("Deflagration", RpcTarget.All);
        }
        if (Time.time > TimeBoule)
        {
            TimeBoule = Time.time + 0.3f;
            // The target is sent by object name and resolved on each client in Boule.
            thisNetworkView.RPC("Boule", RpcTarget.All, target.name);
        }
    }
    [PunRPC]
    public virtual void Deflagration()
    {
        // The RPC reaches every client, but it is ignored until FPSParams reports isInstantiate.
        if (!FPSParams.isInstantiate)
        {
            return;
        }
        ((Instantiate(Memory.DeflagrationPrefab, thisRotation.position, Quaternion.identity) as GameObject).GetComponent("Deflagration") as Deflagration).FPSParams = FPSParams;
    }
    /// <summary>
    /// nomCible is the target object's name and is looked up as a root object by path. Non-master clients
    /// also turn the body here, because only the master turns it in FixedUpdate.
    /// </summary>
    [PunRPC]
    public virtual void Boule(string nomCible)
    {
        if (!FPSParams.isInstantiate)
        {
            return;
        }
        GameObject cible = GameObject.Find("/" + nomCible);
        thisRotation.LookAt(cible.transform.position);
        if (!PhotonNetwork.IsMasterClient)
        {
            RotateTowards(cible.transform.position);
        }
        // The pooled projectile appears at the rotation child plus thisFireDecalage, facing the
        // target. It carries thisRotation as its source and this enemy's FPSParams.
        Boule b = Memory.BoulePool.Spawn(thisRotation.position + thisFireDecalage, thisRotation.rotation).GetComponent("Boule") as Boule;
        b.fromTransform = thisRotation;
        b.FPSParams = FPSParams;
    }

    public virtual void AttackPlayer()
    {
        // With the defaults, at a distance of 120 the enemy turns in place and shoots. At 180 it
        // walks toward the last seen position and does not shoot.
        if (targetDistance < shootRange1)
        {
            RotateTowards(lastVisiblePosition);
        }
        else
        {
            MoveTowards(lastVisiblePosition);
        }
        // Shoot
        if (targetDistance < shootRange1)
        {
            Shoot();
        }
    }

    /// <summary>
    /// Only yaw changes; the current x and z Euler angles are kept. A point closer than 0.1 units
    /// is ignored, so LookRotation is never given a near-zero vector.
    /// </summary>
    public virtual void RotateTowards(Vector3 position)
    {
        // Compute a vector towards our target
        Vector3 vectorToTarget = position - thisTransform.position;
        // Too close to a point ?
        if (vectorToTarget.magnitude < 0.1f)
        {
            return;
        }
        //Rotate the ennemy by rotationSpeed * Time.deltaTime in the y axis
        Quaternion rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(vectorToTarget), rotationSpeed * Time.deltaTime);
        //Lock the x and z so the ennemy cannot rotate in these axis
        float rotationY = rotation.eulerAngles.y;
        Vector3 angle = thisTransform.eulerAngles;
        angle.y = rotationY;
        thisTransform.eulerAngles = angle;
    }

    public virtual void MoveTowards(Vector3 position)
    {
        if (!FPSParams)
        {
            return;
        }
        if (!FPSParams.isInstantiate)
        {
            return;
        }
        RotateTowards(position);
        // Movement is a direct position change in a straight line at vitesseFinal units per
        // second, halved while makibishiActif. The direction includes the height difference.
        Vector3 velocity = (position - thisTransform.position).normalized * FPSParams.vitesseFinal * Time.deltaTime * (FPSParams.makibishiActif ? 0.5f : 1.0f);
        thisTransform.position += velocity;
    }

    bool isDead = false;
    public virtual IEnumerator Dy()
    {
        // Fire is stopped and isDead is set first, so FixedUpdate does nothing during the 1.2 s
        // explosion wait.
        FPSParams.SetFire(0);
        isDead = true;
        // show decor explosion
        Transform fire = thisTransform.Find("ParticleEmiter");
        if (fire)
        {
            (fire.gameObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem).Play();
            yield return new WaitForSeconds(1.2f);
        }
        if (Memory.PlayerOrigine && PhotonNetwork.IsMasterClient)
        {
            // The respawn runs through Memory.DoCoroutine, because a coroutine on this object
            // would stop when it is destroyed just below.
            Memory.DoCoroutine(NetworkGlobal.SpawnSpecial());
        }
        PhotonNetwork.Destroy(thisNetworkView);
    }
}
