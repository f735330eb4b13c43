/*
 * Tints a material with the colour of the class in Memory.classe and scrolls its texture sideways
 * over time; SetColor can replace the tint later.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class KusanagiEffect : MonoBehaviour
{
    private Material mat;

    public virtual void Start()
    {
        mat = GetComponent<Renderer>().material;
        Color color;
        object[] classe = Calculate.GetClasse(Memory.classe);
        color = Calculate.GetCouleur(classe[1] as string);
        mat.SetColor("_TintColor", color);
    }

    public virtual void FixedUpdate()
    {
        if (!mat) return;
        // The offset comes from absolute time at 0.5 per second, so no per-frame state is kept.
        float offset = Time.time * .5f;
        mat.mainTextureOffset = new Vector2(offset, 0f);
    }

    public virtual void SetColor(Color couleur)
    {
        if (!mat) return;
        mat.SetColor("_TintColor", couleur);
    }
}
