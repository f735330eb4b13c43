/*
 * Timed effect on the character whose FPSParams is set after spawning; it marks chakraVieActif
 * with an end time in timeChakraVie. Start waits up to two seconds for FPSParams and plays the
 * Coeur sound if it is not already playing. It also starts the interface timeout for the local
 * player, parents itself to the owner, and either stops its particles for Memory.PlayerOrigine or
 * tints them. Unlike the other timed effects, its lifetime is checked in FixedUpdate against
 * timeChakraVie, so other code that moves that time lengthens or shortens it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class ChakraVie : MonoBehaviour {
	[NonSerialized]
	public FPSParams FPSParams=null;
	[NonSerialized]
	public float timeLast;
	GameObject origine;
	ParticleSystem chakraParticles;
	public virtual IEnumerator Start () {
		float timeStart = (Time.time + 2);
		while (!this.FPSParams) {
			if (timeStart < Time.time) {
				UnityEngine.Object.Destroy(gameObject);
			}
			yield return null;
		}
		this.FPSParams.chakraVieActif = true;
		this.FPSParams.timeChakraVie = Time.time + timeLast;
		origine = this.FPSParams.gameObject;
		Color color = Calculate.GetCouleur(this.FPSParams.classeFinal[1]);
		if (!this.FPSParams.Coeur.isPlaying) {
			this.FPSParams.Coeur.Play();
		}
		if (this.FPSParams.isMine && this.FPSParams.isPlayer) {
			StartCoroutine(Memory.Interface2.StartTimeout("ChakraVie"));
		}
		chakraParticles = gameObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		transform.parent = origine.transform;
		if (origine == Memory.PlayerOrigine) {
			GetComponent<UnityEngine.ParticleSystem>().Stop();
		}
		else {
			Gradient gradient = new Gradient();
			gradient.SetKeys(new GradientColorKey[] {new GradientColorKey(color, 0.3f), new GradientColorKey(color, 0.9f)}, 
				new GradientAlphaKey[] {new GradientAlphaKey(1, 0), new GradientAlphaKey(0, 1)});
			// These modules are struct handles, so setting properties through the local copies
			// still changes the particle system.
			UnityEngine.ParticleSystem.ColorOverLifetimeModule col = chakraParticles.colorOverLifetime;
			UnityEngine.ParticleSystem.MainModule main = chakraParticles.main;
			main.startColor = color;
			col.color = gradient;
		}
	}
	
	public virtual void FixedUpdate () {
		// Start sets origine once it has FPSParams and its timer.
		if (!origine) {
			return;
		}
		if (this.FPSParams.timeChakraVie < Time.time) {
			Kill();
			// Returning here stops the cas check below from calling Kill a second time in the same
			// step.
			return;
		}
		// The effect also ends early once the value read from FPSParams.cas drops to zero or
		// below.
		if (Cure.deObfuscate(this.FPSParams.cas) <= 0) {
			Kill();
		}
	}
	
	public virtual void Kill () {
		FPSParams.chakraVieActif = false;
		if (FPSParams.isMine && FPSParams.isPlayer) {
			StartCoroutine(Memory.Interface2.StopTimeout("ChakraVie"));
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
