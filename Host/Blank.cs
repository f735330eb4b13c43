// What Unity's loader gives the inspector fields of a scene or prefab: serialization defaults, blank art, layer masks.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Blank
{
    public const int Scenery = (1 << 8) | (1 << 11), Fighters = 1 << 16;
    public static readonly Texture2D Texture = new Texture2D(1, 1);
    static readonly GUISkin skin = (GUISkin)Activator.CreateInstance(typeof(GUISkin), true);

    /// <summary>A blank asset for an art type (texture, material, clip, font, skin), or null.</summary>
    public static Object Art(Type t)
    {
        if (t == typeof(Texture) || t == typeof(Texture2D)) return Texture;
        if (t == typeof(Material)) return new Material((Shader)null);
        if (t == typeof(GUISkin)) return skin;
        if (t == typeof(AudioClip) || t == typeof(Font) || t == typeof(AnimationClip)) return (Object)Activator.CreateInstance(t, true);
        return null;
    }

    // PlayerMask is the ground the player's downward rays look for (fall impact, blob shadow).
    static LayerMask Mask(string field) => field.EndsWith("Deflagration") ? 1 << 24
        : field.StartsWith("Layer") || field == "PlayerMask" ? Scenery : Fighters | Scenery;

    /// <summary>Sets the serialized fields left empty the way Unity loads them: "" strings, empty arrays (ten blank
    /// elements for art: scripts pick among up to ten), blank art, and the layer masks.</summary>
    public static void Fill(Component c)
    {
        if (c is Renderer r && r.sharedMaterials.Length == 0)
            r.materials = new[] { new Material((Shader)null), new Material((Shader)null) };
        Assembly game = typeof(FPSParams).Assembly, assets = typeof(vp_FPCamera).Assembly;
        for (Type t = c.GetType(); t.Assembly == game || t.Assembly == assets; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                if (ft == typeof(LayerMask) && ((LayerMask)v).value == 0) f.SetValue(c, Mask(f.Name));
                if (v != null) continue;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray)
                {
                    Object art = Art(ft.GetElementType());
                    Array a = Array.CreateInstance(ft.GetElementType(), art ? 10 : 0);
                    for (int i = 0; i < a.Length; i++) a.SetValue(art, i);
                    f.SetValue(c, a);
                }
                else if (Art(ft) is Object art) f.SetValue(c, art);
            }
    }
}
