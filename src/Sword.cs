/*
 * Applies sword hits for the owner found in Start, which is origine or the root object; Start
 * waits for FPSParams before setting damage. Each swing runs Activate as a coroutine: doFire 1
 * attacks and 2 sets defense. Until timeSword passes, attack mode checks a 3-unit sphere every
 * frame and handles each new collider once: it damages layer-16 objects, and for others it spawns
 * sparks and damages barrels.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class Sword : MonoBehaviour{
	public GameObject blood;
	public LayerMask SwordMask;
	
	public GameObject origine;
	
	/// <summary>
	/// Colliders already hit during the current swing; the swing also ends when all 40 slots are
	/// full.
	/// </summary>
	Collider[] colliders;
	int numColliders;
	FPSParams FPSParams;
	Transform thisTransform;
	GameObject go;
	Collider[] collisions;
	Collider collision;
	Vector3 collPosition;
	int i;
	bool add;
	
	int damage;
	float timeSword;
	
	TrailRenderer trail;
	
	public virtual IEnumerator  Start (){
		thisTransform = transform;
		
		colliders = new Collider[40];
		
		if (!origine){
			origine = thisTransform.root.gameObject;
		}
		FPSParams = origine.GetComponent("FPSParams") as FPSParams;
		
		while(!FPSParams){
			yield return null;
		}
		
		while(!FPSParams.isInstantiate){
			yield return null;
		}
		
		// For example, a forceFinal of 8 gives 48.
		damage = (int) (FPSParams.forceFinal * 6);
	}
	
	/// <summary>
	/// A running Activate loop ends on its next frame because Time.time is never below zero.
	/// </summary>
	public virtual void  StopActivate (){
		timeSword = 0;
	}
	
	public virtual IEnumerator  Activate ( float updateInterval ,   short doFire   ){
		// Swings that start before Start has finished are ignored.
		if(!FPSParams || !FPSParams.isInstantiate){
			yield break;
		}
		
		if(FPSParams){
			FPSParams.hideSword(FPSParams.ArmeActuelle != "Epee");
			FPSParams.hideKusanagi(FPSParams.ArmeActuelle != "Kusanagi");
			
			FPSParams.SwordDefense = (doFire == 2);
			
			if(!trail){
				if(FPSParams.A_actuelle){
					trail = FPSParams.A_actuelle.GetComponent<TrailRenderer>();
				}else{//for Pivan
					if(FPSParams.epee){
						trail = FPSParams.epee.GetComponent<TrailRenderer>();
					}
				}
			}
			
		}
		
		if(trail){
			if(doFire == 1){
				trail.startColor = Color.yellow;
			}else{
				trail.startColor = Color.blue;
			}
			trail.emitting = true;
		}
		
		numColliders = 0;
		// The swing ends one fixed step early: a 0.5 s interval with a 0.02 fixedDeltaTime lasts
		// 0.48 s.
		timeSword = Time.time + updateInterval - Time.fixedDeltaTime;
		
		while(Time.time < timeSword && (numColliders < colliders.Length)){
			if(doFire == 1){
			
				collisions = Physics.OverlapSphere(thisTransform.position, 3, SwordMask, QueryTriggerInteraction.Ignore);

				foreach(Collider col in collisions) {
				
					go = col.gameObject;
					if(go != origine){
						
						//test if collision in colliders
						i = 0;
						add = true;
						// The search stops at the first match, so no collider is damaged twice in
						// one swing.
						while(i < numColliders && add){
							if(colliders[i]){
								add = col != colliders[i];
							}
							i++;
						}
						
						if(add && (numColliders < colliders.Length)){
							colliders[numColliders] = col;
							numColliders++;
						
							if (go.layer == 16){
								//player hit
								DoDamage(go);
							}else{
								//spark
								collPosition = col.ClosestPointOnBounds(thisTransform.position);
								Memory.Etincelle.Spawn(collPosition, Quaternion.identity);
								
								// Objects tagged "tonneau" lose the same damage as players.
								if(go.tag == "tonneau" ){
									var tonneau = go.GetComponent("Tonneau") as Tonneau ;
									if(tonneau){
										tonneau.RemovePtsVie(damage, origine);
									}
								}
							}
						}
					}
				}
			}
			yield return null;
		}
		if(trail){
			trail.emitting = false;
		}
		
		// Defense is cleared however the loop ended: by time, by StopActivate, or with a full
		// list.
		FPSParams.SwordDefense = false;
	}
	
	public virtual void  DoDamage ( GameObject player   ){
		var FPSParams = player.GetComponent("FPSParams") as FPSParams;
		if(FPSParams) { 
			FPSParams.RemovePtsVie(damage, origine, "Epee", false);
		}
	}
}
