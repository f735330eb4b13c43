/*
 * Switches a player's view into and out of underwater fog, sound and overlay effects by comparing
 * its height with Memory.WaterLevel at each physics step. Start records the default fog and, once
 * Memory.Map is set, gathers the map's looping audio sources. FixedUpdate does nothing until that
 * list exists, then toggles the below flag, and normalEffect restores the surface state.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class UnderwaterEffects : MonoBehaviour {

	public GameObject underWater;
	GameObject instanceUnderWater;
	bool below = false;
	Color defaultFogColor;
	float defaultFogStart;
	float defaultFogEnd;
	AudioSource[] sons;
	AudioSource sonEau;
	Transform thisTransform;
	FPSParams FPSParams;
	Vector3 oldPosition;

	public virtual IEnumerator Start() {
		yield return null;

		// --- Defauts
		defaultFogColor = RenderSettings.fogColor;
		// One specific fog colour is replaced by a fixed default. Any other scene colour is kept.
		if (defaultFogColor == new UnityEngine.Color(0.1f, 0.5f, 0.5f, 0.8f)) {
			defaultFogColor = new UnityEngine.Color(0.651f, 0.764f, 0.827f, 1f);
		}
		defaultFogStart = 150f;
		defaultFogEnd = 600f;
		RenderSettings.fogColor = defaultFogColor;
		RenderSettings.fogStartDistance = defaultFogStart;
		RenderSettings.fogEndDistance = defaultFogEnd;
		// ---

		below = false;
		thisTransform = transform;
		oldPosition = thisTransform.position;
		FPSParams = thisTransform.parent.GetComponent("FPSParams") as FPSParams;
		sonEau = thisTransform.parent.GetComponent< AudioSource >();

		while(!Memory.Map) {
			yield return null;
		}
		Component[] sound = Memory.Map.GetComponentsInChildren(typeof(AudioSource));
		AudioSource son = null;
		int nb = 0;
		// Two passes: the first counts looping sources, the second fills an array of exactly that
		// size.
		foreach (Component bruit in sound) {
			if ((bruit as AudioSource).loop)
				nb ++;
		}
		sons = new AudioSource[nb];
		int j = 0;
		for(int i = 0; i < sound.Length; i ++) {
			son = sound[i] as AudioSource;
			if (son.loop) {
				sons[j] = son;
				j ++;
			}
		}
	}

	public virtual void FixedUpdate() {
		if (sons == null)
			return;

		if (!below) {

			// With WaterLevel 10 the switch happens below y 11.8, and surfacing uses the same
			// threshold. A dead player never enters the underwater state.
			if (thisTransform.position.y < Memory.WaterLevel + 1.8f && !FPSParams.alreadyDied) {
				RenderSettings.fog = true;
				RenderSettings.fogColor = Memory.UnderWaterColor;
				RenderSettings.fogStartDistance = 10;
				RenderSettings.fogEndDistance = 75;
				instanceUnderWater = Instantiate(underWater, thisTransform.position, Quaternion.identity) as GameObject;
				instanceUnderWater.transform.parent = thisTransform;
				instanceUnderWater.transform.localPosition = new Vector3(0f,-4f,2f);
				foreach(AudioSource s in sons) {
					if (s.isPlaying)
						s.Stop();
				}
				if (!sonEau.isPlaying)
					sonEau.Play();

				Vector3 relativeVelocity = thisTransform.InverseTransformDirection(thisTransform.position - oldPosition);
				// Moving more than 0.5 units since the last step spawns a splash at WaterLevel +
				// 2.
				if (relativeVelocity.magnitude > 0.5f) {
					Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2, thisTransform.position.z), Quaternion.identity);
				}
				below = true;
			}
			
		} else if (thisTransform.position.y >= Memory.WaterLevel + 1.8f || FPSParams.alreadyDied) {
			normalEffect();
			below = false;
		}
		// More than 100 units below the water costs 10 points each step and keeps below set.
		if (thisTransform.position.y < Memory.WaterLevel - 100) {
			FPSParams.RemovePtsVie(10f, thisTransform.parent.gameObject, "Poison", false);
			below = true;
		}
		oldPosition = thisTransform.position;

		if (FPSParams.alreadyDied) {
			normalEffect();
		}
	}

	public virtual void normalEffect() {
		if (!sonEau)
			return;
		RenderSettings.fogColor = defaultFogColor;
		RenderSettings.fogStartDistance = defaultFogStart;
		RenderSettings.fogEndDistance = defaultFogEnd;
		if (instanceUnderWater) {
			Destroy(instanceUnderWater);
		}
		// Ambient loops restart only while the water sound is playing, so later calls only reset
		// the fog and remove any overlay.
		if (sonEau.isPlaying) {
			if (sons != null) {
				foreach (AudioSource s in sons) {
					if (s != null && !s.isPlaying)
						s.Play();
				}
			}
			sonEau.Stop();
		}
	}
}
