/*
 * Handles a caltrop that is either thrown with physics or placed on the ground, and that damages
 * players who touch it once it has settled. FixedUpdate keeps calling Initialize until FPSParams
 * is assigned. With fromTransform set, the caltrop is launched by an impulse and its "clou" spikes
 * spread out during the flight; without it, the caltrop is snapped onto the surface below. While
 * it flies, linecasts from the previous to the current position detect the landing, which makes
 * the body kinematic. OnTriggerEnter reacts only after landing, and DoDamage and Kill clear the
 * owner references and return the object to the pool.
 */
using UnityEngine;


[System.Serializable]
public class Makibishi : MonoBehaviour{
	/// <summary>
	/// transiSpeed multiplies the time since the throw to give the spike Slerp factor, so with 0.15
	/// the factor reaches 1 about 6.7 seconds after the throw.
	/// </summary>
	public LayerMask layermask;public float transiSpeed = 0.15f;
	[System.NonSerialized]
	public GameObject origine;
	[System.NonSerialized]
	public FPSParams FPSParams;
	[System.NonSerialized]
	public Transform fromTransform;
	
	/// <summary>
	/// This default is replaced in Initialize by forceFinal times 5, so a forceFinal of 8 also
	/// gives 40.
	/// </summary>
	private int damage = 40;
	
	private Rigidbody thisRigidbody;
	private Transform thisTransform;
	private bool soundWater = false;
	private float timeThrow;

	public virtual void  Awake (){
		thisRigidbody = GetComponent<Rigidbody>();
		thisTransform = transform;
		
		Component[] children = gameObject.GetComponentsInChildren(typeof(Transform));
		initMakis = new Vector3[children.Length-1];//le parent transform est aussi recupéré;
		makis = new Transform[children.Length-1];
		// Only children named "clou" are stored, and i counts the filled slots, starting from its
		// default of zero.
		foreach(Component child in children) {
			if (child.name == "clou"){
				makis[i] = child as Transform;
				initMakis[i] = makis[i].localPosition;
				// Spikes start collapsed at the centre, and FixedUpdate opens them toward
				// initMakis while the caltrop flies.
				makis[i].localPosition = Vector3.zero;
				i++;
			}
		}
	}
	
	RaycastHit hit;
	Sword Sword;
	Vector3 oldPos;
	Transform[] makis;
	Vector3[] initMakis;
	int i;
	
	/// <summary>
	/// Stays false until Initialize finds FPSParams; OnDisable resets it so a reused instance runs
	/// Initialize again.
	/// </summary>
	bool initialized = false;
	
	public virtual void  OnDisable (){
		initialized = false;
	}
	
	public virtual void  Initialize (){
		if(FPSParams){
			initialized = true;
			
			origine = FPSParams.gameObject;
			damage = (int) (FPSParams.forceFinal * 5);
			
			if(fromTransform){
				thisRigidbody.isKinematic = false;
				thisRigidbody.useGravity = true;
				thisRigidbody.velocity = Vector3.zero;
				// The impulse of forceFinal along fromTransform's forward axis means the launch
				// speed also depends on the rigidbody mass.
				thisRigidbody.AddForce(fromTransform.TransformDirection(new Vector3(0,0,FPSParams.forceFinal)), ForceMode.Impulse);
				
				// Starting one unit behind gives the first linecast in FixedUpdate a real segment
				// to test.
				oldPos = thisTransform.position - thisTransform.forward;
				timeThrow = Time.time;
				
				for(i = 0; i < makis.Length; i++){
					makis[i].localPosition = Vector3.zero;
				}
				
			}else{
				thisRigidbody.isKinematic = true;
				thisRigidbody.useGravity = false;
				
						
				// The ray starts one unit above and looks 10 units down, then the caltrop is
				// aligned to the ground normal and lifted 0.15.
				if(Physics.Raycast(thisTransform.position + thisTransform.up, - thisTransform.up, out hit, 10, layermask, QueryTriggerInteraction.Ignore)){
					thisTransform.rotation = Quaternion.FromToRotation( Vector3.up, hit.normal );
					thisTransform.position = hit.point + thisTransform.up * 0.15f;
				}
				for(i = 0; i < makis.Length; i++){
					makis[i].localPosition = initMakis[i];
					// Each spike is cast down on its own so that spikes rest on uneven ground.
					if(Physics.Raycast(thisTransform.position + initMakis[i] + thisTransform.up, - thisTransform.up, out hit, 5, layermask)){
						makis[i].position = hit.point + thisTransform.up * 0.15f;
					}
				}
				oldPos = thisTransform.position;
			}
			
			// The local player's caltrops use a brighter colour than everyone else's.
			var couleur = origine == Memory.PlayerOrigine? new Color(0.72f, 0f, 1f, 1f) : new Color(0.27f, 0f, 0.38f, 1f);
			for(i = 0;i < makis.Length; i++){
				makis[i].GetComponent<Renderer>().material.color = couleur;
			}
			
			soundWater = false;
			// If the caltrop starts below water, the splash is marked as done, so FixedUpdate
			// spawns a splash only when it crosses the water surface.
			if(oldPos.y < Memory.WaterLevel){
				soundWater = true;
			}
		}
	}
	
	public virtual void  FixedUpdate (){
		if(!initialized){
			Initialize();return;
		}
		
		if(!origine){
			Kill();
		}
		
		if(thisTransform.position.y < Memory.WaterLevel && !soundWater){
			Memory.EauImpact.Spawn(new Vector3(thisTransform.position.x, Memory.WaterLevel + 2, thisTransform.position.z), Quaternion.identity);
			soundWater = true;
		}
		
		if(thisRigidbody.useGravity){
			for(i = 0; i < makis.Length; i++){
				// The Slerp factor grows with the time since the throw, so the spikes open faster
				// as the caltrop flies.
				makis[i].localPosition = Vector3.Slerp(makis[i].localPosition, initMakis[i], (Time.time - timeThrow) * transiSpeed);
			}
			// The reverse cast can find a collider that the forward cast misses, such as one the
			// segment starts inside.
			if(Physics.Linecast(oldPos, thisTransform.position, out hit, layermask, QueryTriggerInteraction.Ignore) ||
				Physics.Linecast(thisTransform.position, oldPos, out hit, layermask, QueryTriggerInteraction.Ignore)){
				// Hits on layer 15 are ignored, and the caltrop keeps flying.
				if(hit.collider.gameObject.layer != 15) {
					thisRigidbody.isKinematic = true;
					thisRigidbody.useGravity = false;
				
				
			
					thisTransform.rotation = Quaternion.FromToRotation( Vector3.up, hit.normal );
					thisTransform.position = hit.point + thisTransform.up * 0.15f;
					for(i = 0; i < makis.Length; i++){
						makis[i].localPosition = initMakis[i];
						if(Physics.Raycast(makis[i].position, - thisTransform.up, out hit, 5, layermask)){
							makis[i].position = hit.point + thisTransform.up * 0.15f;
						}
					}
				}
			}
			oldPos = thisTransform.position;
		}
	}
	
	public virtual void  OnTriggerEnter ( Collider collid   ){
		if(!origine){
			return;
		}
		
		if(!thisRigidbody){
			return;
		}
		
		if(thisRigidbody.useGravity){
			return;
		}
		
		if(!collid.isTrigger){
			var go = collid.gameObject;
			if (go.layer == 16){
				//player hit
				
				var killthem = true;
				// In multiplayer with groups enabled, members of the thrower's group are spared,
				// and the thrower is always spared.
				if(!Memory.isSolo){
					var FPSParams = go.GetComponent("FPSParams") as FPSParams;
					if(Memory.groupe > 0 && FPSParams.groupe == this.FPSParams.groupe){
						killthem = false;
					}
				}
				if(go != origine  && killthem){
					DoDamage(go);
				}
			}
		}
	}
	
	/// <summary>
	/// A single hit uses up the caltrop.
	/// </summary>
	public virtual void  DoDamage ( GameObject player   ){
		var FPSParams = player.GetComponent("FPSParams") as FPSParams;
		if(FPSParams) { 
			FPSParams.RemovePtsVie(damage, origine, "Makibishi", false);
		}
		
		Kill();
	}
	
	public virtual void  Kill (){
		// Only the local owner's count is reduced.
		if (this.FPSParams.isMine){
			this.FPSParams.StoreMakibishi(-1);
		}
		
		// The references are cleared before pooling, so a reused instance waits in Initialize for
		// new ones.
		origine = null;
		FPSParams = null;
		fromTransform = null;
		
		
		Memory.MakibishiPool.Unspawn(gameObject);
	}
}
