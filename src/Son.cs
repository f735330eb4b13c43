/*
 * Drives music with three child AudioSources: Ambiance, a looping Baston, and a Gong played before
 * Baston. LaunchCalm and LaunchStress set isAmbiance and start PlayCoroutine. That coroutine
 * either fades Ambiance in while fading Baston out, or stops Ambiance and starts PlayBaston.
 * LaunchStress also schedules a return to calm 20 seconds later. AmbianceSound and BastonSound
 * record which track is running and gate each start and stop. Volumes follow Memory.VolumeMusique,
 * and a music volume of zero stops both tracks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Son : MonoBehaviour
{
	private AudioSource Ambiance;
	private AudioSource Baston;
	private AudioSource Gong;
	
	public AudioClip[] ListeSonAmbiance;
	public AudioClip[] ListeSonBaston;
	
	private bool BastonSound;
	private bool AmbianceSound;
	private float fadeSpeed = 0.005f;
	
	private bool isAmbiance = true;
	
	private int NumBaston;
	private int _NumAmbiance;
	
	
	public virtual void Start()
	{
		// The sources are taken by child order as Ambiance, Baston and Gong, so at least three
		// AudioSources must sit under this object in that order.
		Component[] audiosources = gameObject.GetComponentsInChildren(typeof(AudioSource));
		Ambiance = audiosources[0] as AudioSource;
		Baston = audiosources[1] as AudioSource;
		Gong = audiosources[2] as AudioSource;

		// Listener volume is ignored, so loudness comes only from the volume values this class
		// copies from Memory.VolumeMusique.
		Ambiance.ignoreListenerVolume = true;
		Ambiance.loop = false;
		Ambiance.volume = 0;

		Baston.ignoreListenerVolume = true;
		Baston.loop = true;
		Baston.volume = 0;

		Gong.ignoreListenerVolume = true;
		Gong.loop = false;
		Gong.volume = 0;
		

		AmbianceSound = false;
		BastonSound = false;

		// Integer Random.Range excludes its upper bound, so the value is 3 or 4. Making NumBaston
		// equal lets the first PlayCoroutine start Ambiance straight away.
		_NumAmbiance = Random.Range(3,5);
		NumBaston = _NumAmbiance;

		LaunchCalm();
	}

	/// <summary>
	/// Only sources flagged as playing are updated, so a stopped source stays at zero.
	/// </summary>
	public virtual void UpdateVolume()
	{
		
		if(AmbianceSound)
		{
			Ambiance.volume = Memory.VolumeMusique;
		}
		if(BastonSound)
		{
			Baston.volume = Memory.VolumeMusique;
			Gong.volume = Memory.VolumeMusique;
		}
	}
	
	public virtual IEnumerator PlayCoroutine()
	{
		if(Memory.VolumeMusique > 0)
        {
			if(isAmbiance)
			{

				// Ambiance restarts only once NumBaston, which each Baston start increments,
				// equals _NumAmbiance. Example: with 3, calm phases after the first and second
				// stress leave Ambiance silent, and after the third it restarts and the counter
				// resets.
				if(!AmbianceSound && NumBaston == _NumAmbiance)
				{
					NumBaston = 0;
					_NumAmbiance = Random.Range(3,5);
					
					PlayAmbiance();
					// Each frame adds fadeSpeed/4 = 0.00125, so reaching a volume of 1 takes 800
					// frames; during this loop Baston falls by the same step.
					while(Ambiance.volume < Memory.VolumeMusique)
					{
							
						if(BastonSound)
						{
							Baston.volume -= fadeSpeed / 4;
							
							if(Baston.volume <= 0)
							{
								StartCoroutine(StopBaston());
							}
						}
							
						
						Ambiance.volume += fadeSpeed / 4; 
						
						yield return null;
					}
				}

				// Runs whether or not Ambiance was restarted above, so every calm launch fades a
				// playing Baston down to zero.
				if(BastonSound)
				{
					while(Baston.volume > 0)
					{
						Baston.volume -= fadeSpeed / 4;
						
						if(Baston.volume <= 0)
						{
							StartCoroutine(StopBaston());
						}
						
						yield return null;
					}
				}
			}

			
			else
			{
				if(!BastonSound)
				{
					NumBaston++;
					StopAmbiance();
					// Started by name so StopBaston can cancel it with StopCoroutine("PlayBaston")
					// while the gong delay is still running.
					StartCoroutine("PlayBaston");
				}
			}
		}
		else
		{
			// At zero music volume both tracks are cut at once instead of faded.
			StartCoroutine(StopBaston());
			StopAmbiance();
		}

	}
	
	/////////////
	///CALME/////
	/////////////
	public virtual void LaunchCalm()
	{

		isAmbiance = true;

		StartCoroutine("PlayCoroutine");
		
	}
	
	public virtual void PlayAmbiance()
	{
		if(!AmbianceSound)
		{
			AmbianceSound = true;
			// Integer Random.Range keeps the index below Length; an empty list makes the index 0
			// and the lookup throws.
			Ambiance.clip = ListeSonAmbiance[Random.Range(0,ListeSonAmbiance.Length)];
			Ambiance.Play();
		}
	}
	public virtual void StopAmbiance()
	{
		if(AmbianceSound)
		{
			// The volume is zeroed so the next fade-in starts from silence.
			Ambiance.volume = 0;
			Ambiance.Stop();
			AmbianceSound = false;
		}
	}
	
	

	/////////////
	///STRESS////
	/////////////
	public virtual void LaunchStress()
	{

		isAmbiance = false;

		// Cancelling first keeps a single pending return to calm, so repeated stress launches push
		// it back to 20 seconds after the latest one.
		CancelInvoke("LaunchCalm");
		Invoke("LaunchCalm",20);

		StartCoroutine("PlayCoroutine");
		
	}
	
	public virtual IEnumerator PlayBaston()
	{
		if(!BastonSound)
		{
			BastonSound = true;
			// The gong plays alone for 3 seconds, then Baston starts directly at full music volume
			// without a fade.
			Gong.volume = Memory.VolumeMusique;
			Gong.Play();
			yield return new WaitForSeconds(3);
			Baston.clip = ListeSonBaston[Random.Range(0,ListeSonBaston.Length)];
			Baston.volume = Memory.VolumeMusique;
			Baston.Play();
		}
	}
	public virtual IEnumerator StopBaston()
	{
		if(BastonSound)
		{
			// Cancels a PlayBaston still waiting out its gong delay, so Baston cannot start after
			// this stop.
			StopCoroutine("PlayBaston");
			yield return null;
			if(Baston.isPlaying)
			{
				Baston.volume = 0;
				Baston.Stop();
			}

			if(Gong.isPlaying)
			{
				Gong.volume = 0;
				Gong.Stop();
			}
			
			
			BastonSound = false;
		}
	}
	
}
