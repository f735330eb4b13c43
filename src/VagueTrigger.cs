/*
 * Passes trigger entries on this collider to the linked Vague, once Vague's Start has set vague.
 */
using System;
using UnityEngine;

[Serializable]
public class VagueTrigger : MonoBehaviour
{
	[NonSerialized] public Vague vague;

	public virtual void OnTriggerEnter(Collider collid)
	{
		if (vague)
		{
			vague.OnVagueTriggerEnter(collid);
		}
	}
}
