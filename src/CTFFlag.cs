/*
 * Forwards contacts with the flag to its base's handler, only on the master client with two or
 * more players or debug on.
 */
using UnityEngine;

using Photon.Pun;

[System.Serializable]
public class CTFFlag : MonoBehaviour
{
	[System.NonSerialized]
	public CTFBase @base;
	
	public virtual void OnTriggerEnter (Collider collid)
	{
		if (@base && PhotonNetwork.IsMasterClient) {
			if (Memory.NumJoueur >= 2 || Memory.debug)
				@base.OnDrapeauTriggerEnter(collid);
		}
	}
}
