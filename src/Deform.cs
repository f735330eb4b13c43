using UnityEngine;
using System.Collections;

/// <summary>
/// The blast of an explosion: Launch swells the object to force times its size and back over
/// duree seconds, then restores its own size.
/// </summary>
[System.Serializable]
public class Deform : MonoBehaviour
{
	public float force = 1.5f;
	public float duree = 0.3f;
	private Vector3 taille;

	public virtual void Awake()
	{
		taille = transform.localScale;
	}

	public virtual IEnumerator Launch()
	{
		for (float t = 0; t < duree; t += Time.deltaTime)
		{
			transform.localScale = taille * (1 + (force - 1) * Mathf.Sin(Mathf.PI * t / duree));
			yield return null;
		}
		transform.localScale = taille;
	}
}
