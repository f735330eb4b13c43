/*
 * Pooled water effect. On the first FixedUpdate after activation it plays its AudioSource if
 * silent, bursts the waterfallBottom particles for one frame and launches the optional onomatopee
 * child. After one second it hides the onomatopee and returns itself to a pool chosen by the
 * object's name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopEauParticules : MonoBehaviour
{
	private ParticleSystem pe;
	private Onomatopee onomatopee;
	private bool initialized;
	
	
    public virtual void Awake()
    {
    	pe = transform.Find("waterfallBottom").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		pe.Stop();

		Transform tmp_onomatopee = transform.Find("onomatopee");
		// The onomatopee child is optional; without it the later Launch and Hide calls are
		// skipped.
		if(tmp_onomatopee)
		{
			onomatopee = tmp_onomatopee.GetComponent("Onomatopee") as Onomatopee;
		}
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

		if(onomatopee)
		{
			StartCoroutine(onomatopee.Launch());
		}
		
		yield return null;
		pe.Stop();
		yield return new WaitForSeconds(1f);
	
		if(onomatopee)
		{
			onomatopee.Hide();
		}
		
		// Unity names instances after their prefab plus "(Clone)", so renaming the
		// EauParticulesMarche prefab would send its instances to Memory.EauImpact.
		if(gameObject.name == "EauParticulesMarche(Clone)")
		{
			Memory.EauMarche.Unspawn(gameObject);
		}
		else
		{
			Memory.EauImpact.Unspawn(gameObject);
		}
		
		}
}
