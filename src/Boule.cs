/*
 * Pooled projectile that waits for a spawner to assign FPSParams and fromTransform, flies with an
 * impulse, and returns to Memory.BoulePool on a hit or after five seconds. FixedUpdate keeps
 * starting Initialize while initialized is false, and Initialize does nothing until FPSParams
 * exists. Initialize then sets size, damage, colour and velocity. Each physics step sweeps
 * linecasts from the previous position to the current one, then damages a character, sparks and
 * hurts a barrel, or slows down when it crosses a deflagration. OnDisable resets initialized so a
 * reused instance sets itself up again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class Boule : MonoBehaviour {
	public LayerMask layermask;
	public LayerMask layermaskReseau;
	public LayerMask layermaskDeflagration;
	[NonSerialized]
	public FPSParams FPSParams=null;
	[NonSerialized]
	public Transform fromTransform=null;
	float damage;
	GameObject origine;
	float rayon;
	Transform thisTransform;
	Light thisLight;
	Rigidbody thisRigidbody;
	RaycastHit hit;
	float dist;
	GameObject hitGo;
	bool soundWater =  false;
	Vector3 oldPos;
	bool ok;
	TrailRenderer trailRenderer;
	ParticleSystem fireEmitter;
	bool initialized;
	
	/// <summary>
	/// Default damage, used until Initialize reads bouleFinal.degat.
	/// </summary>
	public Boule () {
		damage = 40F;
	}
	
	public virtual void Awake () {
		thisTransform = transform;
		thisLight = thisTransform.Find("light").gameObject.GetComponent<Light>();
		thisRigidbody = GetComponent<Rigidbody>();
		GameObject halo = thisTransform.Find("Halo").gameObject;
		fireEmitter = halo.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		trailRenderer = GetComponent(typeof(TrailRenderer)) as TrailRenderer;
	}
	
	public virtual void OnDisable () {
		initialized =  false;
	}
	
	public virtual IEnumerator Initialize () {
		if (this.FPSParams) {
			initialized = true;
			thisRigidbody.isKinematic = false;
			origine = this.FPSParams.gameObject;
			rayon = this.FPSParams.bouleFinal.rayon;
			damage = this.FPSParams.bouleFinal.degat;
			Color color = Calculate.GetCouleur(this.FPSParams.classeFinal[1]);
			if (QualitySettings.GetQualityLevel() > 3) {
				thisLight.enabled = true;
				thisLight.color = color;
			}
			else {
				thisLight.enabled = false;
			}
			// Launch speed is the returned value times 20, clamped to 20..350: 10 gives 200, 20
			// gives 400 cut to 350, and 0 gives 20.
			float speed = Mathf.Clamp(Cure.deObfuscate(this.FPSParams.boule) * 20, 20, 350);
			// Clearing velocity first keeps leftover motion from a previous use out of the
			// impulse, so the result is speed divided by mass along fromTransform's forward.
			thisRigidbody.velocity = Vector3.zero;
			thisRigidbody.AddForce(fromTransform.TransformDirection(new UnityEngine.Vector3(0, 0, speed)), ForceMode.Impulse);
			// Starts one unit behind, so the first sweep already covers a segment before the ball
			// moves.
			oldPos = thisTransform.position - thisTransform.forward;
			soundWater =  false;
			// A ball launched under water counts as already splashed and spawns no water impact.
			if (oldPos.y < Memory.WaterLevel) {
				soundWater = true;
			}
			thisTransform.localScale = new Vector3(rayon, rayon, rayon);
			Gradient gradient = new Gradient();
			gradient.SetKeys(new GradientColorKey[] {new GradientColorKey(color, 0.3f), new GradientColorKey(color, 0.9f)}, 
				new GradientAlphaKey[] {new GradientAlphaKey(1, 0), new GradientAlphaKey(0, 1)});
			UnityEngine.ParticleSystem.ColorOverLifetimeModule col = fireEmitter.colorOverLifetime;
			col.color = gradient;
			UnityEngine.ParticleSystem.MainModule main = fireEmitter.main;
			main.startColor = color;
			// The cast truncates the count, so a rayon of 2.7 emits 2 particles.
			fireEmitter.Emit((int)rayon);
			fireEmitter.Play();
			trailRenderer.enabled = true;
			Color colorTrail = color;
			colorTrail.a = 0.4F;
			trailRenderer.material.SetColor("_TintColor", colorTrail);
			GetComponent<UnityEngine.Renderer>().material.color = color;
			// Alpha is forced back to 1 after the colour is assigned.
			Color colorBoule = GetComponent<UnityEngine.Renderer>().material.color;
			colorBoule.a = 1F;
			GetComponent<UnityEngine.Renderer>().material.color = colorBoule;
			yield return new WaitForSeconds(5);
			Kill();
		}
	}
	
	public virtual void FixedUpdate () {
		if (!initialized) {
			StartCoroutine(Initialize());
		}
		if (!origine) {
			return;
		}
		if (thisTransform.position.y < Memory.WaterLevel && !soundWater) {
			Memory.EauImpact.Spawn(new UnityEngine.Vector3(thisTransform.position.x, Memory.WaterLevel + 2, thisTransform.position.z), UnityEngine.Quaternion.identity);
			soundWater = true;
		}
		ok =  false;
		// Five parallel lines: the centre and half a radius right, left, up and down, roughly
		// covering the ball's cross-section.
		Vector3[] lineOffsets = new Vector3[]{Vector3.zero, thisTransform.right * rayon / 2, 
			-(thisTransform.right * rayon) / 2, thisTransform.up * rayon / 2, -(thisTransform.up * rayon) / 2};
		if (Memory.isSolo) {
			foreach (Vector3 t in lineOffsets) {
				if (Physics.Linecast(oldPos + t, thisTransform.position + t, out hit, layermask, UnityEngine.QueryTriggerInteraction.Ignore)) {
					ok = true;
					break;
				}
			}
		}
		else {
			foreach (Vector3 t in lineOffsets) {
				// Online, three passes run in turn: the fixed mask, then layermaskReseau, then one
				// reverse cast. The reverse cast starts at the current position, so it can report
				// a collider that the forward centre cast began inside of.
				if (Physics.Linecast(oldPos + t, thisTransform.position + t, out hit, 65536, UnityEngine.QueryTriggerInteraction.Ignore)) {
					ok = true;
					break;
				}
			}
			if (!ok) {
				foreach (Vector3 t in lineOffsets) {
					if (Physics.Linecast(oldPos + t, thisTransform.position + t, out hit, layermaskReseau, UnityEngine.QueryTriggerInteraction.Ignore)) {
						ok = true;
						break;
					}
				}
			}
			if (!ok) {
				ok = Physics.Linecast(thisTransform.position,
					oldPos, out hit, layermaskReseau, UnityEngine.QueryTriggerInteraction.Ignore);
			}
		}
		// With no hit, crossing layermaskDeflagration divides velocity by 5 each step, e.g. 200,
		// then 40, then 8.
		if (!ok && Physics.Linecast(oldPos, thisTransform.position, layermaskDeflagration)) {
			thisRigidbody.velocity = thisRigidbody.velocity / 5;
		}
		if (ok) {
			hitGo = hit.collider.gameObject;
			// The owner is never damaged or sparked, and a hit on the owner does not end the ball.
			if (hitGo != origine) {
				// Layer 16 objects take DoDamage. Any other hit spawns a spark aligned to the
				// surface normal, and damages a "tonneau"-tagged object that has a Tonneau
				// component.
				if (hitGo.layer == 16) {
					if (hitGo != origine) {
						DoDamage(hitGo);
					}
				}
				else {
					Memory.Etincelle.Spawn(hit.point, UnityEngine.Quaternion.FromToRotation(Vector3.up, hit.normal));
					if (hitGo.tag == "tonneau") {
						Tonneau tonneau = hitGo.GetComponent("Tonneau") as Tonneau;
						if (tonneau) {
							tonneau.RemovePtsVie(damage, origine);
						}
					}
				}
				if (hitGo != origine) {
					Kill();
				}
			}
		}
		// Updated every step, so the next sweep starts where this one ended.
		oldPos = thisTransform.position;
	}
	
	public virtual void SetOrigine ( GameObject o  ) {
		origine = o;
	}
	
	/// <summary>
	/// Clears every reference, so a reused instance waits in Initialize until new FPSParams are
	/// assigned.
	/// </summary>
	public virtual void Kill () {
		trailRenderer.enabled = false;
		origine = null;
		this.FPSParams = null;
		fromTransform = null;
		thisRigidbody.isKinematic = true;
		Memory.BoulePool.Unspawn(gameObject);
	}

	public virtual void DoDamage ( GameObject player  ) {
		FPSParams fpsParams = player.GetComponent("FPSParams") as FPSParams;
		if (fpsParams) {
			// "Boule" is passed to RemovePtsVie as the damage source label.
			fpsParams.RemovePtsVie(damage, origine, "Boule", false);
		}
	}
}
