/*
 * Attaches a timed effect to the character whose FPSParams is assigned after spawning, marks it
 * active there with an end time, and removes it after timeLast seconds. Start polls each frame for
 * FPSParams and destroys the object if none arrives within two seconds. Once FPSParams is set, it
 * parents itself under the owner, places and scales itself, and either removes its fx child for
 * Memory.PlayerOrigine or tints fx with the class colour. FixedUpdate spins fx, and Kill clears
 * the flag and stops the interface timeout for the local player.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class AcierRenforce : MonoBehaviour {
	[NonSerialized]
	public FPSParams FPSParams=null;
	[NonSerialized]
	public float timeLast;
	GameObject origine;
	Transform acierRenforce;
	Transform fx;
	public virtual IEnumerator Start () {
		// Deadline two seconds from now, so the spawner must set FPSParams and timeLast before
		// then.
		float timeStart = (Time.time + 2);
		while (!this.FPSParams) {
			if (timeStart < Time.time) {
				UnityEngine.Object.Destroy(gameObject);
			}
			yield return null;
		}
		origine = this.FPSParams.gameObject;
		this.FPSParams.acierRenforceActif = true;
		// Absolute end time, e.g. Time.time 100 with timeLast 8 stores 108.
		this.FPSParams.timeAcierRenforce = Time.time + timeLast;
		transform.parent = origine.transform;
		transform.localPosition = new Vector3(0, -0.8F, 0);
		transform.localScale = new Vector3(0.8F, 3.5F, 0.8F);
		fx = transform.Find("fx");
		if (origine == Memory.PlayerOrigine) {
			UnityEngine.Object.Destroy(fx.gameObject);
		}
		else {
			fx.GetComponent<UnityEngine.Renderer>().material.color = Calculate.GetCouleur(this.FPSParams.classeFinal[1]);
		}
		if (this.FPSParams.isMine && this.FPSParams.isPlayer) {
			StartCoroutine(Memory.Interface2.StartTimeout("AcierRenforce"));
		}
		yield return new WaitForSeconds(timeLast);
		Kill();
	}

	public virtual void FixedUpdate () {
		if (!fx) {
			return;
		}
		// Turns fx by 60 degrees per second around local Y, so a 0.02 s fixed step turns it 1.2
		// degrees.
		float rotate = fx.localEulerAngles.y - 60 * Time.deltaTime;
		UnityEngine.Vector3 localEulerAngles = fx.localEulerAngles;
		localEulerAngles.y = rotate;
		fx.localEulerAngles = localEulerAngles;
	}
	
	
	/// <summary>
	/// Expects FPSParams to be set, because it is only reached after Start's wait.
	/// </summary>
	public virtual void Kill () {
		FPSParams.acierRenforceActif = false;
		if (FPSParams.isMine && FPSParams.isPlayer) {
			StartCoroutine(Memory.Interface2.StopTimeout("AcierRenforce"));
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
