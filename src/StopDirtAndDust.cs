using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopDirtAndDust : MonoBehaviour
{
	private ParticleSystem pe1;
	private ParticleSystem pe2;
	
	private bool initialized;
	
	
    public virtual void Awake()
    {
    	pe1 = transform.Find("Dirt").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe1.Stop();

		pe2 = transform.Find("Dust").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe2.Stop();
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
	
	
	/// <summary>
	/// Bursts for one frame, then waits 1 s before returning to the DirtDust pool.
	/// </summary>
	public virtual IEnumerator Initialize () {
		initialized = true;
		pe1.Play();
		pe2.Play();
		yield return null;
		pe1.Stop();
		pe2.Stop();
		yield return new WaitForSeconds(1f);
	
		Memory.DirtDust.Unspawn(gameObject);
		
		}
}
