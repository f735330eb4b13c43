/*
 * Pooled blood projection that acts only when Memory.age is at least Memory.pegi12. Start gives
 * the ProjectionBlood child's material a random texture. Initialize waits 12 seconds, fades that
 * material's alpha out, deactivates the object, restores full opacity and returns the object to
 * Memory.ProjectionBlood. Below that age, Initialize does nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopProjectionBlood : MonoBehaviour
{
	public Texture2D[] tex;
	public Material thisMaterial;
	private bool initialized;
	
	
    /// <summary>
    /// Start runs once per instance, so the texture picked here is kept across later reuses from
    /// the pool.
    /// </summary>
    public virtual void Start()
    {
		if(Memory.age >= Memory.pegi12)
        {
			gameObject.SetActive(true);
			Transform BloodVideo = transform.Find("ProjectionBlood");
			thisMaterial = BloodVideo.GetComponent<Renderer>().material;
			// Random.Range(0,10) yields 0 to 9, so tex needs at least ten entries.
			thisMaterial.mainTexture = tex[Random.Range(0,10)];
		}
	}
							

    public virtual void FixedUpdate()
	{
		if(!initialized)
		{
			StartCoroutine(Initialize());
		}
	}
    
	public virtual void OnDisable()
	{
			initialized = false;
	}
	
	
	public virtual IEnumerator Initialize () {
		initialized = true;
		if(Memory.age >= Memory.pegi12)
        {
			yield return new WaitForSeconds(12f);
			while(thisMaterial.color.a > 0)
			{
				Color couleurMat = thisMaterial.color;
				// Alpha falls by 2 per second, so a fade from full opacity lasts about half a
				// second.
				couleurMat.a -= Time.deltaTime * 2;
				thisMaterial.color = couleurMat;
				yield return null;
			}

			// Deactivated before alpha returns to 1, so the restored opacity is never drawn.
			gameObject.SetActive(false);
			
			Color couleurOpaque = thisMaterial.color;
			couleurOpaque.a = 1;
			thisMaterial.color = couleurOpaque;
			
			Memory.ProjectionBlood.Unspawn(gameObject);
		}
	}
}
