using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Security;

/// <summary>
/// Script de l'indicateur de pancarte
/// </summary>
[Serializable]
public class Indicateur : MonoBehaviour {
  /// <summary>
  /// Transform de l'indicateur
  /// </summary>
  private Transform thisTransform;
  /// <summary>
  /// Position y actuelle de l'indicateur
  /// </summary>
  private float y;
  /// <summary>
  /// Sens du mouvement d'animation
  /// </summary>
  private float sens = 1.0f;

  /// <summary>
  /// Au démarrage
  /// </summary>
  public virtual void Start() {
    thisTransform = transform;
    // The bob starts halfway up its 2.2 to 2.8 range.
    y = 2.5f;

    // Hidden until a signpost enables it for the next sign in order.
    gameObject.SetActive(false);
  }

  /// <summary>
  /// A chaque tick physique
  /// </summary>
  public virtual void FixedUpdate() {
    Vector3 position = thisTransform.localPosition;
    position.y = y;
    thisTransform.localPosition = position;

    // The direction flips past the bounds, so y can overshoot by about one tick's step.
    if(y > 2.8f) {
      sens = -1;
    }
    else if(y < 2.2f) {
      sens = 1;
    }

    // Moves at 0.8 units per second.
    y += sens *Time.deltaTime *0.8f;
  }
}
