/*
 * Pooled explosion. On the first FixedUpdate after activation, Initialize bursts the etincelles,
 * explosion and smoke particles for one frame, starts the onomatopee and Deform coroutines, and
 * flashes the light child. The light fades each frame down to intensity 1 and switches off. Four
 * seconds later the onomatopee is hidden and the object returns to Memory.Explosion. OnDisable
 * clears initialized so the next spawn replays the sequence.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopExplosion : MonoBehaviour
{
	private ParticleSystem etincelles;
	private ParticleSystem explosion;
	private ParticleSystem smoke;
	private Onomatopee onomatopee;
	private Deform deform;
	private Light thisLight;

	private bool initialized;
	
	
    public virtual void Awake()
    {
    	etincelles = transform.Find("etincelles").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		etincelles.Stop();

		explosion = transform.Find("explosion").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		explosion.Stop();

		smoke = transform.Find("smoke").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		smoke.Stop();
		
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
		etincelles.Play();
		explosion.Play();
		smoke.Play();

		// The flash is shown only above quality level 3; at lower levels the light stays off while
		// the fade loop below still steps its intensity.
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
		etincelles.Stop();
		explosion.Stop();
		smoke.Stop();

		// Stepping 0.1 per frame from 6 down to 1 takes about 50 frames, so the flash lasts longer
		// at lower frame rates.
		while(thisLight.intensity > 1)
		{
			thisLight.intensity -= 0.1f;
			yield return null;
		}
		
		thisLight.enabled = false;
		
		yield return new WaitForSeconds(4f);
	
		onomatopee.Hide();
		Memory.Explosion.Unspawn(gameObject);
		
		}
}
