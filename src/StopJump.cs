/*
 * Pooled effect that bursts its particle system for one frame on the first FixedUpdate after
 * activation and returns itself to Memory.Jump 0.6 seconds later; OnDisable rearms it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopJump : MonoBehaviour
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
		pe.Play();
		yield return null;
		pe.Stop();
		yield return new WaitForSeconds(0.6f);
	
		Memory.Jump.Unspawn(gameObject);
		
		}
}
