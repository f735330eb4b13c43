// Stand-in for the third-party vp_FPCamera first-person camera: keeps the forces and visibility it is given, renders nothing.
using UnityEngine;

public class vp_FPCamera : MonoBehaviour
{
    public Vector3 force;
    public float fallImpact;
    public bool shown = true;

    public void AddForce2(Vector3 f) { force += f; }
    public void FallImpact(float impact) { fallImpact = impact; }
    public void showHideCamera(bool show) { shown = show; }
}
