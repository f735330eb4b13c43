/*
 * Pooled effect that bursts its Dirt and Dust particle systems for one frame on the first
 * FixedUpdate after activation, then returns itself to Memory.DirtDust one second later. OnDisable
 * clears initialized so the next spawn replays it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopDirtAndDust : MonoBehaviour
{
	private ParticleSystem dirt;
	private ParticleSystem dust;
	
	private bool initialized;
	
	
    public virtual void Awake()
    {
    	dirt = transform.Find("Dirt").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		dirt.Stop();

		dust = transform.Find("Dust").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		dust.Stop();
    }

    public virtual void FixedUpdate()
	{
		if(!initialized)
		{
			StartCoroutine(Initialize());
		}
	}
    
	public virtual void OnDisable()
	{
			initialized = false;
	}
	
	
	public virtual IEnumerator Initialize () {
		initialized = true;
		dirt.Play();
		dust.Play();
		yield return null;
		dirt.Stop();
		dust.Stop();
		yield return new WaitForSeconds(1f);
	
		Memory.DirtDust.Unspawn(gameObject);
		
		}
}
