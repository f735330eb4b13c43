// Stand-in for the Unity engine: Time, Screen, Cursor, Application, Debug, PlayerPrefs, Resources and settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, fixedT, realT;
        internal static float dt, udt;
        internal static bool inFixed;
        public static float time => (float)(inFixed ? fixedT : t);
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            udt = step;
            dt = step * Math.Max(0, timeScale);
            t += dt;
            realT += step;
        }
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0 || fixedT + fixedDeltaTime > t + 1e-7) return false;
            fixedT += fixedDeltaTime;
            return true;
        }
        internal static void Clear()
        {
            t = fixedT = realT = 0; dt = udt = 0; frameCount = 0; inFixed = false;
            timeScale = 1; fixedDeltaTime = 0.02f;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// The refresh rate is fixed at 60 in this stub, while Unity reports the display's actual
        /// rate.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// Width, height and fullScreen change the moment this is called here; in Unity the switch
        /// takes effect only after the current frame finishes.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
        internal static void Clear() { width = 1280; height = 720; fullScreen = false; }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }
    public static class Application
    {
        public static void OpenURL(string url) => EngineHooks.OpenUrl(url);
        public static string unityVersion => "2021.3.0f1";
    }

    /// <summary>
    /// Every value here is fixed, whereas Unity reports the real graphics device.
    /// </summary>
    public static class SystemInfo
    {
        public static string graphicsDeviceName => "Stand-in renderer";
        public static string graphicsDeviceVersion => "none";
        public static int graphicsMemorySize => 0;
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public static class Debug
    {
        static string S(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => EngineHooks.Write(LogType.Log, S(message));
        public static void LogWarning(object message) => EngineHooks.Write(LogType.Warning, S(message));
        public static void LogError(object message) => EngineHooks.Write(LogType.Error, S(message));
        public static void LogException(Exception exception) => EngineHooks.Write(LogType.Exception, exception.ToString());
        /// <summary>
        /// The context object is ignored in this stub; Unity uses it to link the logged exception
        /// to that object.
        /// </summary>
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    /// <summary>Settings kept in a text file (NINJA_PREFS, default playerprefs.txt), one "type TAB key TAB value" a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string path;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                string p = Environment.GetEnvironmentVariable("NINJA_PREFS");
                path = string.IsNullOrEmpty(p) ? "playerprefs.txt" : p;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        string key = Unescape(f[1]), v = Unescape(f[2]);
                        data[key] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : f[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
                b.Append(c);
            }
            return b.ToString();
        }
        /// <summary>
        /// Each set rewrites the whole file at once here, whereas Unity holds changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Data[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Data)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                lines.Add(type + "\t" + Escape(kv.Key) + "\t" + Escape(v));
            }
            File.WriteAllLines(path, lines);
        }
        internal static void Unload() { data = null; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A path with no registered live object yields a new placeholder in this stub, instead
            // of the null Unity returns for a missing resource.
            if (!registry.TryGetValue(path, out var o) || !Object.Alive(o)) registry[path] = o = Placeholder(path, systemTypeInstance);
            if (systemTypeInstance.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) return g.GetComponent(systemTypeInstance);
            return null;
        }

        /// <summary>Missing art: a blank object of the asked type named after the path.</summary>
        static Object Placeholder(string path, Type type)
        {
            string n = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(n);
                EngineHooks.MakePrefab(g);
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && g.GetComponent(type) == null) g.AddComponent(type);
                return g;
            }
            Object o = type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(2, 2)
                : type == typeof(Material) ? new Material(Shader.Find("Standard"))
                : type.IsAbstract ? null : Activator.CreateInstance(type, true) as Object;
            if (o != null) o.name = n;
            return o;
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The level is always 3 here, unlike Unity, where it follows the current quality setting.
        /// </summary>
        static int level = 3;
        public static int GetQualityLevel() => level;
        public static int pixelLightCount { get; set; } = 4;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300;
        public static Material skybox { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightProbes lightProbes { get; set; }
    }
    public sealed class LightmapData { public Texture2D lightmapColor { get; set; } public Texture2D lightmapDir { get; set; } }
    public sealed class LightProbes : Object { }
}
