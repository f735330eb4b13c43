// Stand-in for the Unity engine: the scene registry, activation, destruction, cloning and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Message methods of one script type, found by reflection (private and inherited ones too).</summary>
    internal sealed class Messages
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5, OnGUI = 6, OnDisable = 7, OnDestroy = 8, OnApplicationQuit = 9;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnDisable", "OnDestroy", "OnApplicationQuit" };
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo[]> byName = new Dictionary<(Type, string), MethodInfo[]>();
        internal readonly MethodInfo[] m = new MethodInfo[names.Length];

        internal static Messages Of(Type t)
        {
            if (!cache.TryGetValue(t, out var r))
            {
                cache[t] = r = new Messages();
                for (int i = 0; i < names.Length; i++)
                    r.m[i] = Array.Find(Candidates(t, names[i]), x => x.GetParameters().Length == 0);
            }
            return r;
        }

        /// <summary>Methods named name with at most one parameter, most derived first.</summary>
        internal static MethodInfo[] Candidates(Type t, string name)
        {
            if (byName.TryGetValue((t, name), out var r)) return r;
            var list = new List<MethodInfo>();
            for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Object); b = b.BaseType)
                foreach (var mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == mi.GetBaseDefinition()))
                        list.Add(mi);
            return byName[(t, name)] = list.ToArray();
        }

        /// <summary>The method to call for a message carrying value (parameterless forms accepted).</summary>
        internal static MethodInfo FindMethod(Type t, string name, object value)
        {
            MethodInfo none = null, one = null;
            foreach (var mi in Candidates(t, name))
            {
                var ps = mi.GetParameters();
                if (ps.Length == 0) none ??= mi;
                else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = mi;
            }
            return value == null ? none ?? one : one ?? none;
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<(Object obj, double at)> toDestroy = new List<(Object, double)>();
        internal static int version, suspended;
        static bool dirty;
        static readonly Dictionary<Type, (int ver, object list)> activeCache = new Dictionary<Type, (int, object)>();

        /// <summary>Live components of type T whose GameObject is active in the scene.</summary>
        internal static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            if (activeCache.TryGetValue(typeof(T), out var e) && e.ver == version) return (List<T>)e.list;
            var list = new List<T>();
            foreach (var g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is T t && !c.destroyed) list.Add(t);
            activeCache[typeof(T)] = (version, list);
            return list;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo mi, object[] args = null)
        {
            try { return mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e, mb); return null; }
        }
        static void Call(MonoBehaviour mb, int msg)
        {
            var mi = mb.msgs.m[msg];
            if (mi != null) Call(mb, mi);
        }

        internal static void ComponentAdded(Component c)
        {
            version++;
            if (c is MonoBehaviour mb) { mb.msgs = Messages.Of(mb.GetType()); behaviours.Add(mb); }
        }

        // ---- activation: Awake, OnEnable, OnDisable follow activeInHierarchy and enabled ----
        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.destroyed) return;
            version++;
            foreach (var c in go.comps.ToArray()) RefreshComponent(c);
            foreach (var ch in go.m_Transform.children.ToArray()) Refresh(ch.m_GO);
        }

        internal static void RefreshComponent(Component c)
        {
            if (suspended > 0 || c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (!c.awoken && c.m_GO.activeInHierarchy)
            {
                c.awoken = true;
                if (mb != null) { Call(mb, Messages.Awake); if (c.destroyed) return; }
            }
            bool want = c.EnabledSelf && c.m_GO.activeInHierarchy;
            if (want && !c.enabledState)
            {
                c.enabledState = true;
                c.EngineEnable();
                if (mb == null) return;
                Call(mb, Messages.OnEnable);
                if (!mb.started && !mb.startQueued) { mb.startQueued = true; toStart.Add(mb); }
            }
            else if (!want && c.enabledState) Disable(c);
            if (mb != null && !c.m_GO.activeInHierarchy) Coroutines.Stop(mb, x => true);
        }

        static void Disable(Component c)
        {
            c.enabledState = false;
            c.EngineDisable();
            if (c is MonoBehaviour mb) Call(mb, Messages.OnDisable);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (var ch in list[i].m_Transform.children) list.Add(ch.m_GO);
            return list;
        }

        // ---- destruction ----
        internal static void DestroyLater(Object obj, float t) => toDestroy.Add((obj, Time.t + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var all = Subtree(go);
                foreach (var g in all) foreach (var c in g.comps.ToArray()) if (c.enabledState) Disable(c);
                foreach (var g in all) foreach (var c in g.comps.ToArray()) if (c.awoken && c is MonoBehaviour mb) Call(mb, Messages.OnDestroy);
                go.m_Transform.SetParentRaw(null);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.comps) Kill(c);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the Transform component is not allowed: destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c.enabledState) Disable(c);
                if (c.awoken && c is MonoBehaviour mb) Call(mb, Messages.OnDestroy);
                c.m_GO.comps.Remove(c);
                Kill(c);
            }
            else obj.destroyed = true;
            version++;
            dirty = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { Coroutines.Stop(mb, x => true); Invokes.Cancel(mb, null); }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot, Action<GameObject> beforeAwake)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GO;
            if (src == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            suspended++;
            try
            {
                root = CloneTree(src, map);
                foreach (var kv in map)
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                root.objName = src.objName + "(Clone)";
                Transform rt = root.m_Transform, st = src.m_Transform;
                if (parent != null && !worldStays && !setPose) rt.SetParentRaw(parent);
                else
                {
                    rt.position = setPose ? pos : st.position;
                    rt.rotation = setPose ? rot : st.rotation;
                    if (parent != null) rt.SetParent(parent, true);
                }
            }
            finally { suspended--; }
            beforeAwake?.Invoke(root);
            Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.objName) { layer = src.layer, isStatic = src.isStatic, tag = src.tag };
            g.m_Active = src.m_Active;
            if (src.m_Transform is RectTransform sr)
            {
                g.EnsureRect();
                var r = (RectTransform)g.m_Transform;
                r.sizeDelta = sr.sizeDelta; r.anchoredPosition = sr.anchoredPosition; r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot;
            }
            g.m_Transform.CopyLocal(src.m_Transform);
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                ComponentAdded(n);
                map[c] = n;
            }
            foreach (var ch in src.m_Transform.children) CloneTree(ch.m_GO, map).m_Transform.SetParentRaw(g.m_Transform);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        /// <summary>
        /// Every instance field from the type down to Component is gathered, except [NonSerialized]
        /// and delegate fields, so private fields without [SerializeField] are cloned as well.
        /// Unity's Instantiate copies only serialized fields and leaves other private fields at the
        /// values the new instance set up itself.
        /// </summary>
        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var r)) return r;
            var list = new List<FieldInfo>();
            for (Type b = t; b != typeof(Component) && b != null; b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        // every field but [NonSerialized] ones: Unity refs into the copied tree are remapped, arrays and lists are new
        // (shallow) containers, other collections and objects the new instance made itself are kept
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (v is Object o) v = Remap(o, map);
                else if (v is Array a)
                {
                    // Array elements that are not Unity objects are shared between source and
                    // clone, whereas Unity gives each clone its own copy of serializable class
                    // elements.
                    var b = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < b.Length; i++) if (b.GetValue(i) is Object e) b.SetValue(Remap(e, map), i);
                    v = b;
                }
                else if (v is IList l && v.GetType().IsGenericType)
                {
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) n.Add(e is Object eo ? Remap(eo, map) : e);
                    v = n;
                }
                else if (v != null && !(v is string) && !v.GetType().IsValueType && (v is IEnumerable || f.GetValue(dst) != null)) continue;
                f.SetValue(dst, v);
            }
        }
        static object Remap(Object o, Dictionary<Object, Object> map) => map.TryGetValue(o, out var m) ? m : o;

        // ---- searches ----
        internal static GameObject Find(string name)
        {
            bool absolute = name.StartsWith("/");
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (var g in objects)
            {
                if (g.destroyed || g.objName != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GO.objName != parts[i]) break;
                }
                if (i < 0 && (!absolute || t.m_Parent == null)) return g;
            }
            return null;
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            var list = new List<Object>();
            foreach (var g in objects)
            {
                if (g.destroyed || g.m_Transform.root.m_GO.isAsset || !(includeInactive || g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (var c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }

        /// <summary>Calls methodName on every script of go (not on inactive objects); true when one had it.</summary>
        internal static bool Send(GameObject go, string methodName, object value)
        {
            if (go.destroyed || !go.activeInHierarchy) return false;
            bool found = false;
            foreach (var c in go.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                var mi = Messages.FindMethod(c.GetType(), methodName, value);
                if (mi == null) continue;
                found = true;
                object r = Call(mb, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            return found;
        }

        // ---- the frame ----
        internal static void Step(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            RunStarts();
            while (Time.NextFixedStep())
            {
                Time.inFixed = true;
                try
                {
                    ForEach(Messages.FixedUpdate);
                    Guard(() => Physics.Simulate(Time.fixedDeltaTime));
                    Coroutines.Run(Coroutines.Fixed);
                }
                finally { Time.inFixed = false; }
            }
            ForEach(Messages.Update);
            Coroutines.Run(Coroutines.Frame);
            Invokes.Run();
            ForEach(Messages.LateUpdate);
            Guard(() => GUI.DoOnGUIPass(DrawGUI));
            Coroutines.Run(Coroutines.EndOfFrame);
            EndFrame();
            Input.EndFrame();
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void RunStarts()
        {
            if (toStart.Count == 0) return;
            var list = toStart.ToArray();
            toStart.Clear();
            foreach (var mb in list)
            {
                if (mb.destroyed) continue;
                if (!mb.enabledState) { toStart.Add(mb); continue; }
                mb.started = true;
                var mi = mb.msgs.m[Messages.Start];
                if (mi != null && Call(mb, mi) is IEnumerator e && !mb.destroyed) Coroutines.Start(mb, e, "Start");
            }
        }

        static void ForEach(int msg)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var mb = behaviours[i];
                if (mb.started && mb.enabledState && !mb.destroyed) Call(mb, msg);
            }
        }

        static void DrawGUI() => ForEach(Messages.OnGUI);

        static void EndFrame()
        {
            double now = Time.t;
            for (int i = 0; i < toDestroy.Count; i++)
            {
                var (obj, at) = toDestroy[i];
                if (at > now) continue;
                toDestroy.RemoveAt(i--);
                if (Object.Alive(obj)) DestroyNow(obj);
            }
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Quit()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken) Call(mb, Messages.OnApplicationQuit);
        }

        internal static void Resume()
        {
            foreach (var g in objects.ToArray()) if (g.m_Transform.m_Parent == null) Refresh(g);
        }

        internal static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); toStart.Clear(); toDestroy.Clear(); activeCache.Clear();
            suspended = 0; version++;
            Coroutines.Clear(); Invokes.Clear();
        }
    }

    // ---------------- coroutines ----------------
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    /// <summary>
    /// No constructor takes the wait time here, so seconds stays 0 and such a wait ends on the next
    /// frame. Unity's WaitForSecondsRealtime takes the seconds in its constructor and derives from
    /// CustomYieldInstruction.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    /// <summary>
    /// No constructor takes the predicate, so p is never set and reading keepWaiting throws a
    /// NullReferenceException. Unity's WaitUntil receives its Func&lt;bool&gt; in the constructor.
    /// </summary>
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public override bool keepWaiting => !p(); }
    /// <summary>
    /// As with WaitUntil, p is never set here, whereas Unity's WaitWhile takes its predicate in the
    /// constructor.
    /// </summary>
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public override bool keepWaiting => p(); }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done = true;
        public virtual bool isDone => done;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind, frame, pass;
        internal double until;
        internal object waitOn;
    }

    internal static class Coroutines
    {
        internal const int Frame = 0, Fixed = 1, EndOfFrame = 2;
        const int Seconds = 3, Realtime = 4, Other = 5, Async = 6;
        static readonly List<Coroutine> all = new List<Coroutine>();
        static int fixedPass, endPass;

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator e, string name)
        {
            if (e == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
            if (mb.destroyed || !mb.m_GO.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, name = name, root = e };
            c.stack.Push(e);
            all.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, c.owner); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                c.frame = Time.frameCount;
                c.waitOn = y;
                switch (y)
                {
                    case IEnumerator inner: c.stack.Push(inner); continue;
                    case WaitForSeconds w: c.kind = Seconds; c.until = Time.t + w.seconds; break;
                    case WaitForSecondsRealtime w: c.kind = Realtime; c.until = Time.realT + w.seconds; break;
                    case WaitForFixedUpdate _: c.kind = Fixed; c.pass = fixedPass; break;
                    case WaitForEndOfFrame _: c.kind = EndOfFrame; c.pass = endPass; break;
                    case Coroutine _: c.kind = Other; break;
                    case AsyncOperation _: c.kind = Async; break;
                    default: c.kind = Frame; break;
                }
                return;
            }
        }

        internal static void Run(int phase)
        {
            if (phase == Fixed) fixedPass++;
            if (phase == EndOfFrame) endPass++;
            int n = all.Count;
            for (int i = 0; i < n; i++)
            {
                var c = all[i];
                if (c.done) continue;
                if (!Object.Alive(c.owner)) { c.done = true; continue; }
                bool ready;
                switch (c.kind)
                {
                    case Fixed: ready = phase == Fixed && c.pass < fixedPass; break;
                    case EndOfFrame: ready = phase == EndOfFrame && c.pass < endPass; break;
                    case Seconds: ready = phase == Frame && Time.frameCount > c.frame && Time.t + 1e-6 >= c.until; break;
                    case Realtime: ready = phase == Frame && Time.frameCount > c.frame && Time.realT + 1e-6 >= c.until; break;
                    case Other: ready = phase == Frame && ((Coroutine)c.waitOn).done; break;
                    case Async: ready = phase == Frame && ((AsyncOperation)c.waitOn).isDone; break;
                    default: ready = phase == Frame && Time.frameCount > c.frame; break;
                }
                if (ready) Advance(c);
            }
            if (phase == EndOfFrame) all.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var c in all) if (c.owner == (object)mb && !c.done && which(c)) c.done = true;
        }

        internal static void Clear() { all.Clear(); }
    }

    // ---------------- Invoke ----------------
    internal static class Invokes
    {
        sealed class Entry { public MonoBehaviour mb; public string name; public double at; public float rate; public int frame; public bool dead; }
        static readonly List<Entry> list = new List<Entry>();

        internal static void Add(MonoBehaviour mb, string name, float time, float rate) =>
            list.Add(new Entry { mb = mb, name = name, at = Time.t + time, rate = rate, frame = Time.frameCount });

        internal static void Cancel(MonoBehaviour mb, string name)
        {
            foreach (var e in list) if (e.mb == (object)mb && (name == null || e.name == name)) e.dead = true;
        }

        internal static void Run()
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                var e = list[i];
                if (e.dead || Time.t + 1e-6 < e.at || Time.frameCount <= e.frame) continue;
                if (!Object.Alive(e.mb)) { e.dead = true; continue; }
                if (e.rate > 0) e.at += e.rate; else e.dead = true;
                var mi = Messages.FindMethod(e.mb.GetType(), e.name, null);
                if (mi == null) { Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called."); continue; }
                if (mi.GetParameters().Length == 0) World.Call(e.mb, mi);
            }
            list.RemoveAll(e => e.dead);
        }

        internal static void Clear() => list.Clear();
    }
}
