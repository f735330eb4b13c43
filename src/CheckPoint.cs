/*
 * Hides this object and spawns the checkPoint prefab at its position with no rotation.
 */
using UnityEngine;

[System.Serializable]
public class CheckPoint : MonoBehaviour
{
    public GameObject checkPoint;

    public virtual void Disappear()
    {
        gameObject.SetActive(false);
    }

    public virtual void FX()
    {
        Instantiate(checkPoint, transform.position, Quaternion.identity);
    }
}
