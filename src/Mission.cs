using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Security;
using System.Collections.Generic;

/// <summary>
/// Script des missions
/// </summary>
[Serializable]
public class Mission : MonoBehaviour {
  /// <summary>
  /// Son lors du succès d'une mission
  /// </summary>
  public GameObject soundSuccess;
  /// <summary>
  /// Son lors de l'echec d'une mission
  /// </summary>
  public GameObject soundFail;
  /// <summary>
  /// Les missions commencent devant le baton de magie
  /// </summary>
  public Vector3 initSpawn;
  /// <summary>
  /// Nombre de cases en x du helptile
  /// </summary>
  public float uvAnimationTileX = 5.0f;
  /// <summary>
  /// Vitesse d'animation du helptile
  /// </summary>
  public float framesPerSecond = 10.0f;
  /// <summary>
  /// Type de la mission
  /// </summary>
  public MissionName Type;
  /// <summary>
  /// Durée restante d'une mission pour la reussir, affichée à l'écran
  /// </summary>
  [NonSerialized]
  public float Duration;
  /// <summary>
  /// Mission en cours?
  /// </summary>
  [NonSerialized]
  public bool isMission;
  /// <summary>
  /// Pseudo du joueur pour l'anti-triche
  /// </summary>
  [NonSerialized]
  public  string login = "";
  /// <summary>
  /// Uniquement pour le type Course: GameObject qui contient les checkpoints
  /// </summary>
  public GameObject CheckPoints;
  /// <summary>
  /// Uniquement pour le type Course: numero du checkpoint auquel on se trouve
  /// </summary>
  [NonSerialized]
  public int numCheckPoint;
  /// <summary>
  /// Uniquement pour le type Course: nombre de checkpoints dans l'itineraire de la mission
  /// </summary>
  [NonSerialized]
  public int totalCheckPoint;
  /// <summary>
  /// Instances des bots pour une mission Assassinat
  /// </summary>
  private GameObject[] ennemyToKill;
  /// <summary>
  /// Script de parametress
  /// </summary>
  private FPSParams FPSParams;
  /// <summary>
  /// Materiel d'animation
  /// </summary>
  Material thisMaterial;
  /// <summary>
  /// Temps d'interval des bonus de missions
  /// </summary>
  float lastTime;
  /// <summary>
  /// Message d'indication "Commencer la mission à l'aide de touche"
  /// </summary>
  string indication = "";

  /// <summary>
  /// Au démarrage
  /// </summary>
  public virtual void Start() {
    // The checkpoint container is switched on only long enough to count its children, so the total
    // is known before any race starts.
    if(Type == MissionName.Course) {
      CheckPoints.SetActive(true);
      totalCheckPoint = CheckPoints.transform.childCount;
      CheckPoints.SetActive(false);
    }

    thisMaterial = GetComponent<Renderer>().material;
    // The hint text names the key bound to "chat", which is the same key OnTriggerStay checks to
    // launch the mission.
    indication = Memory._TEXTES[294].Replace("##TOUCHE##", Memory.Inputs["chat"].description).Replace("##TYPE##", Type == MissionName.Assassinat ? Memory._TEXTES[286] : Memory._TEXTES[287]);
  }

  /// <summary>
  /// Au survol de la mission
  /// </summary>
  /// <param name="other">Collider</param>
  public virtual void OnTriggerStay(Collider other) {
    if(other.tag != "Player")
      return;

    // A mission can only be launched while none is running, so holding the key inside the trigger
    // does not restart it every physics tick.
    if(Memory.Mission == null && Input.GetKey(Memory.Inputs["chat"].keycode))
       LaunchMission();
  }


  /// <summary>
  /// Survol de la mission
  /// </summary>
  /// <param name="other">Collider</param>
  public virtual void OnTriggerEnter(Collider other) {
    if(other.tag != "Player")
      return;

    // The prompt is not shown while a mission runs, so it does not cover the running mission's own
    // message.
    if(Memory.Mission == null)
      Memory.ShowPermanentInfos(indication);
  }

  /// <summary>
  /// A la sortie de la mission
  /// </summary>
  /// <param name="other">Collider</param>
  public virtual void OnTriggerExit(Collider other) {
    if(other.tag != "Player")
      return;

    if(Memory.Mission == null)
      Memory.HidePermanentInfos();
  }

  /// <summary>
  /// A chaque tick physique
  /// </summary>
  public virtual void FixedUpdate() {
    if(Memory.PlayerOrigine == null)
      return;
    
    // Looked up lazily because the player may not exist yet when Start runs.
    if(FPSParams == null) FPSParams = Memory.PlayerOrigine.GetComponent("FPSParams") as FPSParams;

    // Si une mission au choix est en cours
    if(isMission) {
      Duration -= Time.deltaTime;

      // Fail can be started on several ticks while Duration stays at or below zero; it only acts
      // while isMission is still true.
      if(Duration <= 0)
        StartCoroutine(Fail());

      // Si le joueur retourne au menu principal, la mission est supprimée
      if(Memory.CurrentPage == Page.MainMenu)
        DeleteMission();
	  }

    // Sinon, animation du helptile
    else if(thisMaterial != null) {
      float x = 0;

      // The help tile animates only while no mission runs and the hint is not already shown;
      // otherwise it stays on frame 0.
      if(Memory.Mission == null && Memory.MissionIndication != indication)
        x = Mathf.Round(Time.time *framesPerSecond) %uvAnimationTileX;

      // With 5 tiles at 10 fps, x cycles 0..4 and the offset moves by 0.2 per frame across the
      // strip.
      thisMaterial.SetTextureOffset("_MainTex", new Vector2(x *(1.0f / uvAnimationTileX), 0));
      thisMaterial.SetTextureScale("_MainTex", new Vector2(1.0f / uvAnimationTileX, 1.0f));
	  }
  }

  /// <summary>
  /// Commence la mission (initialisation)
  /// </summary>
  public virtual void LaunchMission() {
    // Any running mission is removed first, so only one mission is ever registered in
    // Memory.Mission.
    if(Memory.Mission != null) Memory.Mission.DeleteMission();
    Memory.HidePermanentInfos();

    Memory.Mission = this;
    Memory.CurrentPage = Page.GameMission;
  }

  /// <summary>
  /// Mission assassinat
  /// </summary>
  /// <param name="pseudo">Pseudo du joueur</param>
  public virtual IEnumerator Assassinat(string pseudo) {
    isMission = true;
    Duration = 180.0f;

    // Spawns the main target within 30 units of the mission start point.
    Memory.MissionObject = Instantiate(Memory.Ennemy, initSpawn +UnityEngine.Random.insideUnitSphere *30.0f, Quaternion.identity) as GameObject;
    Memory.MissionObject.tag = "Ennemy";
    Memory.MissionObject.name = "IA" + Memory.NumJoueur.ToString();

    FPSParams FPSParams = Memory.MissionObject.GetComponent("FPSParams") as FPSParams;
    AI ai = Memory.MissionObject.GetComponent("AI") as AI;
    ai.isMission = true;
    ai.modificateur = 1.7f;

    FPSParams.login = Cure.toBase64(pseudo);
    login = Cure.toBase64(pseudo);

    // Waits one frame so the spawned enemy's components have run Start before its level is read.
    yield return null;

    Jutsu niv = Calculate.GetNiveau(Convert.ToDouble(Cure.decryptAES(Memory.xp)), (int)Cure.deObfuscate(FPSParams.grade));

    // One extra enemy per 10 player levels, capped by the free scoreboard slots (MaxJoueur -
    // NumJoueur).
    int numEnnemy = niv.niveau / 10;
    if(numEnnemy > Memory.MaxJoueur - Memory.NumJoueur) numEnnemy = (Memory.MaxJoueur - Memory.NumJoueur);

    // The array has one slot more than numEnnemy; the last slot holds the main target.
    ennemyToKill = new GameObject[numEnnemy +1];

    // On créée plusieurs ennemis, selon le niveau du joueur
    for(int i = 0; i < numEnnemy; i++) {
      ennemyToKill[i] = Instantiate(Memory.Ennemy, initSpawn +UnityEngine.Random.insideUnitSphere *30.0f, Quaternion.identity) as GameObject;
      ennemyToKill[i].tag = "Ennemy";
      ennemyToKill[i].name = "IA" + (Memory.NumJoueur +i).ToString();
      (ennemyToKill[i].GetComponent("AI") as AI).isMission = true;

      yield return null;
    }

    // The main target is stored last so DeleteMission destroys it with the others.
    ennemyToKill[numEnnemy] = Memory.MissionObject;
  }

  /// <summary>
  /// Initialisation du mode Course
  /// </summary>
  public virtual void Course() {
    // Every checkpoint is turned back on, since each one may have been deactivated on a previous
    // run.
    for(int i = 0; i < CheckPoints.transform.childCount; i++) {
      CheckPoints.transform.GetChild(i).gameObject.SetActive(true);
    }

    isMission = true;
    Duration = 60.0f;
    Memory.MissionObject = CheckPoints;
    numCheckPoint = 0;
    Memory.MissionObject.SetActive(true);
  }

  /// <summary>
  /// En cas de succes au missions
  /// </summary>
  public virtual IEnumerator Success() {
    // The mission is saved before DeleteMission clears the state.
    Memory.DoCoroutine(Memory.saveMission(Type));

    int nombre = 0;
    switch(Type) {
      case MissionName.Assassinat:
        if(Cure.deObfuscate(Memory.assassinnat) > 10) Memory.DoCoroutine(Memory.saveAccomplissement(21));
        // The reward scales with the time left, e.g. 100 s left gives 50 points.
        nombre = Mathf.RoundToInt(Duration *0.5f);
      break;
      case MissionName.Course:
        if(Cure.deObfuscate(Memory.course) > 10) Memory.DoCoroutine(Memory.saveAccomplissement(22));
        // e.g. 40 s left with 8 checkpoints gives round(40 * 0.8) = 32 points.
        nombre = Mathf.RoundToInt(Duration *((float)totalCheckPoint /10.0f));
      break;
    }

    // Cleared before the reward is saved, so the timer and triggers stop acting on this mission at
    // once.
    DeleteMission();
    Memory.saveExp(Cure.obfuscate(nombre));

    GameObject son = Instantiate(soundSuccess, Vector3.zero, Quaternion.identity) as GameObject;
    // The sound object is kept for 2 s so it can finish playing, then destroyed.
    yield return new WaitForSeconds(2.0f);
    Destroy(son);
  }

  /// <summary>
  /// En cas d'echec
  /// </summary>
  public virtual IEnumerator Fail() {
    // Guards against double handling when Fail is started on several ticks.
    if(isMission != false) {
      DeleteMission();

      GameObject son = Instantiate(soundFail, Vector3.zero, Quaternion.identity) as GameObject;
      yield return new WaitForSeconds(4.0f); 

      Destroy(son);
    }
  }

  /// <summary>
  /// Passage par un checkpoint dans le mode Course
  /// </summary>
  public virtual void AddCheckPoint() {
    // Ignores repeated hits within 0.1 s, so one pass through a checkpoint counts once.
    if(Time.time > lastTime +0.1f) {
      lastTime = Time.time;
      numCheckPoint++;

      // Success starts only on the exact equality, once all checkpoints are counted.
      if(numCheckPoint == totalCheckPoint)
        StartCoroutine(Success());
    }
  }

  /// <summary>
  /// Supprime une mission (en cas de triche ou de Fail() ou a la fin d'une mission réussie)
  /// </summary>
  public virtual void DeleteMission() {
    Memory.Mission = null;
    Duration = 0;
    Memory.HidePermanentInfos();

    isMission = false;
    if(Type == MissionName.Assassinat && Memory.MissionObject != null) {
      for(int i = 0; i < ennemyToKill.Length; i++) {
        if(ennemyToKill[i] != null) {
          FPSParams p = ennemyToKill[i].GetComponent("FPSParams") as FPSParams;
          bool trouve = false;

          // Removes the enemy's scoreboard row by shifting later rows down one place, then shrinks
          // NumJoueur.
          for(int j = 0; j < Memory.NumJoueur && trouve != true; j++) {
            if(Memory.ScoreBoard[j].id == p.id) {
              for(int k = j; k < Memory.NumJoueur -1; k++) {
                Memory.ScoreBoard[k] = Memory.ScoreBoard[k +1];
              }

              Memory.NumJoueur--;
              trouve = true;
            }
          }

          Destroy(ennemyToKill[i]);
        }
      }

      if(Memory.MissionObject != null) {
        Destroy(Memory.MissionObject);
      }
    }

    else if(Type == MissionName.Course && Memory.MissionObject != null) {
      // Race checkpoints are only hidden, not destroyed, so the course can be run again.
      Memory.MissionObject.SetActive(false);
    }

    Memory.MissionObject = null;
  }
}
