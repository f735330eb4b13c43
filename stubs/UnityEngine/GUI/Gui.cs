// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout) that records the controls OnGUI draws and answers the host's clicks and typing.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>One control drawn in the last OnGUI repaint. On: toggle state, selected toolbar/grid entry, focused field.</summary>
    public sealed class GuiControl
    {
        public string Kind;
        public string Text;
        public string Tooltip;
        public string Name;
        public Rect Rect;
        public bool Enabled;
        public bool On;
        public float Value;
        public bool Clickable => Kind != "Label" && Kind != "Box" && Kind != "Texture" && Kind != "Window" && Kind != "Slider";

        public override string ToString()
        {
            string s = Kind + " \"" + Text + "\"";
            if (!string.IsNullOrEmpty(Tooltip)) s += " (" + Tooltip + ")";
            if (Kind == "Toggle") s += On ? " [x]" : " [ ]";
            else if (On) s += Kind == "TextField" ? " (focus)" : " [selected]";
            if (Kind == "Slider") s += " = " + Value.ToString(CultureInfo.InvariantCulture);
            if (!Enabled) s += " (disabled)";
            return s + string.Format(CultureInfo.InvariantCulture, " @{0},{1} {2}x{3}", Rect.x, Rect.y, Rect.width, Rect.height);
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static readonly GUISkin defaultSkin = new GUISkin();
        static GUISkin s_skin;
        public static GUISkin skin { get => s_skin ?? defaultSkin; set => s_skin = value; }
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static string tooltip { get; set; } = "";
        /// <summary>
        /// The matrix is stored and reset on each pass but never applied to recorded rectangles in
        /// this stub, whereas Unity transforms all GUI drawing and hit testing by GUI.matrix.
        /// </summary>
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        // ---- pass state ----
        internal static List<GuiControl> recorded = new List<GuiControl>();
        static List<GuiControl> building;
        static Vector2 offset;
        static readonly Stack<Vector2> offsets = new Stack<Vector2>();
        static int fieldOrdinal, sliderOrdinal;
        static string nextName, focusName;
        static int focusField = -1;
        // the host's pending action for the current pass
        static string clickText; static int clickIndex, clickSeen;
        static string typed;
        static int sliderTarget = -1; static float sliderValue;

        internal sealed class Pending { public string Click; public int Index; public string Type; public int Field = -1; public int Slider = -1; public float Value; }
        internal static readonly Queue<Pending> pending = new Queue<Pending>();

        internal static void DoOnGUIPass(Action drawAll)
        {
            if (Input.up.Count > 0)
                foreach (var k in new List<KeyCode>(Input.up))
                    if (k < KeyCode.Mouse0 || k > KeyCode.Mouse6) Pass(drawAll, EventType.KeyUp, k);
            if (Input.down.Count > 0)
                foreach (var k in new List<KeyCode>(Input.KeysDownThisFrame))
                    if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6) Pass(drawAll, EventType.MouseDown, k, k - KeyCode.Mouse0);
                    else Pass(drawAll, EventType.KeyDown, k);
            if (Input.inputString.Length > 0) pending.Enqueue(new Pending { Type = Input.inputString });
            while (pending.Count > 0)
            {
                var p = pending.Dequeue();
                if (p.Click != null)
                {
                    Pass(drawAll, EventType.MouseDown, KeyCode.None);
                    clickText = p.Click; clickIndex = p.Index;
                    Pass(drawAll, EventType.MouseUp, KeyCode.None);
                    clickText = null;
                }
                if (p.Field >= 0) { focusField = p.Field; focusName = null; }
                if (p.Type != null)
                {
                    typed = p.Type;
                    Pass(drawAll, EventType.KeyDown, KeyCode.None, 0, p.Type.Length > 0 ? p.Type[0] : '\0');
                    typed = null;
                }
                if (p.Slider >= 0)
                {
                    sliderTarget = p.Slider; sliderValue = p.Value;
                    Pass(drawAll, EventType.MouseDrag, KeyCode.None);
                    sliderTarget = -1;
                }
            }
            building = new List<GuiControl>();
            try { Pass(drawAll, EventType.Repaint, KeyCode.None); }
            finally
            {
                recorded = building;
                building = null;
                if (focusName != null && !recorded.Exists(c => c.Name == focusName)) focusName = null;
            }
        }

        static void Pass(Action drawAll, EventType type, KeyCode key, int button = 0, char ch = '\0')
        {
            var mp = Input.mousePosition;
            Event.s_current = new Event { type = type, rawType = type, keyCode = key, button = button, character = ch, mousePosition = new Vector2(mp.x, Screen.height - mp.y) };
            s_skin = null; color = contentColor = backgroundColor = Color.white; enabled = true; changed = false; matrix = Matrix4x4.identity;
            tooltip = ""; offset = Vector2.zero; offsets.Clear(); GUILayout.Reset();
            fieldOrdinal = sliderOrdinal = 0; clickSeen = 0; nextName = null;
            drawAll();
        }

        // ---- recording and input ----
        static GuiControl Record(string kind, Rect r, string text, string tip = null)
        {
            r = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
            if (!string.IsNullOrEmpty(tip))
            {
                var m = Event.s_current.mousePosition;
                if (m.x >= r.x && m.x < r.x + r.width && m.y >= r.y && m.y < r.y + r.height) tooltip = tip;
            }
            string name = nextName;
            nextName = null;
            if (building == null) return null;
            var c = new GuiControl { Kind = kind, Rect = r, Text = text ?? "", Tooltip = tip ?? "", Enabled = enabled, Name = name };
            building.Add(c);
            return c;
        }

        /// <summary>
        /// A click lands here by matching the host's requested text or tooltip and index on
        /// MouseUp, not by mouse position; Unity's buttons react to a MouseUp inside the control's
        /// rectangle.
        /// </summary>
        static bool Hit(string text, string tip)
        {
            if (clickText == null || Event.s_current.type != EventType.MouseUp) return false;
            if (clickText != (text ?? "") && (string.IsNullOrEmpty(tip) || clickText != tip)) return false;
            if (clickSeen++ != clickIndex) return false;
            clickText = null;
            if (!enabled) return false;
            changed = true;
            return true;
        }

        static string Txt(GUIContent c) => c == null ? "" : !string.IsNullOrEmpty(c.text) || c.image == null ? c.text : c.image.name;

        // ---- controls ----
        public static void Label(Rect position, string text) => Record("Label", position, text);
        /// <summary>
        /// The style argument is ignored here, as in the other Label and Box overloads, while Unity
        /// draws the control with the given style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text);
        public static void Label(Rect position, Texture image, GUIStyle style) => Record("Label", position, image?.name);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Record("Label", position, Txt(content), content?.tooltip);
        public static void Box(Rect position, string text, GUIStyle style) => Record("Box", position, text);
        public static void DrawTexture(Rect position, Texture image) => Record("Texture", position, image?.name);
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) => Record("Texture", position, image?.name);

        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text), null);
        public static bool Button(Rect position, GUIContent content) => Button(position, content, null);
        public static bool Button(Rect position, string text, GUIStyle style) => Button(position, new GUIContent(text), style);
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => Clicked("Button", position, content);
        /// <summary>
        /// This returns true only once, when the host clicks it, whereas Unity's RepeatButton
        /// returns true on every frame while the mouse button is held down on it.
        /// </summary>
        public static bool RepeatButton(Rect position, string text) => Clicked("RepeatButton", position, new GUIContent(text));

        static bool Clicked(string kind, Rect position, GUIContent content)
        {
            string text = Txt(content);
            Record(kind, position, text, content?.tooltip);
            return Hit(text, content?.tooltip);
        }

        public static bool Toggle(Rect position, bool value, string text) => Toggle(position, value, new GUIContent(text), null);
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => Toggle(position, value, new GUIContent(text), style);
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
        {
            string text = Txt(content);
            var c = Record("Toggle", position, text, content?.tooltip);
            if (c != null) c.On = value;
            return Hit(text, content?.tooltip) ? !value : value;
        }

        public static int Toolbar(Rect position, int selected, string[] texts) => Grid("Toolbar", position, selected, texts, texts.Length);
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) => Grid("SelectionGrid", position, selected, texts, xCount);
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) => Grid("SelectionGrid", position, selected, texts, xCount);

        static int Grid(string kind, Rect r, int selected, string[] texts, int xCount)
        {
            int n = texts?.Length ?? 0;
            if (n == 0) return selected;
            xCount = Math.Max(1, xCount);
            int rows = (n + xCount - 1) / xCount;
            float w = r.width / xCount, h = r.height / rows;
            int result = selected;
            for (int i = 0; i < n; i++)
            {
                var c = Record(kind, new Rect(r.x + i % xCount * w, r.y + i / xCount * h, w, h), texts[i]);
                if (c != null) c.On = i == selected;
                if (Hit(texts[i], null)) result = i;
            }
            return result;
        }

        public static string TextField(Rect position, string text) => Field("TextField", position, text, -1, null);
        public static string TextField(Rect position, string text, int maxLength) => Field("TextField", position, text, maxLength, null);
        public static string TextField(Rect position, string text, GUIStyle style) => Field("TextField", position, text, -1, null);

        /// <summary>
        /// Unity moves keyboard focus by clicks and tabbing and takes characters from key events.
        /// This stub focuses the first field by default, or one chosen by the host, a click, or
        /// FocusControl, and takes its characters from text the host typed.
        /// </summary>
        static string Field(string kind, Rect position, string text, int maxLength, string shown)
        {
            text = text ?? "";
            int ordinal = fieldOrdinal++;
            string name = nextName;
            bool focused = focusName != null ? name == focusName : ordinal == Math.Max(0, focusField);
            var c = Record(kind, position, shown ?? text);
            if (c != null) c.On = focused;
            if (Hit(shown ?? text, null)) { focusField = ordinal; focusName = null; }
            if (typed != null && focused && enabled && Event.s_current.type == EventType.KeyDown)
            {
                foreach (char ch in typed)
                    if (ch == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
                    else text += ch;
                if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
                typed = null;
                changed = true;
            }
            else if (focused && enabled && Event.s_current.type == EventType.KeyDown && Event.s_current.keyCode == KeyCode.Backspace && text.Length > 0)
            { text = text.Substring(0, text.Length - 1); changed = true; }
            return text;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => Slider(position, value, leftValue, rightValue);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) => Slider(position, value, leftValue, rightValue);

        /// <summary>
        /// Unity's slider follows mouse drags over the control; in this stub the value changes only
        /// when the host sets this slider by its index on the screen.
        /// </summary>
        static float Slider(Rect position, float value, float a, float b)
        {
            var c = Record("Slider", position, "");
            if (c != null) c.Value = value;
            if (sliderOrdinal++ == sliderTarget && enabled)
            {
                sliderTarget = -1;
                changed = true;
                return Mathf.Clamp(sliderValue, Mathf.Min(a, b), Mathf.Max(a, b));
            }
            return value;
        }

        // ---- groups, scroll views, windows ----
        public static void BeginGroup(Rect position) => BeginGroup(position, "", null);
        public static void BeginGroup(Rect position, GUIStyle style) => BeginGroup(position, "", style);
        /// <summary>
        /// Unlike Unity, which clips the group's contents to its rectangle, this stub only shifts
        /// the offset for controls drawn inside the group.
        /// </summary>
        public static void BeginGroup(Rect position, string text, GUIStyle style)
        {
            if (!string.IsNullOrEmpty(text)) Record("Box", position, text);
            PushOffset(new Vector2(position.x, position.y));
        }
        public static void EndGroup() => PopOffset();
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => BeginScrollView(position, scrollPosition, viewRect, null, null);
        /// <summary>
        /// The scroll position is returned unchanged and no scrollbars are recorded, whereas
        /// Unity's scroll view returns the position after the user scrolls and draws its
        /// scrollbars.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            PushOffset(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
            return scrollPosition;
        }
        public static void EndScrollView() => PopOffset();

        internal static void PushOffset(Vector2 by) { offsets.Push(offset); offset = new Vector2(offset.x + by.x, offset.y + by.y); }
        internal static void PopOffset() { if (offsets.Count > 0) offset = offsets.Pop(); }

        // ---- focus ----
        public static void SetNextControlName(string name) { nextName = name; }
        public static void FocusControl(string name) { focusName = name; }

        internal static void ResetState()
        {
            recorded = new List<GuiControl>(); pending.Clear();
            focusName = null; focusField = -1; s_skin = null; depth = 0;
        }
    }

    public static class GUILayout
    {
        sealed class Group { public float x, y, w, h, cx, cy, extent; public bool horizontal, scroll; public float fixedH; }
        static readonly Stack<Group> groups = new Stack<Group>();
        static Group cur;
        const float Spacing = 4;

        internal static void Reset()
        {
            groups.Clear();
            cur = new Group { w = Screen.width, h = Screen.height };
        }

        static void Options(GUILayoutOption[] options, ref float w, ref float h)
        {
            if (options == null) return;
            foreach (var o in options) if (o != null) { if (o.height) h = o.value; else w = o.value; }
        }

        static Rect Place(GUIContent content, GUIStyle style, GUILayoutOption[] options, bool stretch, bool fillRow = false)
        {
            if (cur == null) Reset();
            var size = (style ?? GUI.skin.label).CalcSize(content ?? GUIContent.none);
            float rest = cur.w - (cur.cx - cur.x);
            float w = (!cur.horizontal && stretch) || (fillRow && rest > size.x) ? rest : size.x, h = size.y;
            Options(options, ref w, ref h);
            return Advance(w, h);
        }

        static Rect Advance(float w, float h)
        {
            var r = new Rect(cur.cx, cur.cy, w, h);
            if (cur.horizontal) { cur.cx += w + Spacing; cur.extent = Mathf.Max(cur.extent, h); }
            else { cur.cy += h + Spacing; cur.extent = Mathf.Max(cur.extent, w); }
            return r;
        }

        public static void Label(string text, params GUILayoutOption[] options) => GUI.Label(Place(new GUIContent(text), null, options, true), text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => GUI.Label(Place(content, null, options, true), content, null);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Label(Place(new GUIContent(text), style, options, true), text, style);
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) => GUI.Label(Place(new GUIContent(image), style, options, false), image, style);
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUI.Label(Place(content, style, options, true), content, style);

        public static bool Button(string text, params GUILayoutOption[] options) => Button(new GUIContent(text), null, options);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => Button(content, null, options);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Button(new GUIContent(text), style, options);
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUI.Button(Place(content, style ?? GUI.skin.button, options, true), content, style);
        public static bool RepeatButton(string text, params GUILayoutOption[] options) => GUI.RepeatButton(Place(new GUIContent(text), GUI.skin.button, options, true), text);

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Toggle(value, new GUIContent(text), null, options);
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) => Toggle(value, content, null, options);
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUI.Toggle(Place(content, style ?? GUI.skin.toggle, options, true), value, content, style);

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => GUI.Toolbar(Place(new GUIContent(string.Join("  ", texts ?? new string[0])), GUI.skin.button, options, true), selected, texts);

        public static string TextField(string text, params GUILayoutOption[] options) => TextField(text, -1, null, options);
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => TextField(text, maxLength, null, options);
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) => GUI.TextField(Place(new GUIContent(text), style ?? GUI.skin.textField, options, true, true), text, maxLength);

        public static void Space(float pixels)
        {
            if (cur == null) Reset();
            if (cur.horizontal) cur.cx += pixels; else cur.cy += pixels;
        }
        /// <summary>
        /// The body is empty in this stub, so nothing is pushed apart, whereas Unity inserts space
        /// that expands to fill the room left in the layout group.
        /// </summary>
        public static void FlexibleSpace() { }

        static void Begin(bool horizontal, GUILayoutOption[] options, bool scroll = false)
        {
            if (cur == null) Reset();
            float w = cur.horizontal ? 0 : cur.w - (cur.cx - cur.x), h = 0;
            Options(options, ref w, ref h);
            var g = new Group { x = cur.cx, y = cur.cy, cx = cur.cx, cy = cur.cy, w = w, h = h, fixedH = h, horizontal = horizontal, scroll = scroll };
            groups.Push(cur);
            cur = g;
        }

        static void End()
        {
            if (groups.Count == 0) return;
            var g = cur;
            cur = groups.Pop();
            float w = g.horizontal ? Mathf.Max(g.w, g.cx - g.x - Spacing) : Mathf.Max(g.w, g.extent);
            float h = g.fixedH > 0 ? g.fixedH : g.horizontal ? g.extent : g.cy - g.y - Spacing;
            Advance(Mathf.Max(0, w), Mathf.Max(0, h));
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) => Begin(true, options);
        /// <summary>
        /// The style is ignored here, while Unity applies its padding and background to the
        /// horizontal group.
        /// </summary>
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) => Begin(true, options);
        public static void EndHorizontal() => End();
        public static void BeginVertical(params GUILayoutOption[] options) => Begin(false, options);
        public static void EndVertical() => End();

        public static void BeginArea(Rect screenRect) => BeginArea(screenRect, (GUIStyle)null);
        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
            if (cur == null) Reset();
            GUI.PushOffset(new Vector2(screenRect.x, screenRect.y));
            groups.Push(cur);
            cur = new Group { w = screenRect.width, h = screenRect.height, fixedH = -1 };
        }
        public static void EndArea()
        {
            if (groups.Count > 0) cur = groups.Pop();
            GUI.PopOffset();
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => BeginScrollView(scrollPosition, null, options);
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
        {
            Begin(false, options, true);
            GUI.PushOffset(new Vector2(cur.x - scrollPosition.x, cur.y - scrollPosition.y));
            cur.cx = cur.cy = cur.x = cur.y = 0;
            return scrollPosition;
        }
        public static void EndScrollView()
        {
            if (cur == null || !cur.scroll) return;
            GUI.PopOffset();
            var g = cur;
            if (g.fixedH <= 0) g.fixedH = g.cy;
            g.x = g.y = 0;
            End();
        }

        public static GUILayoutOption Width(float width) => new GUILayoutOption(false, width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption(true, height);
    }
}
