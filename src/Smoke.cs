/*
 * Emits a burst of 60 smoke particles in Init, stops the emitter after 6 seconds, and then returns
 * the object to the smoke pool 6 seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Smoke : MonoBehaviour {
	public ParticleSystem thisEmitter;
	private float KillTime;
	
	public virtual void  Init (){
		thisEmitter.Clear();
		thisEmitter.Emit(60);
		KillTime = Time.time + 6;
	}
	
	public virtual void  FixedUpdate (){
		// A zero value means Init has not run.
		if(KillTime == 0){
			return;
		}
		if((Time.time > KillTime) && thisEmitter.isEmitting){
			thisEmitter.Stop();
			StartCoroutine(Kill());
		}
	}
	
	public virtual IEnumerator  Kill (){
		yield return new WaitForSeconds(6);
		Memory.FumeePool.Unspawn(gameObject);
	}
}
