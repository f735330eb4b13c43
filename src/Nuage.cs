using System;
using UnityEngine;

[Serializable]
public class Nuage : MonoBehaviour {
	bool isEmitting =  false;
	ParticleSystem emiter;
	AudioSource audiosource;
	
	public virtual void Start () {
		audiosource = GetComponent<AudioSource>();
		// Stays silent until emission actually begins; playEmit raises the volume.
		audiosource.volume = 0;
		emiter = GetComponent("ParticleSystem") as ParticleSystem;
	}
	
	/// <summary>
	/// Emits a one-off burst of the given size. Any positive count also starts continuous emission
	/// and sound, while zero or a negative count changes nothing.
	/// </summary>
	public virtual void changeEmission ( int emit  ) {
		if (emiter) {
			emiter.Emit(emit);
			if (emit>0)
				playEmit();
		}
	}
	
	public virtual void setPitch ( float f  ) {
		audiosource.pitch = f;
	}
	
	public virtual void stopEmit () {
		isEmitting =  false;
		audiosource.volume = 0;
		if (emiter) {
			emiter.Stop();
		}
	}

	/// <summary>
	/// The isEmitting flag keeps repeated calls from restarting the sound or the particle system;
	/// only stopEmit clears it.
	/// </summary>
	public virtual void playEmit ( )  {
		if (!isEmitting) {
			isEmitting = true;
			if (!audiosource.isPlaying)
				audiosource.Play();
			audiosource.volume = 0.8F;
			if (emiter) {
				emiter.Play();
			}
		}
	}
	
	/// <summary>
	/// Maps a world position onto the terrain's alphamap grid. For example, x 50 on a 100-unit
	/// terrain with a 512-wide map gives column 256. Positions off the terrain give indices that
	/// GetAlphamaps may reject.
	/// </summary>
	public virtual float[] GetTextureMix (Vector3 worldPos) {
		// Calculate which splat map cell the worldPos falls within (ignoring y)
		int mapX = (int)(((worldPos.x - Memory.TerrainPos.x) / Memory.TerrainData.size.x) * Memory.TerrainData.alphamapWidth);
		int mapZ = (int)(((worldPos.z - Memory.TerrainPos.z) / Memory.TerrainData.size.z) * Memory.TerrainData.alphamapHeight);

		// Get the splat data for this cell as a 1x1xN 3d array (where N = number of textures)
		float[,,] splatmapData = Memory.TerrainData.GetAlphamaps(mapX, mapZ, 1, 1 );

		// Extract the 3D array data to a 1D array:
		float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];

		for (int n=0; n<cellMix.Length; ++n) {
			cellMix[n] = splatmapData[0, 0, n];
		}
		return cellMix;
	}

	/// <summary>
	/// Returns the index of the texture with the largest weight. If every weight is zero, index 0
	/// is returned.
	/// </summary>
	public virtual int GetMainTexture (Vector3 worldPos) {
		float[] mix = GetTextureMix(worldPos);

		float maxMix = 0;
		int maxIndex = 0;

		// Loop through each mix value and find the maximum
		for(int n=0; n<mix.Length; ++n) {
			if(mix[n] > maxMix ) {
				maxIndex = n;
				maxMix = mix[n];
			}
		}
		return maxIndex;
	}

}
