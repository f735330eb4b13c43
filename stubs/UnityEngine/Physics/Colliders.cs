// Stand-in for the Unity engine: colliders (box, sphere, capsule, mesh as a box, terrain ground) with the shape maths of the physics queries.
using System;

namespace UnityEngine
{
    /// <summary>Base collider; on its own (and as MeshCollider) it is a box: a unit cube scaled by the transform.</summary>
    public class Collider : Component
    {
        internal int Id => GetInstanceID();

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>
        /// Computed from the shape even when the collider is disabled, whereas Unity gives an empty
        /// box for a disabled collider.
        /// </summary>
        public Bounds bounds
        {
            get { Aabb(out var min, out var max); return new Bounds((min + max) * 0.5f, max - min); }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Aabb(out var min, out var max);
            return Clamp(position, min, max);
        }

        // ---- shape maths (world space) ----
        internal static float Abs(float f) => f < 0 ? -f : f;
        internal static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
        internal static float MaxAbs(Vector3 v) => Math.Max(Abs(v.x), Math.Max(Abs(v.y), Abs(v.z)));
        static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 Axis(int i, float s) => i == 0 ? new Vector3(s, 0, 0) : i == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);

        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        // world shape, cached until the transform chain or the shape changes
        [NonSerialized] Transform[] chain;
        [NonSerialized] Vector3[] lps, lss;
        [NonSerialized] Quaternion[] lrs;
        [NonSerialized] Vector3 cmin, cmax, ca, cb;
        [NonSerialized] float cr;
        [NonSerialized] bool round;
        internal void Changed() { chain = null; }
        internal virtual bool Cacheable => true;

        void Sync()
        {
            if (Cacheable && chain != null && Same()) return;
            if (Cacheable) Remember();
            round = ShapeRound(out ca, out cb, out cr);
            if (!round) ShapeAabb(out cmin, out cmax);
            else
            {
                var e = new Vector3(cr, cr, cr);
                cmin = new Vector3(Math.Min(ca.x, cb.x), Math.Min(ca.y, cb.y), Math.Min(ca.z, cb.z)) - e;
                cmax = new Vector3(Math.Max(ca.x, cb.x), Math.Max(ca.y, cb.y), Math.Max(ca.z, cb.z)) + e;
            }
        }

        bool Same()
        {
            var t = transform;
            for (int i = 0; i < chain.Length; i++, t = t.parent)
            {
                if (!ReferenceEquals(t, chain[i])) return false;
                Vector3 p = t.localPosition, s = t.localScale; Quaternion q = t.localRotation;
                if (p.x != lps[i].x || p.y != lps[i].y || p.z != lps[i].z || s.x != lss[i].x || s.y != lss[i].y || s.z != lss[i].z
                    || q.x != lrs[i].x || q.y != lrs[i].y || q.z != lrs[i].z || q.w != lrs[i].w) return false;
            }
            return ReferenceEquals(t, null);
        }

        void Remember()
        {
            int n = 0;
            for (var t = transform; !ReferenceEquals(t, null); t = t.parent) n++;
            if (chain == null || chain.Length != n) { chain = new Transform[n]; lps = new Vector3[n]; lss = new Vector3[n]; lrs = new Quaternion[n]; }
            int i = 0;
            for (var t = transform; !ReferenceEquals(t, null); t = t.parent, i++) { chain[i] = t; lps[i] = t.localPosition; lss[i] = t.localScale; lrs[i] = t.localRotation; }
        }

        internal void Aabb(out Vector3 min, out Vector3 max) { Sync(); min = cmin; max = cmax; }
        /// <summary>Sphere and capsule: their segment and radius.</summary>
        internal bool Round(out Vector3 a, out Vector3 b, out float r) { Sync(); a = ca; b = cb; r = cr; return round; }
        internal virtual bool ShapeRound(out Vector3 a, out Vector3 b, out float r) { a = b = default; r = 0; return false; }

        internal virtual void ShapeAabb(out Vector3 min, out Vector3 max)
        {
            LocalBox(out var c, out var s);
            var t = transform;
            var sc = t.lossyScale;
            var q = t.rotation;
            Vector3 ax = q * new Vector3(s.x * sc.x * 0.5f, 0, 0), ay = q * new Vector3(0, s.y * sc.y * 0.5f, 0), az = q * new Vector3(0, 0, s.z * sc.z * 0.5f);
            var e = new Vector3(Abs(ax.x) + Abs(ay.x) + Abs(az.x), Abs(ax.y) + Abs(ay.y) + Abs(az.y), Abs(ax.z) + Abs(ay.z) + Abs(az.z));
            var w = t.TransformPoint(c);
            min = w - e; max = w + e;
        }

        /// <summary>Closest point of the shape to p (p itself when inside).</summary>
        internal virtual Vector3 Closest(Vector3 p, out bool inside)
        {
            Aabb(out var min, out var max);
            var q = Clamp(p, min, max);
            inside = q.x == p.x && q.y == p.y && q.z == p.z;
            return q;
        }

        /// <summary>For a point inside: the way out and the distance to the surface along it.</summary>
        internal virtual Vector3 WayOut(Vector3 p, out float dist)
        {
            Aabb(out var min, out var max);
            dist = float.MaxValue;
            var n = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float lo = Get(p, i) - Get(min, i), hi = Get(max, i) - Get(p, i);
                if (lo < dist) { dist = lo; n = Axis(i, -1); }
                if (hi < dist) { dist = hi; n = Axis(i, 1); }
            }
            return n;
        }

        /// <summary>A ray (unit direction d) swept with a sphere of radius r: distance and surface normal of the first hit. Starting inside misses, as in Unity.</summary>
        internal virtual bool Ray(Vector3 o, Vector3 d, float r, out float t, out Vector3 n)
        {
            Aabb(out var min, out var max);
            return Slab(o, d, min, max, r, out t, out n) > 0;
        }

        /// <summary>Ray against a box grown by r: 1 hit from outside (t, n), 0 starts inside, -1 misses.</summary>
        internal static int Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, float r, out float t, out Vector3 n)
        {
            float tmin = 0, tmax = float.MaxValue;
            int axis = -1; float sign = 0;
            t = 0; n = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(o, i), di = Get(d, i), lo = Get(min, i) - r, hi = Get(max, i) + r;
                if (Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return -1; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di, s = -1;
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1;
            }
            if (axis < 0) return 0;
            t = tmin; n = Axis(axis, sign);
            return 1;
        }


        /// <summary>The shape as a capsule (a box: the one inscribed along its longest side), for moving bodies.</summary>
        internal virtual bool Core(out Vector3 a, out Vector3 b, out float r)
        {
            if (Round(out a, out b, out r)) return true;
            LocalBox(out var c, out var s);
            var t = transform;
            var sc = t.lossyScale;
            var h = new Vector3(Abs(s.x * sc.x), Abs(s.y * sc.y), Abs(s.z * sc.z)) * 0.5f;
            int i = h.x >= h.y && h.x >= h.z ? 0 : h.y >= h.z ? 1 : 2;
            r = Math.Min(Math.Min(h.x, h.y), h.z);
            var dir = t.rotation * Axis(i, Math.Max(0, Get(h, i) - r));
            var w = t.TransformPoint(c);
            a = w - dir; b = w + dir;
            return r > 0;
        }

        /// <summary>Does a sphere touch the shape: push-out normal and depth.</summary>
        internal bool SphereContact(Vector3 c, float r, out Vector3 n, out float depth)
        {
            Aabb(out var min, out var max);
            if ((Clamp(c, min, max) - c).sqrMagnitude >= r * r && !(this is TerrainCollider)) { n = default; depth = 0; return false; }
            var q = Closest(c, out bool inside);
            if (inside) { n = WayOut(c, out float d0); depth = d0 + r; return true; }
            var v = c - q;
            float d2 = v.sqrMagnitude;
            if (d2 >= r * r) { n = default; depth = 0; return false; }
            float d = (float)Math.Sqrt(d2);
            n = d > 1e-6f ? v / d : Vector3.up;
            depth = r - d;
            return true;
        }

        internal static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            var ab = b - a;
            float l = Vector3.Dot(ab, ab);
            return l < 1e-12f ? a : a + ab * Math.Clamp(Vector3.Dot(p - a, ab) / l, 0f, 1f);
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 c, s = Vector3.one;
        public Vector3 center { get => c; set { c = value; Changed(); } }
        public Vector3 size { get => s; set { s = value; Changed(); } }
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    /// <summary>
    /// There is no sharedMesh or convex here, so any mesh is ignored and the collider acts as the
    /// unit box scaled by its transform, unlike Unity's mesh-shaped collider.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
        Vector3 c;
        float r = 0.5f;
        public Vector3 center { get => c; set { c = value; Changed(); } }
        public float radius { get => r; set { r = value; Changed(); } }

        internal override bool ShapeRound(out Vector3 a, out Vector3 b, out float r)
        {
            a = b = transform.TransformPoint(center);
            r = radius * MaxAbs(transform.lossyScale);
            return true;
        }
        internal override Vector3 Closest(Vector3 p, out bool inside) => RoundClosest(this, p, out inside);
        internal override Vector3 WayOut(Vector3 p, out float dist) => RoundWayOut(this, p, out dist);
        internal override bool Ray(Vector3 o, Vector3 d, float r, out float t, out Vector3 n) => RoundRay(this, o, d, r, out t, out n);

        internal static Vector3 RoundClosest(Collider c, Vector3 p, out bool inside)
        {
            c.Round(out var a, out var b, out var r);
            var s = OnSegment(a, b, p);
            var v = p - s;
            float d = v.magnitude;
            inside = d <= r;
            return inside ? p : s + v * (r / d);
        }

        internal static Vector3 RoundWayOut(Collider c, Vector3 p, out float dist)
        {
            c.Round(out var a, out var b, out var r);
            var v = p - OnSegment(a, b, p);
            float d = v.magnitude;
            dist = r - d;
            return d > 1e-6f ? v / d : Vector3.up;
        }

        internal static bool RoundRay(Collider c, Vector3 o, Vector3 d, float extra, out float t, out Vector3 n)
        {
            c.Round(out var a, out var b, out var r0);
            float r = r0 + extra;
            t = float.MaxValue; n = Vector3.up;
            if ((o - OnSegment(a, b, o)).sqrMagnitude <= r * r) return false;
            var ba = b - a; var oa = o - a;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa), rdoa = Vector3.Dot(d, oa), oaoa = Vector3.Dot(oa, oa);
            float qa = baba - bard * bard, qb = baba * rdoa - baoa * bard, qc = baba * oaoa - baoa * baoa - r * r * baba;
            float h = qb * qb - qa * qc;
            if (qa > 1e-8f && h >= 0)
            {
                float tt = (-qb - (float)Math.Sqrt(h)) / qa, y = baoa + tt * bard;
                if (tt >= 0 && y > 0 && y < baba) t = tt;
            }
            SphereHit(a, r, o, d, ref t);
            SphereHit(b, r, o, d, ref t);
            if (t == float.MaxValue) return false;
            var p = o + d * t;
            n = (p - OnSegment(a, b, p)).normalized;
            return true;
        }

        static void SphereHit(Vector3 c, float r, Vector3 o, Vector3 d, ref float t)
        {
            var oc = o - c;
            float b = Vector3.Dot(oc, d), h = b * b - (Vector3.Dot(oc, oc) - r * r);
            if (h < 0) return;
            float tt = -b - (float)Math.Sqrt(h);
            if (tt >= 0 && tt < t) t = tt;
        }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 c;
        float r = 0.5f, h = 2;
        int dir = 1;
        public Vector3 center { get => c; set { c = value; Changed(); } }
        public float radius { get => r; set { r = value; Changed(); } }
        public float height { get => h; set { h = value; Changed(); } }
        public int direction { get => dir; set { dir = value; Changed(); } }

        internal override bool ShapeRound(out Vector3 a, out Vector3 b, out float r)
        {
            var t = transform;
            var sc = t.lossyScale;
            float sa = direction == 0 ? sc.x : direction == 1 ? sc.y : sc.z;
            float so = direction == 0 ? Math.Max(Abs(sc.y), Abs(sc.z)) : direction == 1 ? Math.Max(Abs(sc.x), Abs(sc.z)) : Math.Max(Abs(sc.x), Abs(sc.y));
            r = radius * so;
            float half = Math.Max(0, height * Abs(sa) / 2 - r);
            var axis = t.rotation * (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward);
            var w = t.TransformPoint(center);
            a = w - axis * half; b = w + axis * half;
            return true;
        }
        internal override Vector3 Closest(Vector3 p, out bool inside) => SphereCollider.RoundClosest(this, p, out inside);
        internal override Vector3 WayOut(Vector3 p, out float dist) => SphereCollider.RoundWayOut(this, p, out dist);
        internal override bool Ray(Vector3 o, Vector3 d, float r, out float t, out Vector3 n) => SphereCollider.RoundRay(this, o, d, r, out t, out n);
    }

    /// <summary>The ground of the terrain on the same object: its height field (flat unless heights were set) over its rectangle.</summary>
    public class TerrainCollider : Collider
    {
        TerrainData data;
        /// <summary>
        /// When no data was set, this falls back to the data of the Terrain on the same object;
        /// Unity's TerrainCollider keeps only its own terrainData reference.
        /// </summary>
        public TerrainData terrainData { get => data ?? Terr?.terrainData; set => data = value; }
        Terrain Terr => GetComponent<Terrain>();

        internal float Height(float x, float z)
        {
            var t = Terr;
            var p = transform.position;
            return t != null ? p.y + t.SampleHeight(new Vector3(x, 0, z)) : p.y;
        }

        bool Over(float x, float z)
        {
            var d = terrainData;
            if (d == null || d.size.x <= 0) return true;
            var p = transform.position;
            return x >= p.x && x <= p.x + d.size.x && z >= p.z && z <= p.z + d.size.z;
        }

        internal override bool Cacheable => false;
        internal override void ShapeAabb(out Vector3 min, out Vector3 max)
        {
            var d = terrainData;
            var p = transform.position;
            // Without data or with zero width, the ground here spans about a million units each
            // way at the object's height, and Over treats every point as above it. A Unity
            // TerrainCollider with no data collides with nothing.
            if (d == null || d.size.x <= 0) { min = new Vector3(-1e6f, p.y - 1e6f, -1e6f); max = new Vector3(1e6f, p.y, 1e6f); return; }
            min = new Vector3(p.x, p.y - 1e6f, p.z);
            max = p + new Vector3(d.size.x, d.HasHeights ? d.size.y : 0, d.size.z);
        }

        internal override Vector3 Closest(Vector3 p, out bool inside)
        {
            float h = Height(p.x, p.z);
            inside = Over(p.x, p.z) && p.y <= h;
            return inside ? p : Over(p.x, p.z) ? new Vector3(p.x, h, p.z) : p + Vector3.up * 1e6f;
        }

        internal override Vector3 WayOut(Vector3 p, out float dist)
        {
            dist = Height(p.x, p.z) - p.y;
            return Vector3.up;
        }

        internal override bool Ray(Vector3 o, Vector3 d, float r, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.up;
            // Only rays heading downward and starting above the ground can hit here. The hit
            // height is refined at most four times against the sampled height, and the normal
            // stays straight up unless heights were set. Unity's terrain collider is hit from any
            // direction against the height field.
            if (d.y > -1e-6f || o.y - r <= Height(o.x, o.z)) return false;
            float h = Height(o.x, o.z);
            for (int i = 0; i < 4; i++)
            {
                t = (h + r - o.y) / d.y;
                var p = o + d * t;
                float h2 = Height(p.x, p.z);
                if (Abs(h2 - h) < 1e-4f) break;
                h = h2;
            }
            var hit = o + d * t;
            if (t < 0 || !Over(hit.x, hit.z)) return false;
            var td = terrainData;
            if (td != null && td.HasHeights)
            {
                float e = Math.Max(0.1f, td.size.x / Math.Max(1, td.heightmapResolution - 1));
                n = new Vector3(Height(hit.x - e, hit.z) - Height(hit.x + e, hit.z), 2 * e, Height(hit.x, hit.z - e) - Height(hit.x, hit.z + e)).normalized;
            }
            return true;
        }
    }
}
