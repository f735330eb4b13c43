/*
 * Puts a timed shield on the character whose FPSParams is set after spawning, and flags
 * bouclierActif with an end time on that FPSParams. Start waits up to two seconds for FPSParams,
 * then parents itself under the owner and starts the interface timeout for the local player. It
 * tints every mesh under the "shields" child and, after timeLast seconds, calls Kill. FixedUpdate
 * spins the shield until Kill clears the flag and destroys the object.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class Bouclier : MonoBehaviour {
	[NonSerialized]
	public FPSParams FPSParams=null;
	[NonSerialized]
	public float timeLast;
	GameObject origine;
	Transform shield;
	public virtual IEnumerator Start () {
		float timeStart = (Time.time + 2);
		while (!this.FPSParams) {
			if (timeStart < Time.time) {
				UnityEngine.Object.Destroy(gameObject);
			}
			yield return null;
		}
		origine = this.FPSParams.gameObject;
		transform.parent = origine.transform;
		this.FPSParams.bouclierActif = true;
		this.FPSParams.timeBouclier = Time.time + timeLast;
		if (this.FPSParams.isMine && this.FPSParams.isPlayer) {
			StartCoroutine(Memory.Interface2.StartTimeout("Bouclier"));
		}
		if (origine == Memory.PlayerOrigine) {
			// Destroy is deferred to the end of the frame, so the Find below still returns the
			// child and tints it. From the next frame on, shield compares as null and FixedUpdate
			// returns early.
			UnityEngine.Object.Destroy(transform.Find("shields").gameObject);
		}
		shield = transform.Find("shields");
		if (shield) {
			Color couleur = Calculate.GetCouleur(this.FPSParams.classeFinal[1]);
			// GetComponentsInChildren also returns a MeshRenderer on shield itself, so that
			// renderer is tinted as well.
			UnityEngine.Component[] renderers = shield.GetComponentsInChildren(typeof(UnityEngine.MeshRenderer));
			foreach (UnityEngine.Renderer meshRenderer in renderers) {
				meshRenderer.material.color = couleur;
			}
		}
		yield return new WaitForSeconds(timeLast);
		Kill();
	}

	public virtual void FixedUpdate () {
		if (!shield) {
			return;
		}
		// Turns 30 degrees per second, the opposite direction to the AcierRenforce fx.
		float rotate = shield.localEulerAngles.y + 30 * Time.deltaTime;
		UnityEngine.Vector3 localEulerAngles = shield.localEulerAngles;
		localEulerAngles.y = rotate;
		shield.localEulerAngles = localEulerAngles;
	}
	
	public virtual void Kill () {
		FPSParams.bouclierActif = false;
		if (FPSParams.isMine && FPSParams.isPlayer) {
			StartCoroutine(Memory.Interface2.StopTimeout("Bouclier"));
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
