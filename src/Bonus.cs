using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Security;

/// <summary>
/// Script des bonus
/// </summary>
[Serializable]
public class Bonus : MonoBehaviour {
  /// <summary>
  /// Temps d'invisibilité des bonus après être ramassés
  /// </summary>
  public float timeOut = 15.0f;
  /// <summary>
  /// FX bonus munitions
  /// </summary>
  public GameObject munition;
  /// <summary>
  /// FX bonus aléatoires
  /// </summary>
  public GameObject random;
  /// <summary>
  /// FX bonus vie
  /// </summary>
  public GameObject vie;
  /// <summary>
  /// FX bonus manchakra
  /// </summary>
  public GameObject chakra;
  /// <summary>
  /// FX bonus shadow
  /// </summary>
  public GameObject shadow;
  /// <summary>
  /// Bonus apparu depuis un ennemi?
  /// </summary>
  [NonSerialized]
  public bool spawnFromNMI = false;

  /// <summary>
  /// Mesh du bonus
  /// </summary>
  private GameObject arma;
  /// <summary>
  /// Ombre du bonus
  /// </summary>
  private GameObject shadowI;
  /// <summary>
  /// Initialisation effectuée?
  /// </summary>
  private bool initialized = false;

  /// <summary>
  /// Le plus tot que possible!
  /// </summary>
  public virtual void Awake() {
    arma = transform.Find("Armature").gameObject;
  }

  /// <summary>
  /// Au démarrage
  /// </summary>
  public virtual void Start() {
    RaycastHit hit = new RaycastHit();
    // In the "hardcoreCaisse" mode crates are removed at once.
    if(Memory.hardcoreCaisse == false) {
      // Casts down from one unit above the crate, up to 150 units, to place the shadow on the
      // ground.
      if(Physics.Raycast(transform.position +transform.up, -Vector3.up, out hit, 150.0f)) {
        // Lifted 0.2 units above the hit point and aligned with the surface normal.
        shadowI = Instantiate(shadow, hit.point +Vector3.up *0.2f, Quaternion.FromToRotation(Vector3.forward, hit.normal)) as GameObject;
        shadowI.transform.localScale = Vector3.one *0.5f;
        // Parented to the crate so it moves and is destroyed with it.
        shadowI.transform.parent = transform;
      }
    }
    else {
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// A chaque tick physique
  /// </summary>
  public virtual void FixedUpdate() {
    if(Memory.hardcoreCaisse == false) {
      if(initialized == false) {
        Initialize();
      }
    }
  }

  /// <summary>
  /// Réinitialise
  /// </summary>
  public virtual void OnDisable() {
    initialized = false;
  }

  /// <summary>
  /// Initialisation
  /// </summary>
  public virtual void Initialize() {
    initialized = true;

    // Enemy-spawned crates are destroyed when no local player exists.
    if(Memory.PlayerOrigine == null && spawnFromNMI == true) {
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// Disparition du bonus
  /// </summary>
  public virtual IEnumerator Disappear() {
    if(Memory.hardcoreCaisse == false) {
      // Enemy-spawned crates are destroyed; placed crates hide for timeOut seconds, then return.
      if(spawnFromNMI == true) {
        Destroy(gameObject);
      }
      else {
        // shadowI is set only when the raycast in Start hit.
        shadowI.SetActive(false);
        arma.SetActive(false);
        yield return new WaitForSeconds(timeOut);

        Appear();
      }
    }
  }

  /// <summary>
  /// Apparition du bonus
  /// </summary>
  public virtual void Appear() {
    arma.SetActive(true);
    shadowI.SetActive(true);
  }

  /// <summary>
  /// FX d'apparition aléatoire du bonus
  /// </summary>
  public virtual void FXRandom() {
    Instantiate(random, transform.position, Quaternion.identity);
  }

  /// <summary>
  /// FX d'apparition de munitions du bonus
  /// </summary>
  public virtual void FXMunition() {
    Instantiate(munition, transform.position, Quaternion.identity);
  }

  /// <summary>
  /// FX d'apparition de vie du bonus
  /// </summary>
  public virtual void FXVie() {
    Instantiate(vie, transform.position, Quaternion.identity);
  }

  /// <summary>
  /// FX d'apparition de chakra du bonus
  /// </summary>
  public virtual void FXChakra() {
    Instantiate(chakra, transform.position, Quaternion.identity);
  }
}
