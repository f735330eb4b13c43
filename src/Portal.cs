/*
 * The most common method to teleport a player from one place to another is the .position variable.
 * .position will teleport the player, but sometimes it's not enough when segregated with angles.
 * 
 * This script fix that "lack".
 * 
 */

using UnityEngine;

[System.Serializable]
public class Portal : MonoBehaviour
{
	public Portal otherPortal;
	
	AudioSource thisAudio;
	
	
	[System.NonSerialized]
	public Vector3 positionFinal;
	[System.NonSerialized]
	public Quaternion rotationFinal;
	float angleDiff;

	public virtual void Awake ()
	{
		// The exit point sits 6 units in front of the portal so an arriving player lands outside
		// its trigger.
		positionFinal = transform.position + (transform.forward * 6);
		rotationFinal = transform.rotation;
		thisAudio = GetComponent<AudioSource>();
	}
	
	public virtual void Start ()
	{
		// Calculate the difference between the two angles
		Vector3 fwdA = rotationFinal * Vector3.forward;
		Vector3 fwdB = otherPortal.rotationFinal * Vector3.forward;
		float angA = Mathf.Atan2(fwdA.x,fwdA.z) * Mathf.Rad2Deg;
		float angB = Mathf.Atan2(fwdB.x,fwdB.z) * Mathf.Rad2Deg;
		// DeltaAngle keeps the yaw difference in the range -180 to 180; for example 170 and -170
		// give 20.
		angleDiff = Mathf.DeltaAngle(angA, angB);
	}
	
	public virtual void OnTriggerEnter (Collider collid)
	{
		// Confirm safe collider
		if (!collid.isTrigger) {
			// Collider is a player?
			GameObject go = collid.gameObject;
			if (go.tag == "Player") {
				FPSParams fpsParams = go.GetComponent("FPSParams") as FPSParams;
				
				if (fpsParams) {
					// Make teleport
					fpsParams.DoTeleport(otherPortal.positionFinal, -angleDiff);
					
					// Effects
					PlaySound();
					otherPortal.PlaySound();
				}
			}
		}
	}
	
	public virtual void PlaySound ()
	{
		if (thisAudio.isPlaying)
			thisAudio.Stop();
		// Stopping and rewinding restarts the sound from the start even when it is already
		// playing.
		thisAudio.time = 0;
		thisAudio.Play();
	}
}
