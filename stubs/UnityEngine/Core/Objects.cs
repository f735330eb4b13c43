// Stand-in for the Unity engine: Object (fake null), GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string objName = "";
        static int nextId;
        [NonSerialized] readonly int id = ++nextId;

        public string name
        {
            get => this is Component c && c.m_GO != null ? c.m_GO.objName : objName;
            set { if (this is Component c && c.m_GO != null) c.m_GO.objName = value; else objName = value; }
        }
        public int GetInstanceID() => id;
        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (Alive(obj)) World.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) World.DestroyNow(obj); }
        /// <summary>
        /// Does nothing here, unlike Unity, which moves the object's root so that it survives
        /// loading another scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null, true, false, default, default, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)World.Clone(original, null, true, true, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)World.Clone(original, parent, true, true, position, rotation, null);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) { var a = World.FindObjects(type, false); return a.Count > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => World.FindObjects(typeof(T), includeInactive).ConvertAll(o => (T)o).ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
        // The array is of the asked type, as Unity's, so callers may cast it to T[].
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var found = World.FindObjects(type, includeInactive);
            var array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }

        public static implicit operator bool(Object exists) => Alive(exists);
        public static bool operator ==(Object x, Object y)
        {
            bool xn = !Alive(x), yn = !Alive(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => o is Object obj ? this == obj : o == null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GO;
        [NonSerialized] internal bool awoken, enabledState;

        public GameObject gameObject => m_GO;
        public Transform transform => m_GO?.m_Transform;
        public string tag { get => m_GO.tag; set => m_GO.tag = value; }
        internal virtual bool EnabledSelf => true;
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }

        public Component GetComponent(Type type) => m_GO.GetComponent(type);
        public T GetComponent<T>() => m_GO.GetComponent<T>();
        public Component GetComponent(string type) => m_GO.GetComponent(type);
        public Component[] GetComponents(Type type) => m_GO.GetComponents(type);
        public T GetComponentInChildren<T>() => m_GO.GetComponentInChildren<T>();
        public Component[] GetComponentsInChildren(Type t) => m_GO.GetComponentsInChildren(t);
        public T[] GetComponentsInChildren<T>() => m_GO.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (m_GO != null) World.RefreshComponent(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GO != null && m_GO.activeInHierarchy;
        internal override bool EnabledSelf => m_Enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started, startQueued;
        [NonSerialized] internal Messages msgs;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo mi = Messages.FindMethod(GetType(), methodName, value);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var e = (IEnumerator)World.Call(this, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
            return Coroutines.Start(this, e, methodName);
        }
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.name == methodName);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1);
        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_Active = true, isAsset;
        string m_Tag = "Untagged";
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            objName = name;
            Attach(m_Transform = new Transform());
            World.objects.Add(this);
            World.version++;
            if (components != null) foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any string is accepted and null or empty is stored as Untagged, unlike Unity, which
        /// throws for a tag not defined in the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        /// <summary>
        /// Compares the strings only; Unity also reports an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; ; t = t.m_Parent)
                {
                    if (!t.m_GO.m_Active) return false;
                    if (t.m_Parent == null) return !t.m_GO.isAsset;
                }
            }
        }
        // active ignoring whether the root is an asset (for searches inside prefabs)
        internal bool ActiveChain
        {
            get { for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GO.m_Active) return false; return true; }
        }
        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            World.Refresh(this);
        }

        internal void Attach(Component c) { c.m_GO = this; comps.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform) || componentType.Namespace == "UnityEngine.UI") EnsureRect();
            if (componentType == typeof(RectTransform)) return m_Transform;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            World.ComponentAdded(c);
            World.RefreshComponent(c);
            return c;
        }

        internal void EnsureRect()
        {
            if (m_Transform is RectTransform) return;
            Transform old = m_Transform;
            var rt = new RectTransform();
            rt.m_GO = this;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = rt;
            foreach (Transform ch in old.children) { ch.m_Parent = rt; rt.children.Add(ch); }
            old.children.Clear();
            old.destroyed = true;
            comps[comps.IndexOf(old)] = rt;
            m_Transform = rt;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in comps) if (!c.destroyed && c is T t) return t;
            return default;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in comps)
                if (!c.destroyed)
                    for (Type t = c.GetType(); t != null; t = t.BaseType)
                        if (t.Name == type || t.FullName == type) return c;
            return null;
        }
        public Component[] GetComponents(Type type) => comps.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        List<T> Collect<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain) Walk(this, list, true, includeInactive);
            return list;
        }
        static void Walk<T>(GameObject g, List<T> list, bool children, bool includeInactive)
        {
            foreach (var c in g.comps) if (!c.destroyed && c is T t) list.Add(t);
            if (!children) return;
            foreach (var ch in g.m_Transform.children)
                if (includeInactive || ch.m_GO.m_Active) Walk(ch.m_GO, list, true, includeInactive);
        }
        public Component GetComponentInChildren(Type t) => GetComponentInChildren(t, false);
        public Component GetComponentInChildren(Type t, bool includeInactive)
        {
            var a = GetComponentsInChildren(t, includeInactive);
            return a.Length > 0 ? a[0] : null;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = Collect<T>(includeInactive);
            return l.Count > 0 ? l[0] : default;
        }
        public Component[] GetComponentsInChildren(Type t) => GetComponentsInChildren(t, false);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) =>
            Collect<Component>(includeInactive).FindAll(c => t.IsInstanceOfType(c)).ToArray();
        public T[] GetComponentsInChildren<T>() => Collect<T>(false).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(includeInactive).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!World.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in World.Subtree(this)) any |= World.Send(g, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => World.Find(name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An undefined tag simply finds nothing and gives null, unlike Unity, which throws an
        /// exception for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in World.objects) if (!g.destroyed && g.m_Tag == tag && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            World.objects.FindAll(g => !g.destroyed && g.m_Tag == tag && g.activeInHierarchy).ToArray();
    }

    public enum Space { World = 0, Self = 1 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists, so m_Type1 and m_Type2 stay null; Unity also has
        /// constructors that take two or three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
