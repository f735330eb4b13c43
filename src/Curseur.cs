using UnityEngine;

/// <summary>
/// A player's mark on the minimap: at perso's position, lying flat and turned to its yaw. It goes
/// away with the player.
/// </summary>
[System.Serializable]
public class Curseur : MonoBehaviour
{
	public Transform perso;

	public virtual void LateUpdate()
	{
		if (!perso)
		{
			Destroy(gameObject);
			return;
		}
		transform.position = perso.position;
		transform.eulerAngles = new Vector3(90f, perso.eulerAngles.y, 0f);
	}
}
