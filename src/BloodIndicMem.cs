using UnityEngine;

[System.Serializable]
public class BloodIndicMem
{
    public Vector3 position ;
    public float    temps;
    /// <summary>
    /// Stamps creation with Time.time, so the age is Time.time minus temps.
    /// </summary>
    public BloodIndicMem(Vector3 position) { this.position = position;temps = Time.time; }
}
