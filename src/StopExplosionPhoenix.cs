using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopExplosionPhoenix : MonoBehaviour
{
	private ParticleSystem explosion;
	private ParticleSystem smoke;
	private Onomatopee onomatopee1;
	private Onomatopee onomatopee2;
	private Deform deform;
	private Light thisLight;
	
	private bool initialized;
	
	
    public virtual void Awake()
    {
    	explosion = transform.Find("explosion").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		explosion.Stop();

		smoke = transform.Find("smoke").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		smoke.Stop();

		onomatopee1 = transform.Find("onomatopee1").GetComponent("Onomatopee") as Onomatopee;
		onomatopee2 = transform.Find("onomatopee2").GetComponent("Onomatopee") as Onomatopee;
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
		explosion.Play();
		smoke.Play();

		// Pooled explosion with two onomatopees. On the first FixedUpdate after activation it
		// bursts the explosion and smoke particles for one frame, launches both onomatopees and
		// the Deform coroutine, and flashes the light child. After the light fades out and six
		// more seconds pass, it hides both onomatopees and returns to Memory.ExplosionPhoenix.
		// OnDisable rearms it.
		if(QualitySettings.GetQualityLevel() > 3)
		{
			thisLight.enabled = true;
			thisLight.intensity = 6;
		}
		else
		{
			thisLight.enabled = false;
		}
		
		StartCoroutine(onomatopee1.Launch());
		StartCoroutine(onomatopee2.Launch());
		StartCoroutine(deform.Launch());
		
		yield return null;
		explosion.Stop();
		smoke.Stop();

		// From intensity 6 at 0.1 per frame, the fade to 1 takes about 50 frames; the light is
		// disabled afterwards, even at low quality where it was never on.
		while(thisLight.intensity > 1)
		{
			thisLight.intensity -= 0.1f;
			yield return null;
		}
		
		thisLight.enabled = false;
		
		yield return new WaitForSeconds(6f);
	
		onomatopee1.Hide();
		onomatopee2.Hide();
		Memory.ExplosionPhoenix.Unspawn(gameObject);
		
		}
}
