using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopExplosion : MonoBehaviour
{
	private ParticleSystem pe1;
	private ParticleSystem pe2;
	private ParticleSystem pe3;
	private Onomatopee onomatopee;
	private Deform deform;
	private Light thisLight;

	private bool initialized;
	
	
    public virtual void Awake()
    {
    	pe1 = transform.Find("etincelles").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe1.Stop();

		pe2 = transform.Find("explosion").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe2.Stop();

		pe3 = transform.Find("smoke").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe3.Stop();
		
		onomatopee = transform.Find("onomatopee").GetComponent("Onomatopee") as Onomatopee;
		deform = transform.Find("impactDeform").GetComponent("Deform") as Deform;

		thisLight = transform.Find("light").gameObject.GetComponent<Light>();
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
		pe3.Play();

		// The light is used only at quality levels above 3. With it off, the fade loop still runs
		// because intensity is not reset.
		if(QualitySettings.GetQualityLevel() > 3)
		{
			thisLight.enabled = true;
			thisLight.intensity = 6;
		}
		else
		{
			thisLight.enabled = false;
		}
		
		
		StartCoroutine(onomatopee.Launch());
		StartCoroutine(deform.Launch());
		
		yield return null;
		pe1.Stop();
		pe2.Stop();
		pe3.Stop();

		// Dropping 0.1 per frame from 6 to 1 takes about 50 frames.
		while(thisLight.intensity > 1)
		{
			thisLight.intensity -= 0.1f;
			yield return null;
		}
		
		thisLight.enabled = false;
		
		// Waits 4 s so smoke and the onomatopee can finish before returning to the pool.
		yield return new WaitForSeconds(4f);
	
		onomatopee.Hide();
		Memory.Explosion.Unspawn(gameObject);
		
		}
}
