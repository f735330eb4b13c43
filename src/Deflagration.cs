/*
 * Growing sphere effect whose radius and damage come from FPSParams.deflagrationFinal once
 * FPSParams is assigned, within two seconds of spawning. Start tints the mesh, light and fire
 * particles, sizes the sceau child, plays the sound and starts UpdateAnim. UpdateAnim grows the
 * sphere toward rayon for a time set by rayon, then hands over to Stop, which shrinks it and
 * destroys it. OnTriggerEnter damages and pushes characters, sparks and damages barrels, and
 * shrinks both radii when two deflagrations meet.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class Deflagration : MonoBehaviour {
	[NonSerialized]
	public FPSParams FPSParams=null;
	[NonSerialized]
	public float rayon;
	GameObject origine;
	Transform thisTransform;
	Light thisLight;
	ParticleSystem fireParticles;
	sceau sc;
	Collider[] colliders;
	int damage;
	
	/// <summary>
	/// Default damage, used until Start reads deflagrationFinal.degat.
	/// </summary>
	public Deflagration () {
		damage = 40;
	}
	
	public virtual IEnumerator Start () {
		float timeStart = (Time.time + 2);
		while (!this.FPSParams) {
			if (timeStart < Time.time) {
				UnityEngine.Object.Destroy(gameObject);
			}
			yield return null;
		}
		thisTransform = transform;
		thisLight = thisTransform.Find("light").gameObject.GetComponent<Light>();
		if (this.FPSParams) {
			origine = this.FPSParams.gameObject;
			rayon = this.FPSParams.deflagrationFinal.rayon;
			damage = this.FPSParams.deflagrationFinal.degat;
			Color color = Calculate.GetCouleur(this.FPSParams.classeFinal[1]);
			gameObject.GetComponent<UnityEngine.Renderer>().material.color = color;
			Color colorDeflagration = gameObject.GetComponent<UnityEngine.Renderer>().material.color;
			colorDeflagration.a = 1F;
			gameObject.GetComponent<UnityEngine.Renderer>().material.color = colorDeflagration;
			if (QualitySettings.GetQualityLevel() > 3) {
				thisLight.enabled = true;
				thisLight.color = color;
				// Initial range is rayon plus 14, rounded, and intensity starts at 0 so the light
				// fades in during UpdateAnim.
				thisLight.range = Mathf.RoundToInt(rayon + 4 + 10);
				thisLight.intensity = 0;
			}
			else {
				thisLight.enabled = false;
			}
			ParticleSystem fireEmitter = thisTransform.Find("fire").gameObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			Gradient gradient = new Gradient();
			gradient.SetKeys(new GradientColorKey[] {new GradientColorKey(color, 0.3f), new GradientColorKey(color, 0.9f)}, 
				new GradientAlphaKey[] {new GradientAlphaKey(1, 0), new GradientAlphaKey(0, 1)});
			UnityEngine.ParticleSystem.ColorOverLifetimeModule col = fireEmitter.colorOverLifetime;
			UnityEngine.ParticleSystem.MainModule main = fireEmitter.main;
			main.startColor = color;
			col.color = gradient;
			// Emits rayon plus 6 particles, rounded, e.g. 16 for a rayon of 10.
			fireEmitter.Emit(Mathf.RoundToInt(rayon - 4 + 10));
			fireParticles = thisTransform.Find("fire").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			fireParticles.Play();
			sc = thisTransform.Find("sceau").GetComponent(typeof(sceau)) as sceau;
			sc.rayon = rayon;
			GetComponent<AudioSource>().Play();
			StartCoroutine(UpdateAnim());
		}
	}
	
	public virtual IEnumerator UpdateAnim () {
		float lastTime = Time.time;
		while (true) {
			// The effect disappears if its owner no longer exists.
			if (!origine) {
				UnityEngine.Object.Destroy(gameObject);
			}
			else {
				// Each step moves scale a fraction deltaTime*2 toward rayon, so it approaches
				// rayon without reaching it exactly.
				thisTransform.localScale = Vector3.Slerp(thisTransform.localScale, Vector3.one * rayon, Time.deltaTime * 2);
				if (thisLight.enabled) {
					thisLight.range = Mathf.Lerp(thisLight.range, rayon, Time.deltaTime);
					thisLight.intensity = Mathf.Lerp(thisLight.intensity, 8, Time.deltaTime);
				}
				// Growth lasts rayon / fixedDeltaTime / 500 seconds from the coroutine start, e.g.
				// rayon 10 with a 0.02 s step gives 1 second.
				if (lastTime + (rayon / Time.fixedDeltaTime / 500f) < Time.time) {
					StartCoroutine(Stop());
					yield break;
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	public virtual IEnumerator Stop () {
		fireParticles.Stop();
		sc.isPlaying = false;
		while (true) {
			thisTransform.localScale = Vector3.Slerp(thisTransform.localScale, Vector3.zero, Time.deltaTime * 5);
			if (thisLight.enabled) {
				thisLight.range = Mathf.Lerp(thisLight.range, 0, Time.deltaTime * 10);
				thisLight.intensity = Mathf.Lerp(thisLight.intensity, 0, Time.deltaTime * 10);
			}
			// Shrinking uses a fraction deltaTime*5 per step, and the object is destroyed once
			// scale x falls below 0.5.
			if (thisTransform.localScale.x < 0.5F) {
				UnityEngine.Object.Destroy(gameObject);
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	public virtual void OnTriggerEnter ( Collider collid  ) {
		Vector3 point = default(Vector3);
		// thisTransform is only set after Start's wait, so contacts before then are ignored.
		if (!this.FPSParams || !thisTransform) {
			return;
		}
		GameObject go = collid.gameObject;
		// Solid colliders are the damage targets. Among triggers, only layer 24 objects that carry
		// a Deflagration are handled, as a clash between two effects.
		if (!collid.isTrigger) {
			if (go != origine) {
				if (go.layer == 16) {
					DoDamage(go);
				}
				else if (go.layer != 18) {
					point = collid.ClosestPointOnBounds(thisTransform.position);
					Memory.Etincelle.Spawn(point, UnityEngine.Quaternion.identity);
					if (go.tag == "tonneau") {
						Tonneau tonneau = go.GetComponent("Tonneau") as Tonneau;
						if (tonneau) {
							tonneau.RemovePtsVie(damage, origine);
						}
					}
				}
			}
		}
		else if (go.layer == 24) {
			Deflagration deflagration = go.GetComponent("Deflagration") as Deflagration;
			if (deflagration) {
				point = collid.ClosestPointOnBounds(thisTransform.position);
				for (int i = 0; i < 6; i++) {
					// Six sparks at random offsets within ±2 on x and z and ±6 on y.
					Memory.Etincelle.Spawn(point + new Vector3(2 - UnityEngine.Random.value * 4, 6 - UnityEngine.Random.value * 12, 2 - UnityEngine.Random.value * 4), UnityEngine.Quaternion.identity);
				}
				// Only the effect whose rayon is at least the other's splits the space; with equal
				// radii, both run it. Twice the centre distance is shared in proportion to the
				// current scales, and each share is capped at its current rayon. For example,
				// scales 4 and 6 with centres 5 apart give a distance of 10, then 4 for the other
				// and 6 for this one.
				if (rayon >= deflagration.rayon) {
					float distance = (deflagration.transform.position - thisTransform.position).magnitude * 2f;
					float dRayon = deflagration.transform.localScale.x;
					float rayonScale = thisTransform.localScale.x;
					deflagration.rayon = Mathf.Clamp(dRayon * distance / (dRayon + rayonScale), 0, deflagration.rayon);
					rayon = Mathf.Clamp(rayonScale * distance / (dRayon + rayonScale), 0, rayon);
				}
			}
		}
	}

	public virtual void DoDamage ( GameObject player  ) {
		if (!player) {
			return;
		}
		FPSParams fpsParams = player.GetComponent("FPSParams") as FPSParams;
		if (fpsParams) {
			fpsParams.RemovePtsVie(damage, origine, "Deflagration", false);
			// Knockback with strength damage times 1.5 over rayon is skipped in RELIQUE mode and
			// for the character whose id equals Memory.parcheminOwner.
			if (Memory.partie != (int)GameMode.RELIQUE && Cure.deObfuscate(fpsParams.id) != Memory.parcheminOwner) {
				fpsParams.AddForce(thisTransform.position, damage * 1.5F, rayon);
			}
		}
	}
}
