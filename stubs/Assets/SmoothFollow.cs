// Stand-in for the third-party SmoothFollow camera script: keeps the camera behind and above its target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;

    void LateUpdate()
    {
        if (!target) return;
        Vector3 back = Quaternion.Euler(0, target.eulerAngles.y, 0) * Vector3.forward;
        transform.position = target.position - back * distance + Vector3.up * height;
        transform.LookAt(target.position);
    }
}
