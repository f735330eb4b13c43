/*
 * Pooled hit effect. On the first FixedUpdate after activation, Initialize bursts the Etincelle
 * and Halo particle systems for one frame and launches the onomatopee. Two seconds later it hides
 * the onomatopee, detaches, and returns to Memory.BloodReal when Memory.age is at least
 * Memory.pegi12, or to Memory.Blood otherwise. The initialized flag, reset in OnDisable, limits
 * this to one run per activation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopBlood : MonoBehaviour
{
	private ParticleSystem etincelle;
	private ParticleSystem halo;
	private Onomatopee onomatopee;
	
	private bool initialized;
	
	
    public virtual void Awake()
    {
    	etincelle = transform.Find("Etincelle").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		etincelle.Stop();

		halo = transform.Find("Halo").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		halo.Stop();
		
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
		etincelle.Play();
		halo.Play();

		StartCoroutine(onomatopee.Launch());
		
		yield return null;
		etincelle.Stop();
		halo.Stop();
		
		yield return new WaitForSeconds(2f);
	
		onomatopee.Hide();
		// Once detached, destroying the former parent no longer destroys this pooled object with
		// it.
		transform.parent = null;
		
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
