// Stand-in for the third-party Lightning effect script: draws nothing, keeps the objects it links.
using UnityEngine;

public class Lightning : MonoBehaviour
{
    public GameObject[] objects;
}
