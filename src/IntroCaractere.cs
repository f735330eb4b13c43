/*
 * Keeps an intro character running in place. Each physics step adds a downward force of 10 times
 * the rigidbody mass, which gives the same downward acceleration whatever the mass. It also pins
 * local z at 32 and x at 0, and restarts the "course" animation whenever it stops.
 */
using System;
using UnityEngine;

[Serializable]
public class IntroCaractere : MonoBehaviour {
	public virtual void FixedUpdate () {
		GetComponent<UnityEngine.Rigidbody>().AddForce(new UnityEngine.Vector3(0, -10 * GetComponent<UnityEngine.Rigidbody>().mass, 0));
		UnityEngine.Vector3 localPosition = transform.localPosition;
		localPosition.z = 32;
		transform.localPosition = localPosition;
		UnityEngine.Vector3 localPosition1 = transform.localPosition;
		localPosition1.x = 0;
		transform.localPosition = localPosition1;
		if (!GetComponent<UnityEngine.Animation>().IsPlaying("course")) {
			GetComponent<UnityEngine.Animation>().Play("course");
		}
	}

}
