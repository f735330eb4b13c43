/*
 * Sends a wave forward over the ground and damages what its child trigger touches. Start waits up
 * to 2 s for FPSParams and reads damage and the run time temps from vagueFinal. It links the child
 * named Vague back to this script through its VagueTrigger and raises that child to local y 0 at
 * 20 units per second. For temps seconds, FixedUpdate pushes the wave forward 30 units per second
 * and settles it over the nearest walkable ground below. Afterwards, Hide sinks the child to -15
 * and destroys the object. Hits follow the same layer 16 and tonneau rules as Tornade.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Vague : MonoBehaviour
{
    [NonSerialized] public FPSParams FPSParams;
	private GameObject origine;
	private int damage = 40;
	private float temps;
	private float startTime;
	private Quaternion originalRotation;
	private Transform thisTransform;
	private Transform vagueTransform;
	private bool hiding;
	private RaycastHit[] hits;
	private RaycastHit hit;
	private float maxDistance = 200f;
	private float minDistance;
	private float distance;
	private Vector3 posVague;
	private Vector3 normVague;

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

		this.thisTransform = transform;
		originalRotation = thisTransform.rotation;
		origine = FPSParams.gameObject;
		damage = FPSParams.vagueFinal.degat;
		temps = FPSParams.vagueFinal.speed;
		startTime = Time.time;
		vagueTransform = thisTransform.Find("Vague");
		if (vagueTransform)
		{
			VagueTrigger trigger = vagueTransform.GetComponent("VagueTrigger") as VagueTrigger;
			trigger.vague = this;
			while (vagueTransform.localPosition.y < 0 && !hiding)
			{
				float y = vagueTransform.localPosition.y + Time.deltaTime * 20f;
				Vector3 localPosition = vagueTransform.localPosition;
				localPosition.y = y;
				vagueTransform.localPosition = localPosition;
				yield return 0;
			}
			// The raising loop can overshoot above zero or stop early once hiding begins, so y is
			// set to exactly 0.
			var position = vagueTransform.localPosition;
			position.y = 0;
			vagueTransform.localPosition = position;
		}
	}

	public virtual void FixedUpdate()
	{
		if (Time.time < startTime + temps)
		{
			thisTransform.position = thisTransform.position + thisTransform.forward * Time.deltaTime * 30f;
            hits = Physics.RaycastAll(thisTransform.position + Vector3.up * maxDistance / 2, -Vector3.up, maxDistance, Memory.LayerWalkable);
			minDistance = maxDistance;
			posVague = Vector3.zero;
			normVague = Vector3.zero;
			foreach (RaycastHit m_hit in hits)
			{
				hit = m_hit;
				distance = (thisTransform.position - hit.point).magnitude;
				if (distance < minDistance)
				{
					minDistance = distance;
					posVague = hit.point;
					normVague = hit.normal;
				}
			}
			if (posVague != Vector3.zero)
			{
				// Ground lower than 3 units above WaterLevel is treated as water: the wave hovers
				// at WaterLevel + 3 with its original heading and no pitch. Higher ground holds it
				// 6 units up, tilted to the surface normal. Slerp with t = deltaTime covers about
				// 2% of the gap per 0.02 s step.
				if (posVague.y - 3 < Memory.WaterLevel)
				{
                    thisTransform.position = Vector3.Slerp(thisTransform.position, new Vector3(posVague.x, Memory.WaterLevel + 3, posVague.z), Time.deltaTime);
					thisTransform.rotation = originalRotation;
					var eulerAngles = thisTransform.eulerAngles;
					eulerAngles.x = 0;
					thisTransform.eulerAngles = eulerAngles;
				}
				else
				{
					thisTransform.position = Vector3.Slerp(thisTransform.position, posVague + Vector3.up * 6, Time.deltaTime);
					thisTransform.rotation = Quaternion.FromToRotation(Vector3.up, normVague) * originalRotation;
				}
			}
			else
			{
				// With no walkable hit below, the wave climbs along its up axis at 25 units per
				// second.
				thisTransform.position = thisTransform.position + thisTransform.up * Time.deltaTime * 25f;
			}
		}
		else
		{
			// Moving startTime 20 s ahead and checking hiding keep Hide from starting twice.
			startTime = Time.time + 20f;

			if (!hiding)
			{
				StartCoroutine(Hide());
			}
		}
	}

	public virtual IEnumerator Hide()
	{
		hiding = true;
		if (vagueTransform)
		{
			while (vagueTransform.localPosition.y > -15.0)
			{
				float y = vagueTransform.localPosition.y - Time.deltaTime * 25f;
				Vector3 localPosition = vagueTransform.localPosition;
				localPosition.y = y;
				vagueTransform.localPosition = localPosition;
				yield return 0;
			}
		}
		Destroy(gameObject);
	}

	public virtual void OnVagueTriggerEnter(Collider other)
	{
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
			fpsParams.RemovePtsVie(damage, origine, "Vague", false);
		}
	}
}
