/*
 * Pooled flash that waits 0.3 seconds after its first FixedUpdate and then fades the material's
 * _TintColor alpha at 4 per second, which takes about a quarter second. It then resets the stored
 * alpha, detaches, deactivates and returns to Memory.ProtectionBL.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StopProtectionBL : MonoBehaviour
{
	private Material thisMaterial;
	private Color couleur;
	private bool initialized;
	
	
    public virtual void Start()
    {
		thisMaterial = GetComponent<Renderer>().material;
		couleur = new Color(1,1,0,1);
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

		yield return new WaitForSeconds(0.3f);
		
		while(couleur.a > 0)
		{
			couleur.a = couleur.a - Time.deltaTime * 4;
			thisMaterial.SetColor("_TintColor", couleur);
			yield return null;
		}
		
		// Only the stored colour is reset; the material keeps its faded tint until the next fade
		// writes a new one.
		couleur.a = 1;
		
		transform.parent = null;
		gameObject.SetActive(false);

		Memory.ProtectionBL.Unspawn(gameObject);
		}
}
