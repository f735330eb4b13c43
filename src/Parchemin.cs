/*
 * Each physics step, keeps the scroll inside the terrain and at ground height while
 * Memory.parcheminOwner is zero, and switches its halo and effect children off when that value is
 * nonzero.
 */
using UnityEngine;

[System.Serializable]
public class Parchemin : MonoBehaviour
{
	Transform thisTransform;
	
	RaycastHit hit;
	public LayerMask Mask;
	
	float terrainX;
	float terrainY;
	float terrainZ;
	
	/// <summary>
	/// Mirrors the state glow() last set, so glow() runs only when the owner value changes between
	/// zero and nonzero.
	/// </summary>
	bool glowEffect = true;
	
	GameObject Halo;
	GameObject Effect;
	
	public virtual void Start ()
	{
		thisTransform = transform;
		Effect = thisTransform.Find("effect").gameObject;
    	Halo = thisTransform.Find("halo").gameObject;
	}
	
	public virtual void FixedUpdate ()
	{
		if (Memory.parcheminOwner == 0) {
			
			// Glow du parchemin
			if (glowEffect == false)
				glow ();
		
			// Placer le parchemin sur le terrain à son respawn
			if (Memory.TerrainData) {
				terrainX = thisTransform.position.x - Memory.TerrainPos.x;
				terrainZ = thisTransform.position.z - Memory.TerrainPos.z;
				// An axis outside the terrain is pulled 100 units inside the edge it crossed; with
				// TerrainPos.x 0 and size.x 500, x 520 becomes 400.
				if (terrainX > Memory.TerrainData.size.x) {
					float _x = Memory.TerrainPos.x + Memory.TerrainData.size.x-100;
					thisTransform.position = new Vector3(_x, thisTransform.position.y, thisTransform.position.z);
				}
				if (terrainX < 0)
					thisTransform.position = new Vector3(Memory.TerrainPos.x + 100, thisTransform.position.y, thisTransform.position.z);
				if (terrainZ > Memory.TerrainData.size.z) {
					float _z = Memory.TerrainPos.z + Memory.TerrainData.size.z-100;
					thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, _z);
				}
				if (terrainZ < 0)
					thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, Memory.TerrainPos.z + 100);
			}
			// Maps 7 and 12 use a fixed height instead of sampling the terrain; on map 12 the
			// raycast then drops the scroll onto a Mask hit.
			if (Memory.carte == 7) {
				thisTransform.position =new Vector3(thisTransform.position.x, 104f, thisTransform.position.z);
			} else if (Memory.carte == 12) {
				thisTransform.position =new Vector3(thisTransform.position.x, 110.0f, thisTransform.position.z);
				
				if (Physics.Raycast( thisTransform.position + Vector3.up, -Vector3.up, out hit, 30, Mask)) {
					thisTransform.position = hit.point + (Vector3.up * 2.5f);
				}
				
			} else {
			
				// Placer le parchemin sur le terrain à son respawn
				if (Memory.Terrain)
					terrainY = Memory.Terrain.SampleHeight(thisTransform.position) + Memory.TerrainPos.y;
				else
					terrainY = Memory.WaterLevel + 10;
	
				// Only raises the scroll to the sampled height; the raycast then sets it 2.5 units
				// above any Mask collider up to 30 units below.
				if (thisTransform.position.y < terrainY)
					thisTransform.position = new Vector3(thisTransform.position.x, terrainY, thisTransform.position.z);
				
				if (Physics.Raycast( thisTransform.position + Vector3.up, -Vector3.up, out hit, 30, Mask ))
					thisTransform.position = hit.point + (Vector3.up * 2.5f);
			}
		} else {

			// On enlève le glow du parchemin volé
			if (glowEffect == true)
				glow();
		}
	}
	
	// Effets de glow sur le parchemin
	public virtual void glow ()
	{
		// Switches both children together; turning them on also zeroes the effect's local rotation
		// and the scroll's rotation.
		if (glowEffect) {
			Halo.SetActive(false);
			Effect.SetActive(false);
		} else {
			Halo.SetActive(true);
			Effect.SetActive(true);
			Effect.transform.localEulerAngles = Vector3.zero;
			thisTransform.eulerAngles = Vector3.zero;
		}
	
		glowEffect = !glowEffect;
	}
}
