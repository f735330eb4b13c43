// Stand-in for the third-party Xffect particle effect component: keeps its state, draws nothing.
using UnityEngine;

namespace Xft
{
    public class XffectComponent : MonoBehaviour
    {
        public float Scale = 1f;
        public Color color = Color.white;
        public string colorName;

        public void Active() { gameObject.SetActive(true); }
        public void DeActive() { gameObject.SetActive(false); }
        public void SetColor(Color c, string name) { color = c; colorName = name; }
    }
}
