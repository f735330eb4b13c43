// SKELETON (to be replaced): compile-level shape of the Unity engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    // ---------------- object model ----------------
    public class Object
    {
        public string name { get; set; }
        public static void Destroy(Object obj) { }
        public static void DestroyImmediate(Object obj) { }
        public static T Instantiate<T>(T original) where T : Object => null;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => null;
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => null;
        public static Object[] FindObjectsOfType(Type type) => null;
        public static implicit operator bool(Object exists) => false;
        public static bool operator ==(Object x, Object y) => false;
        public static bool operator !=(Object x, Object y) => false;
        public override bool Equals(object o) => false;
        public override int GetHashCode() => 0;
    }
    public class Component : Object
    {
        public Transform transform => null;
        public GameObject gameObject => null;
        public string tag { get; set; }
        public Component GetComponent(Type type) => null;
        public T GetComponent<T>() => default;
        public Component GetComponent(string type) => null;
        public Component[] GetComponentsInChildren(Type t) => null;
    }
    public class Behaviour : Component
    {
        public bool enabled { get; set; }
    }
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => null;
        public Coroutine StartCoroutine(string methodName) => null;
        public Coroutine StartCoroutine(string methodName, object value) => null;
        public void StopCoroutine(string methodName) { }
        public void Invoke(string methodName, float time) { }
        public void CancelInvoke(string methodName) { }
    }
    public class ScriptableObject : Object { }
    public sealed class GameObject : Object
    {
        public GameObject(string name) { }
        public Transform transform => null;
        public GameObject gameObject => null;
        public int layer { get; set; }
        public string tag { get; set; }
        public bool activeSelf => false;
        public bool activeInHierarchy => false;
        public bool isStatic { get; set; }
        public void SetActive(bool value) { }
        public Component GetComponent(Type type) => null;
        public T GetComponent<T>() => default;
        public Component GetComponent(string type) => null;
        public Component GetComponentInChildren(Type t) => null;
        public Component[] GetComponentsInChildren(Type t) => null;
        public T AddComponent<T>() where T : Component => null;
        public void SendMessage(string methodName) { }
        public void SendMessage(string methodName, object value) { }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { }
        public static GameObject Find(string name) => null;
        public static GameObject FindWithTag(string tag) => null;
        public static GameObject[] FindGameObjectsWithTag(string tag) => null;
    }
    public class Transform : Component, IEnumerable
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 forward { get; set; }
        public Vector3 up { get; set; }
        public Vector3 right { get; set; }
        public Transform parent { get; set; }
        public Transform root => null;
        public int childCount => 0;
        public Transform Find(string n) => null;
        public Transform GetChild(int index) => null;
        public void SetParent(Transform p, bool worldPositionStays) { }
        public void LookAt(Vector3 worldPosition) { }
        public void Rotate(Vector3 eulers, Space relativeTo) { }
        public void Rotate(float x, float y, float z) { }
        public void RotateAround(Vector3 point, Vector3 axis, float angle) { }
        public Vector3 TransformDirection(Vector3 direction) => default;
        public Vector3 InverseTransformDirection(Vector3 direction) => default;
        public Vector3 InverseTransformPoint(Vector3 position) => default;
        public IEnumerator GetEnumerator() { return null; }
    }
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; }
    }
    public enum Space { World = 0 }
    public enum SendMessageOptions { DontRequireReceiver = 1 }
    public sealed class Coroutine { }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // ---------------- rendering (do-nothing) ----------------
    public class Renderer : Component
    {
        public bool enabled { get; set; }
        public Material material { get; set; }
        public Material[] materials { get; set; }
        public int lightmapIndex { get; set; }
        public Vector4 lightmapScaleOffset { get; set; }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class SkinnedMeshRenderer : Renderer { }
    public sealed class TrailRenderer : Renderer
    {
        public bool emitting { get; set; }
        public Color startColor { get; set; }
        public void Clear() { }
    }
    public sealed class LineRenderer : Renderer { public Color startColor { get; set; } public Color endColor { get; set; } }
    public sealed class ParticleSystem : Component
    {
        public bool isEmitting => false;
        public void Play() { }
        public void Stop() { }
        public void Clear() { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public MainModule main => default;
        public ColorOverLifetimeModule colorOverLifetime => default;
        public TrailModule trails => default;
        public struct MainModule { public MinMaxGradient startColor { get; set; } public MinMaxCurve startSize { get; set; } }
        public struct ColorOverLifetimeModule { public MinMaxGradient color { get; set; } }
        public struct TrailModule { public MinMaxGradient colorOverLifetime { get; set; } }
        public struct MinMaxGradient { public static implicit operator MinMaxGradient(Color color) => default; public static implicit operator MinMaxGradient(Gradient gradient) => default; }
        public struct MinMaxCurve { public static implicit operator MinMaxCurve(float constant) => default; }
    }
    public struct LightBakingOutput { public bool isBaked { get; set; } }
    public enum RenderingPath { /* only copied camera-to-camera; Unity values UsePlayerSettings=-1, VertexLit=0, Forward=1, DeferredLighting=2, DeferredShading=3 */ }
    public sealed class Camera : Behaviour
    {
        public RenderingPath renderingPath { get; set; }
        public static Camera main => null;
        public float fieldOfView { get; set; }
        public float nearClipPlane { get; set; }
        public int cullingMask { get; set; }
        public Vector3 WorldToScreenPoint(Vector3 position) => default;
        public Vector3 WorldToViewportPoint(Vector3 position) => default;
        public Rect pixelRect { get; set; }
    }
    public sealed class Light : Behaviour
    {
        public LightBakingOutput bakingOutput { get; set; }
        public float intensity { get; set; }
        public float range { get; set; }
        public Color color { get; set; }
        public int cullingMask { get; set; }
    }
    public sealed class Projector : Behaviour { public float orthographicSize { get; set; } }
    public sealed class TextMesh : Component { public string text { get; set; } }
    public class Material : Object
    {
        public Material(Shader shader) { }
        public Material(Material source) { }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Shader shader { get; set; }
        public void SetColor(string name, Color value) { }
        public Color GetColor(string name) => default;
        public void SetTextureOffset(string name, Vector2 value) { }
        public void SetTextureScale(string name, Vector2 value) { }
    }
    public sealed class Shader : Object { public bool isSupported => false; }
    public class Texture : Object { public int width { get; set; } public int height { get; set; } public FilterMode filterMode { get; set; } public int anisoLevel { get; set; } }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }
        public Color GetPixel(int x, int y) => default;
        public void SetPixel(int x, int y, Color color) { }
        public void SetPixels(Color[] colors) { }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => null;
        public TextureFormat format => default;
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public byte[] GetRawTextureData() => null;
    }
    public class Gradient
    {
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { }
    }
    public struct GradientColorKey { public GradientColorKey(Color col, float time) { } }
    public struct GradientAlphaKey { public GradientAlphaKey(float alpha, float time) { } }
    public sealed class Sprite : Object
    {
    }
    public sealed class Font : Object { public Material material { get; set; } }
    public sealed class LightProbes : Object { }
    public enum FilterMode { Point = 0 }
    public enum TextureFormat { ARGB32 = 5 }
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Material skybox { get; set; }
    }
    public static class QualitySettings
    {
        public static int GetQualityLevel() => 0;
        public static int pixelLightCount { get; set; }
    }
    public static class LightmapSettings
    {
        public static LightProbes lightProbes { get; set; }
    }
    public sealed class LightmapData { public Texture2D lightmapColor { get; set; } public Texture2D lightmapDir { get; set; } }

    // ---------------- audio (do-nothing) ----------------
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool loop { get; set; }
        public bool isPlaying => false;
        public float time { get; set; }
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
    public sealed class AudioClip : Object { }
    public sealed class AudioListener : Behaviour { public static float volume { get; set; } public static bool pause { get; set; } }

    // ---------------- animation (do-nothing) ----------------
    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationState this[string name] => null;
        public bool isPlaying => false;
        public bool Play() => false;
        public bool Play(string animation) => false;
        public void CrossFade(string animation, float fadeLength) { }
        public bool IsPlaying(string name) => false;
        public void Rewind(string name) { }
        public void Stop() { }
        public void AddClip(AnimationClip clip, string newName) { }
        public IEnumerator GetEnumerator() { return null; }
    }
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) => false;
        public static bool operator ==(TrackedReference x, TrackedReference y) => false;
        public static bool operator !=(TrackedReference x, TrackedReference y) => false;
        public override bool Equals(object o) => false;
        public override int GetHashCode() => 0;
    }
    public sealed class AnimationState : TrackedReference
    {
        public void AddMixingTransform(Transform mix) { }
        public int layer { get; set; }
        public float speed { get; set; }
        public float length => 0;
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip => null;
    }
    public sealed class AnimationClip : Object { }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    // ---------------- math ----------------
    public struct Vector2
    {
        public float x; public float y;
        public Vector2(float x, float y) { }
        public static Vector2 zero => default;
        public float magnitude => 0;
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => default;
        public static Vector2 operator +(Vector2 a, Vector2 b) => default;
        public static Vector2 operator -(Vector2 a, Vector2 b) => default;
        public static Vector2 operator *(Vector2 a, float d) => default;
        public static Vector2 operator /(Vector2 a, float d) => default;
        public static implicit operator Vector2(Vector3 v) => default;
        public override bool Equals(object o) => false;
        public override int GetHashCode() => 0;
    }
    public struct Vector3
    {
        public float x; public float y; public float z;
        public Vector3(float x, float y, float z) { }
        public static Vector3 zero => default;
        public static Vector3 one => default;
        public static Vector3 up => default;
        public static Vector3 down => default;
        public static Vector3 left => default;
        public static Vector3 forward => default;
        public float magnitude => 0;
        public float sqrMagnitude => 0;
        public Vector3 normalized => default;
        public static float Distance(Vector3 a, Vector3 b) => 0;
        public static Vector3 Cross(Vector3 a, Vector3 b) => default;
        public static float Dot(Vector3 a, Vector3 b) => 0;
        public static float Angle(Vector3 from, Vector3 to) => 0;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => default;
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t) => default;
        public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => default;
        public static Vector3 operator -(Vector3 a, Vector3 b) => default;
        public static Vector3 operator -(Vector3 a) => default;
        public static Vector3 operator *(Vector3 a, float d) => default;
        public static Vector3 operator *(float d, Vector3 a) => default;
        public static Vector3 operator /(Vector3 a, float d) => default;
        public static bool operator ==(Vector3 a, Vector3 b) => false;
        public static bool operator !=(Vector3 a, Vector3 b) => false;
        public override bool Equals(object o) => false;
        public override int GetHashCode() => 0;
    }
    public struct Vector4
    {
    }
    public struct Quaternion
    {
        public static Quaternion identity => default;
        public Vector3 eulerAngles { get; set; }
        public static Quaternion Euler(float x, float y, float z) => default;
        public static Quaternion Euler(Vector3 euler) => default;
        public static Quaternion AngleAxis(float angle, Vector3 axis) => default;
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) => default;
        public static Quaternion LookRotation(Vector3 forward) => default;
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => default;
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => default;
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => default;
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) => default;
        public static float Angle(Quaternion a, Quaternion b) => 0;
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) => default;
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => default;
        public override bool Equals(object o) => false;
        public override int GetHashCode() => 0;
    }
    public struct Matrix4x4
    {
    }
    public struct Color
    {
        public float r; public float g; public float b; public float a;
        public Color(float r, float g, float b, float a) { }
        public Color(float r, float g, float b) { }
        public static Color black => default;
        public static Color white => default;
        public static Color grey => default;
        public static Color red => default;
        public static Color blue => default;
        public static Color yellow => default;
        public static Color clear => default;
        public static bool operator ==(Color a, Color b) => false;
        public static bool operator !=(Color a, Color b) => false;
        public override bool Equals(object o) => false;
        public override int GetHashCode() => 0;
    }
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }
    public static class Mathf
    {
        public const float PI = 3.1415927f;
        public const float Rad2Deg = 180f / PI;
        public static float Abs(float f) => 0;         public static float Min(float a, float b) => 0; public static int Min(int a, int b) => 0;         public static float Max(float a, float b) => 0; public static int Max(int a, int b) => 0;         public static float Clamp(float value, float min, float max) => 0; public static int Clamp(int value, int min, int max) => 0;
        public static float Clamp01(float value) => 0;
        public static float Round(float f) => 0; public static int RoundToInt(float f) => 0;
        public static float Floor(float f) => 0; public static int FloorToInt(float f) => 0;
        public static float Ceil(float f) => 0; public static float Exp(float p) => 0;
        public static float Sin(float f) => 0; public static float Cos(float f) => 0;         public static float Atan(float f) => 0; public static float Atan2(float y, float x) => 0;         public static float Lerp(float a, float b, float t) => 0;
        public static float LerpAngle(float a, float b, float t) => 0;
        public static float DeltaAngle(float current, float target) => 0;
        public static float PingPong(float t, float length) => 0;
    }
    public static class Random
    {
        public static float value => 0;
        public static float Range(float minInclusive, float maxInclusive) => 0;
        public static int Range(int minInclusive, int maxExclusive) => 0;
        public static Vector3 insideUnitSphere => default;
        public static Vector2 insideUnitCircle => default;
        public static Vector3 onUnitSphere => default;
    }

    // ---------------- time / input / app ----------------
    public static class Time
    {
        public static float time => 0;
        public static float deltaTime => 0;
        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get; set; }
    }
    public static class Input
    {
        public static Vector3 mousePosition => default;
        public static float GetAxis(string axisName) => 0;
        public static float GetAxisRaw(string axisName) => 0;
        public static bool GetKey(KeyCode key) => false;         public static bool GetKeyDown(KeyCode key) => false;         public static bool GetKeyUp(KeyCode key) => false;         public static bool GetMouseButtonUp(int button) => false;
        public static void ResetInputAxes() { }
    }
    public enum KeyCode { /* rebinding stores any KeyCode as int in PlayerPrefs: a runnable stand-in needs the FULL Unity enum with Unity's values */ None = 0, Return = 13, Escape = 27, KeypadEnter = 271, PageUp = 280, PageDown = 281, Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6 }
    public static class Screen
    {
        public static int width => 0;
        public static int height => 0;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => default;
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }
    public struct Resolution { public int width { get; set; } public int height { get; set; } }
    public static class Cursor { public static CursorLockMode lockState { get; set; } }
    public enum CursorLockMode { None = 0, Locked = 1 }
    public static class Application
    {
        public static void OpenURL(string url) { }
        public static string unityVersion => null;
    }
    public static class Debug
    {
        public static void Log(object message) { }
        public static void LogErrorFormat(string format, params object[] args) { }
    }
    public static class PlayerPrefs
    {
        public static void SetInt(string key, int value) { }
        public static void SetFloat(string key, float value) { }
    }
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance) => null;
    }
    public static class SystemInfo
    {
        public static string graphicsDeviceName => null;
        public static string graphicsDeviceVersion => null;
        public static int graphicsMemorySize => 0;
    }

    // ---------------- attributes ----------------
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 extents { get; set; }
    }
}
