// SKELETON (to be replaced): compile-level shape of the Unity engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    // ---------------- IMGUI ----------------
    public class GUISkin : ScriptableObject
    {
        public GUIStyle GetStyle(string styleName) => null;
        public GUIStyle label { get; set; }
        public GUIStyle box { get; set; }
        public GUIStyle button { get; set; }
        public GUIStyle textField { get; set; }
        public GUIStyle toggle { get; set; }
        public GUIStyle horizontalScrollbar { get; set; }
        public GUIStyle verticalScrollbar { get; set; }
        public GUIStyle horizontalSlider { get; set; }
        public GUIStyle horizontalSliderThumb { get; set; }
    }
    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { }
        public GUIStyleState normal { get; set; }
        public TextAnchor alignment { get; set; }
        public Font font { get; set; }
        public RectOffset padding { get; set; }
        public Vector2 CalcSize(GUIContent content) => default;
        public float CalcHeight(GUIContent content, float width) => 0;
    }
    public sealed class GUIStyleState { public Color textColor { get; set; } }
    public class RectOffset { public int top { get; set; } }
    public class GUIContent
    {
        public GUIContent(string text) { }
        public GUIContent(string text, string tooltip) { }
        public GUIContent(Texture image, string tooltip) { }
    }
    public sealed class GUILayoutOption { }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, MiddleCenter = 4, MiddleRight = 5, LowerCenter = 7 }
    public enum EventType { MouseDown = 0, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }
    public sealed class Event
    {
        public static Event current => null;
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public int button { get; set; }
        public void Use() { }
    }
    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static Color color { get; set; }
        public static bool enabled { get; set; }
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static string tooltip { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, Texture image, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, GUIContent content) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => false;
        public static bool RepeatButton(Rect position, string text) => false;
        public static bool Toggle(Rect position, bool value, string text) => false;
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => false;
        public static string TextField(Rect position, string text) => null;
        public static string TextField(Rect position, string text, int maxLength) => null;
        public static string TextField(Rect position, string text, GUIStyle style) => null;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => 0;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) => 0;
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) => 0;
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) => 0;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void BeginGroup(Rect position, string text, GUIStyle style) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => default;
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) => default;
        public static void EndScrollView() { }
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
    }
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => false;
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
        public static bool RepeatButton(string text, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) => false;
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => 0;
        public static string TextField(string text, params GUILayoutOption[] options) => null;
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => null;
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => default;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => null;
        public static GUILayoutOption Height(float height) => null;
    }

}
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color { get; set; } public Material material { get; set; } }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic { public Sprite sprite { get; set; } }
    public class Text : MaskableGraphic { public string text { get; set; } public Font font { get; set; } public int fontSize { get; set; } public TextAnchor alignment { get; set; } }
}
