using UnityEngine;

/// <summary>
/// The minimap camera: stays hauteur above perso, looking down (the caller turns it to 90, 0, 0).
/// It goes away with the player.
/// </summary>
[System.Serializable]
public class Minimap : MonoBehaviour
{
	public Transform perso;
	public float hauteur = 100f;

	public virtual void LateUpdate()
	{
		if (!perso)
		{
			Destroy(gameObject);
			return;
		}
		transform.position = perso.position + Vector3.up * hauteur;
	}
}
