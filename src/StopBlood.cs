using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopBlood : MonoBehaviour
{
	private ParticleSystem pe1;
	private ParticleSystem pe2;
	private Onomatopee onomatopee;
	
	private bool initialized;
	
	
    public virtual void Awake()
    {
    	// The children "Etincelle", "Halo" and "onomatopee" must exist, or Awake throws.
    	pe1 = transform.Find("Etincelle").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe1.Stop();

		pe2 = transform.Find("Halo").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe2.Stop();
		
		onomatopee = transform.Find("onomatopee").GetComponent("Onomatopee") as Onomatopee;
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
		pe1.Play();
		pe2.Play();

		StartCoroutine(onomatopee.Launch());
		
		yield return null;
		pe1.Stop();
		pe2.Stop();
		
		yield return new WaitForSeconds(2f);
	
		onomatopee.Hide();
		// Detaches from any parent it was attached to while it was out of the pool.
		transform.parent = null;
		
		// Returns to the pool matching the age check, which must be the same pool it was spawned
		// from.
		if(Memory.age >= Memory.pegi12)
        {
			Memory.BloodReal.Unspawn(gameObject);
		}
		else
		{
			Memory.Blood.Unspawn(gameObject);
		}
	}
}
