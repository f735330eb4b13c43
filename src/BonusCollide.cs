using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Security;

/// <summary>
/// Script des caisses bonus
/// </summary>
[Serializable]
public class BonusCollide : MonoBehaviour {
  /// <summary>
  /// A la collision
  /// </summary>
  /// <param name="collision">Element touché</param>
  public virtual void OnCollisionEnter(Collision collision) {
    // After the first collision the crate stops blocking others and loses its rigidbody, so it
    // stays where it landed.
    GetComponent<Collider>().isTrigger = true; // On passe les autres
    Destroy(GetComponent<Rigidbody>()); // On gele les autres
  }
}
