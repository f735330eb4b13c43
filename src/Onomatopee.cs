using UnityEngine;
using System.Collections;

/// <summary>
/// The comic-style word of an impact (blood, water, explosion). Hidden by a zero scale; Launch pops
/// it up to its own size, where it stays until Hide.
/// </summary>
[System.Serializable]
public class Onomatopee : MonoBehaviour
{
	public float duree = 0.15f;
	private Vector3 taille;

	public virtual void Awake()
	{
		taille = transform.localScale;
		Hide();
	}

	public virtual IEnumerator Launch()
	{
		for (float t = 0; t < duree; t += Time.deltaTime)
		{
			transform.localScale = taille * (t / duree);
			yield return null;
		}
		transform.localScale = taille;
	}

	public virtual void Hide()
	{
		transform.localScale = Vector3.zero;
	}
}
