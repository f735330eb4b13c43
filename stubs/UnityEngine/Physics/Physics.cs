// Stand-in for the Unity engine: physics queries (rays, lines, sphere/capsule casts, overlaps) and the fixed-step simulation with trigger and collision messages and the layer collision matrix.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct LayerMask
    {
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Gives the hit collider's own transform; Unity's RaycastHit.transform gives the attached
        /// Rigidbody's transform when there is one, so a hit on a child collider of a body reports
        /// a different transform here.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;

        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static (int, int) Key(Collider a, Collider b) => a.Id < b.Id ? (a.Id, b.Id) : (b.Id, a.Id);
        static (int, int) Layers(int a, int b) => a < b ? (a, b) : (b, a);
        static bool Ignored(Collider a, Collider b) => ignored.Contains(Layers(a.gameObject.layer, b.gameObject.layer));

        /// <summary>The layer collision matrix: bodies of two ignored layers neither touch nor send trigger or collision messages.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Layers(layer1, layer2)); else ignored.Remove(Layers(layer1, layer2));
        }

        static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static IEnumerable<Collider> Candidates(int mask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (var c in World.ActiveComponents<Collider>())
                if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger)) yield return c;
        }

        // ---- casts ----
        static List<RaycastHit> Cast(Vector3 o, float radius, Vector3 dir, float max, int mask, QueryTriggerInteraction q, bool all, Vector3[] extra = null)
        {
            var hits = new List<RaycastHit>();
            float len = dir.magnitude;
            if (len < 1e-8f || max < 0) return hits;
            var d = dir / len;
            foreach (var c in Candidates(mask, q))
            {
                c.Aabb(out var bmin, out var bmax);
                if (extra == null && (Collider.Slab(o, d, bmin, bmax, radius, out float tb, out _) < 0 || tb > max)) continue;
                bool got = false; float best = float.MaxValue; Vector3 bn = default, bo = default;
                foreach (var start in extra ?? new[] { o })
                    if (c.Ray(start, d, radius, out float t, out var n) && t <= max && t < best) { got = true; best = t; bn = n; bo = start; }
                if (!got) continue;
                var hit = new RaycastHit { point = bo + d * best - bn * radius, normal = bn, distance = best, collider = c };
                if (all || hits.Count == 0) hits.Add(hit);
                else if (best < hits[0].distance) hits[0] = hit;
            }
            return hits;
        }

        static bool One(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, 0, direction, maxDistance, layerMask, queryTriggerInteraction, false).Count > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => One(Cast(origin, 0, direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, 0, direction, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, (end - start).magnitude, layerMask, queryTriggerInteraction);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, queryTriggerInteraction);
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => CapsuleCast(point1, point2, radius, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        /// <summary>
        /// The capsule is cast as spheres of the same radius, started from up to eight points on
        /// its axis (see Samples), and the nearest hit is kept. Unity sweeps the exact capsule. A
        /// capsule longer than about fourteen radii spreads these samples more than a diameter
        /// apart, which leaves gaps.
        /// </summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => One(Cast(point1, radius, direction, maxDistance, layerMask, queryTriggerInteraction, false, Samples(point1, point2, radius)), out hitInfo);

        // ---- overlaps ----
        internal static Vector3[] Samples(Vector3 a, Vector3 b, float r)
        {
            float len = (b - a).magnitude;
            int k = len < 1e-4f ? 1 : Math.Clamp((int)Math.Ceiling(len / Math.Max(r, 1e-3f)) + 1, 2, 8);
            var s = new Vector3[k];
            for (int i = 0; i < k; i++) s[i] = k == 1 ? a : a + (b - a) * (i / (float)(k - 1));
            return s;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var list = new List<Collider>();
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
                if (c.SphereContact(position, radius, out _, out _)) list.Add(c);
            return list.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
                if (c.SphereContact(position, radius, out _, out _)) return true;
            return false;
        }

        static bool Touch(Collider a, Collider b)
        {
            if (b.Round(out _, out _, out _)) { var x = a; a = b; b = x; }
            if (a.Round(out var p, out var q, out var r))
            {
                foreach (var s in Samples(p, q, r)) if (b.SphereContact(s, r, out _, out _)) return true;
                return false;
            }
            if (a is TerrainCollider) { var x = a; a = b; b = x; }
            if (a is TerrainCollider) return false;
            // When Round gives false for both colliders and neither is terrain, the pair counts as
            // touching as soon as Simulate finds their bounding boxes overlapping. Unity tests the
            // exact shapes, so rotated boxes can trigger here without really touching.
            if (!(b is TerrainCollider)) return true;
            a.Aabb(out var min, out var max);
            // Terrain contact rests on one point, the centre of the bottom face of the other
            // collider's bounding box, lying inside the terrain. Unity tests the full shape
            // instead.
            b.Closest(new Vector3((min.x + max.x) / 2, min.y, (min.z + max.z) / 2), out bool inside);
            return inside;
        }

        // ---- simulation ----
        const float Skin = 0.01f;
        struct Contact { public Collider self, other; public Vector3 point, normal, velocity; }
        static Dictionary<(int, int), (Collider, Collider)> triggersBefore = new Dictionary<(int, int), (Collider, Collider)>();
        static Dictionary<(int, int), Contact> contactsBefore = new Dictionary<(int, int), Contact>();

        internal static void ResetState()
        {
            ignored.Clear(); triggersBefore.Clear(); contactsBefore.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static bool Overlaps(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float m) =>
            amin.x <= bmax.x + m && amax.x >= bmin.x - m && amin.y <= bmax.y + m && amax.y >= bmin.y - m && amin.z <= bmax.z + m && amax.z >= bmin.z - m;

        internal static void Simulate(float dt)
        {
            var all = new List<Collider>();
            var bodyOf = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
            foreach (var c in World.ActiveComponents<Collider>())
                if (c.enabled) { all.Add(c); bodyOf[c] = c.attachedRigidbody; }
            var contacts = new Dictionary<(int, int), Contact>();
            foreach (var rb in new List<Rigidbody>(World.ActiveComponents<Rigidbody>()))
                if (rb != null) Move(rb, dt, all, bodyOf, contacts);

            var triggers = new Dictionary<(int, int), (Collider, Collider)>();
            var boxes = new Dictionary<Collider, (Vector3, Vector3)>(ReferenceEqualityComparer.Instance);
            foreach (var c in all) { c.Aabb(out var mn, out var mx); boxes[c] = (mn, mx); }
            foreach (var a in all)
            {
                var ra = bodyOf[a];
                if (ra == null) continue;
                var (amin, amax) = boxes[a];
                foreach (var b in all)
                {
                    if (a == b || (!a.isTrigger && !b.isTrigger) || Ignored(a, b)) continue;
                    var rbB = bodyOf[b];
                    if (rbB == ra || (rbB != null && b.Id < a.Id)) continue;
                    var (bmin, bmax) = boxes[b];
                    if (Overlaps(amin, amax, bmin, bmax, 0) && Touch(a, b)) triggers[Key(a, b)] = (a, b);
                }
            }

            foreach (var kv in triggers)
            {
                var (a, b) = kv.Value;
                string msg = triggersBefore.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, msg, b, bodyOf); Send(b, msg, a, bodyOf);
            }
            foreach (var kv in triggersBefore)
            {
                var (a, b) = kv.Value;
                if (!triggers.ContainsKey(kv.Key) && Live(a) && Live(b)) { Send(a, "OnTriggerExit", b, bodyOf); Send(b, "OnTriggerExit", a, bodyOf); }
            }
            triggersBefore = triggers;

            foreach (var kv in contacts)
            {
                string msg = contactsBefore.ContainsKey(kv.Key) ? "OnCollisionStay" : "OnCollisionEnter";
                Collide(kv.Value, msg, bodyOf);
            }
            foreach (var kv in contactsBefore)
                if (!contacts.ContainsKey(kv.Key) && Live(kv.Value.self) && Live(kv.Value.other)) Collide(kv.Value, "OnCollisionExit", bodyOf);
            contactsBefore = contacts;
        }

        static void Send(Collider to, string msg, object arg, Dictionary<Collider, Rigidbody> bodyOf)
        {
            if (!Live(to)) return;
            to.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            bodyOf.TryGetValue(to, out var rb);
            if (rb != null && rb.gameObject != to.gameObject && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        static void Collide(Contact c, string msg, Dictionary<Collider, Rigidbody> bodyOf)
        {
            var v = c.velocity;
            Send(c.self, msg, new Collision { collider = c.other, relativeVelocity = v, contacts = new[] { new ContactPoint { point = c.point, normal = c.normal, thisCollider = c.self, otherCollider = c.other } } }, bodyOf);
            Send(c.other, msg, new Collision { collider = c.self, relativeVelocity = v, contacts = new[] { new ContactPoint { point = c.point, normal = -c.normal, thisCollider = c.other, otherCollider = c.self } } }, bodyOf);
        }

        static void Move(Rigidbody rb, float dt, List<Collider> all, Dictionary<Collider, Rigidbody> bodyOf, Dictionary<(int, int), Contact> contacts)
        {
            if (!rb.Integrate(dt, out var delta)) return;
            // Only this body's non-trigger colliders for which Core gives true take part in its
            // collision response. A body with none of them, or with detectCollisions off, moves by
            // the whole delta through everything. Unity collides every collider shape.
            var own = new List<Collider>();
            if (rb.detectCollisions)
                foreach (var c in all) if (!c.isTrigger && bodyOf[c] == rb && c.Core(out _, out _, out _)) own.Add(c);
            var t = rb.transform;
            if (own.Count == 0) { t.position += delta; return; }
            float minR = float.MaxValue;
            foreach (var c in own) { c.Core(out _, out _, out var r); minR = Math.Min(minR, r); }
            int steps = Math.Clamp((int)Math.Ceiling(delta.magnitude / Math.Max(0.05f, minR)), 1, 16);
            var root = t.root;
            for (int s = 0; s < steps; s++)
            {
                t.position += delta / steps;
                foreach (var self in own)
                {
                    self.Aabb(out var smin, out var smax);
                    foreach (var other in all)
                    {
                        if (other.isTrigger || !other.enabled) continue;
                        var ob = bodyOf[other];
                        // Colliders on another Rigidbody under the same root transform are
                        // skipped, so separate bodies in one hierarchy never collide here; Unity
                        // lets distinct rigidbodies collide whatever their hierarchy.
                        if (ob == rb || (ob != null && ob.transform.root == root) || Ignored(self, other)) continue;
                        other.Aabb(out var omin, out var omax);
                        if (!Overlaps(smin, smax, omin, omax, Skin)) continue;
                        self.Core(out var a, out var b, out float r);
                        float depth = 0; Vector3 n = default, at = default; bool touch = false;
                        foreach (var p in Samples(a, b, r))
                            if (other.SphereContact(p, r + Skin, out var pn, out float pd) && (!touch || pd > depth)) { touch = true; depth = pd; n = pn; at = p - pn * (r + Skin - pd); }
                        if (!touch) continue;
                        if (!contacts.ContainsKey(Key(self, other)))
                            contacts[Key(self, other)] = new Contact { self = self, other = other, point = at, normal = n, velocity = rb.velocity - (ob != null ? ob.velocity : Vector3.zero) };
                        if (depth <= Skin) continue;
                        // Only this body is pushed out, by the depth beyond the skin (a depth of
                        // 0.05 moves it 0.04 along n), and only its velocity into the surface is
                        // removed. The other body gets no push or momentum, and there is no
                        // friction or bounce as Unity's solver applies through physic materials.
                        t.position += n * (depth - Skin);
                        float vn = Vector3.Dot(rb.velocity, n);
                        if (vn < 0) rb.velocity -= n * vn;
                        if (Vector3.Dot(delta, n) < 0) delta -= n * Vector3.Dot(delta, n);
                        self.Aabb(out smin, out smax);
                    }
                }
            }
        }
    }
}
