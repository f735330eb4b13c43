// Stand-in for the Unity engine: the host's hooks (step frames, input, resources, log, URLs, reset), apart from the Unity API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHooks
    {
        /// <summary>Every Debug.Log line ("Warning: ", "Error: ", "Exception: " prefixed for those); printed when nobody listens.</summary>
        public static event Action<string> Log;
        /// <summary>Application.OpenURL calls (no browser is started; logged when nobody listens).</summary>
        public static event Action<string> UrlOpened;
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Set by Application.Quit; the host decides to stop (and may call Quit()).</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void Write(LogType type, string message)
        {
            string line = type == LogType.Log ? message : type + ": " + message;
            if (Log != null) Log(line); else Console.WriteLine(line);
        }
        internal static void OpenUrl(string url)
        {
            OpenedUrls.Add(url);
            if (UrlOpened != null) UrlOpened(url); else Write(LogType.Log, "OpenURL: " + url);
        }

        /// <summary>Runs one frame of 0.02 s (or the given seconds): Start, FixedUpdate + physics, Update, coroutines, Invoke, LateUpdate, OnGUI, end of frame, Destroy.</summary>
        public static void Step() => World.Step(0.02f);

        /// <summary>Sends OnApplicationQuit to every script.</summary>
        public static void Quit() { QuitRequested = true; World.Quit(); }

        /// <summary>Forgets the whole world: objects (no messages), coroutines, time, input, resources, in-memory prefs, screen and cursor.</summary>
        public static void Reset()
        {
            World.Clear();
            Time.Clear();
            Screen.Clear();
            Input.Clear();
            Resources.registry.Clear();
            PlayerPrefs.Unload();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            OpenedUrls.Clear();
            QuitRequested = false;
            AudioListener.pause = false;
            AudioListener.volume = 1;
            OnReset();
        }
        static partial void OnReset();

        /// <summary>While loading, adding components and activating objects sends no Awake/OnEnable; EndLoad sends them to the whole active scene.</summary>
        public static void BeginLoad() => World.suspended++;
        public static void EndLoad()
        {
            if (World.suspended > 0 && --World.suspended > 0) return;
            World.Resume();
        }

        // ---- input (seen from the next frame on) ----
        public static void KeyDown(KeyCode key) { if (Input.held.Add(key)) Input.nextDown.Add(key); }
        public static void KeyUp(KeyCode key) { Input.tapped.Remove(key); if (Input.held.Remove(key)) Input.nextUp.Add(key); }
        /// <summary>Presses key for one frame; it is released on the next.</summary>
        public static void Key(KeyCode key) { KeyDown(key); Input.tapped.Add(key); }
        /// <summary>Holds an axis ("Mouse X", "Mouse Y", "Mouse ScrollWheel", "Horizontal", ...) at value until changed.</summary>
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        /// <summary>Moves the mouse by dx, dy for the next frame (Mouse X / Mouse Y and mousePosition).</summary>
        public static void MouseMove(float dx, float dy)
        {
            Input.nextMouse += new Vector2(dx, dy);
            Input.mousePos += new Vector3(dx, dy, 0);
        }

        // ---- resources and prefabs ----
        /// <summary>What Resources.Load(path) returns; a GameObject becomes a prefab (see MakePrefab).</summary>
        public static void RegisterResource(string path, Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) MakePrefab(go.transform.root.gameObject);
            Resources.registry[path] = obj;
        }
        /// <summary>Takes go out of the scene as a prefab template: active itself (so clones are), yet never awake, updated or found.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.isAsset = true;
            go.m_Active = true;
            World.Refresh(go);
        }
    }
}
