/*
 * Drives a tornado toward cible and damages what it touches. Start waits up to 2 s for FPSParams,
 * then takes the caster, damage and duration from tornadeFinal. FixedUpdate does nothing while
 * cible is zero and closes in until within one unit. It then circles cible at 600 degrees per
 * second while pushing forward 8 units per second for temps seconds. After that, Hide removes the
 * collider and destroys the object 3 s later.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Tornade : MonoBehaviour
{
	[NonSerialized] public FPSParams FPSParams;
	[NonSerialized] public Vector3 cible = Vector3.zero;
	private GameObject origine;
	private int damage = 40;
	private float temps;
	private bool turn;
	private float endTime;

	public virtual IEnumerator Start()
	{
		float timeStart = Time.time + 2f;
		while (!FPSParams)
		{
			if (timeStart < Time.time)
			{
				Destroy(gameObject);
			}

			yield return 0;
		}

		origine = FPSParams.gameObject;
		damage = FPSParams.tornadeFinal.degat;
		temps = FPSParams.tornadeFinal.val2;
	}
	
	public virtual void FixedUpdate()
	{
		if (cible == Vector3.zero){ return; }
		if (Vector3.Distance(this.transform.position, cible) < 1f && !turn)
		{
			turn = true;
			endTime = Time.time + temps;
		}
		if (turn)
		{
			if (Time.time < endTime)
			{
				this.transform.RotateAround(cible, Vector3.up, 600 * Time.deltaTime);
				this.transform.position = this.transform.position + this.transform.forward * Time.deltaTime * 8f;
			}
			else
			{
				// Pushes endTime 20 s ahead so Hide is not started again on every physics step
				// during its 3-second delay.
				endTime = Time.time + 20f;
				this.StartCoroutine(Hide());
			}
		}
		else
		{
			this.transform.position = Memory.ConstantSlerp(this.transform.position, cible, 6f * Time.deltaTime);
		}
	}

	public virtual IEnumerator Hide()
	{
		Destroy(GetComponent<Collider>());
		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Trigger colliders are ignored. Layer 16 objects other than the caster take damage;
		// anything else gets a Memory.Etincelle spawn and, if tagged tonneau, Tonneau damage.
		if (other.isTrigger) return;
		
		GameObject go = other.gameObject;
		
		if (go.layer == 16)
		{
			if (go != origine)
			{
				DoDamage(go);
			}
		}
		else
		{
			Memory.Etincelle.Spawn(other.transform.position, other.transform.rotation);
			if (go.tag == "tonneau")
			{
				Tonneau tonneau = go.GetComponent("Tonneau") as Tonneau;
				if (tonneau)
				{
					tonneau.RemovePtsVie(damage, origine);
				}
			}
		}
	}

    public virtual void DoDamage(GameObject player)
	{
		FPSParams fpsParams = player.GetComponent("FPSParams") as FPSParams;

		if (fpsParams)
		{
			fpsParams.RemovePtsVie(damage, origine, "Tornade", false);
		}
	}
}
