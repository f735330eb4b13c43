/*
 * Pooled effect that runs once on its first FixedUpdate after activation. It plays its AudioSource
 * if silent and bursts the particle system for one frame, then returns itself to
 * Memory.ArbreMarche 1.5 seconds later. OnDisable rearms it for the next spawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopArbreParticules : MonoBehaviour
{
	private ParticleSystem pe;
	private bool initialized;
	
	
    public virtual void Awake()
    {
    	pe = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe.Stop();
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
		if(!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
		pe.Play();
		yield return null;
		pe.Stop();
		yield return new WaitForSeconds(1.5f);
	
		Memory.ArbreMarche.Unspawn(gameObject);
		
		}
}
