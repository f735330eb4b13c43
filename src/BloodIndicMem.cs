using UnityEngine;

[System.Serializable]
public class BloodIndicMem
{
    public Vector3 p ;
    public float    t;
    /// <summary>
    /// Stamps creation with Time.time, so the age is Time.time minus t.
    /// </summary>
    public BloodIndicMem(Vector3 p) { this.p = p;t = Time.time; }
}
