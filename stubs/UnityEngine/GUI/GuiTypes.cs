// Stand-in for the Unity engine: IMGUI value types (skins, styles, contents, events).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
        public GUIStyle label { get => GetStyle("label"); set => styles["label"] = value; }
        public GUIStyle box { get => GetStyle("box"); set => styles["box"] = value; }
        public GUIStyle button { get => GetStyle("button"); set => styles["button"] = value; }
        public GUIStyle textField { get => GetStyle("textfield"); set => styles["textfield"] = value; }
        public GUIStyle toggle { get => GetStyle("toggle"); set => styles["toggle"] = value; }
        public GUIStyle horizontalScrollbar { get => GetStyle("horizontalscrollbar"); set => styles["horizontalscrollbar"] = value; }
        public GUIStyle verticalScrollbar { get => GetStyle("verticalscrollbar"); set => styles["verticalscrollbar"] = value; }
        public GUIStyle horizontalSlider { get => GetStyle("horizontalslider"); set => styles["horizontalslider"] = value; }
        public GUIStyle horizontalSliderThumb { get => GetStyle("horizontalsliderthumb"); set => styles["horizontalsliderthumb"] = value; }
        /// <summary>
        /// Unknown names, with null taken as empty, get a new default style that is stored in the
        /// skin and returned. Unity instead logs a warning and returns GUIStyle.none.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            styleName = styleName ?? "";
            if (!styles.TryGetValue(styleName, out var s) || s == null)
                styles[styleName] = s = new GUIStyle { name = styleName };
            return s;
        }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
            alignment = other.alignment;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            normal = new GUIStyleState(other.normal); hover = new GUIStyleState(other.hover);
            active = new GUIStyleState(other.active); focused = new GUIStyleState(other.focused);
            padding = new RectOffset(other.padding); margin = new RectOffset(other.margin);
        }
        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public RectOffset padding { get; set; } = new RectOffset(2, 2, 2, 2);
        public RectOffset margin { get; set; } = new RectOffset(4, 4, 2, 2);
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public float lineHeight => Mathf.Ceil((fontSize > 0 ? fontSize : 13) * 1.25f);
        float CharWidth => (fontSize > 0 ? fontSize : 13) * 0.55f;

        /// <summary>
        /// The size is estimated without a font: the longest line's length times 0.55 of the font
        /// size (13 when unset), plus padding. For "ab" that is ceil(2 × 7.15) + 4 = 19 wide and
        /// ceil(13 × 1.25) + 4 = 21 high. Unity measures the glyphs.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string t = content?.text ?? "";
            int longest = 0, lines = 1, run = 0;
            foreach (char c in t)
            {
                if (c == '\n') { lines++; run = 0; } else if (++run > longest) longest = run;
            }
            float w = fixedWidth > 0 ? fixedWidth : Mathf.Ceil(longest * CharWidth) + padding.horizontal;
            float h = fixedHeight > 0 ? fixedHeight : lines * lineHeight + padding.vertical;
            if (content?.image != null && t.Length == 0) { w = Mathf.Max(w, content.image.width); h = Mathf.Max(h, content.image.height); }
            return new Vector2(w, h);
        }

        /// <summary>
        /// Wrapping is estimated from character counts per line, not measured with the font as in
        /// Unity.
        /// </summary>
        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0) return fixedHeight;
            float inner = Mathf.Max(1, width - padding.horizontal);
            int lines = 0;
            foreach (string line in (content?.text ?? "").Split('\n'))
                lines += Mathf.Max(1, (int)Mathf.Ceil(line.Length * CharWidth / inner));
            return lines * lineHeight + padding.vertical;
        }
    }

    public sealed class GUIStyleState
    {
        public GUIStyleState() { }
        internal GUIStyleState(GUIStyleState o) { if (o != null) { textColor = o.textColor; background = o.background; } }
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public class RectOffset
    {
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        internal RectOffset(RectOffset o) : this(o?.left ?? 0, o?.right ?? 0, o?.top ?? 0, o?.bottom ?? 0) { }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public class GUIContent
    {
        public static GUIContent none => new GUIContent("");
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool height;
        internal readonly float value;
        internal GUILayoutOption(bool height, float value) { this.height = height; this.value = value; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

    public sealed class Event
    {
        internal static Event s_current = new Event { type = EventType.Repaint };
        public static Event current { get => s_current; set => s_current = value ?? new Event { type = EventType.Repaint }; }
        public EventType type { get; set; }
        public EventType rawType { get; internal set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public int button { get; set; }
        public Vector2 mousePosition { get; set; }
        public void Use() { type = EventType.Used; }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This is empty here, so GUI drawing is not rotated, while Unity rotates later GUI drawing
        /// around the pivot.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
}
