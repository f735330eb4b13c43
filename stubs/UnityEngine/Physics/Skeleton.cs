// SKELETON (to be replaced): compile-level shape of the Unity engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    // ---------------- physics ----------------
    public class Collider : Component
    {
        public bool enabled { get; set; }
        public bool isTrigger { get; set; }
        public Bounds bounds => default;
        public Vector3 ClosestPointOnBounds(Vector3 position) => default;
    }
    public sealed class BoxCollider : Collider { public Vector3 size { get; set; } }
    public sealed class CapsuleCollider : Collider { public float radius { get; set; } public float height { get; set; } }
    public class Collision
    {
    }
    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 position { get; set; }
        public float mass { get; set; }
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
    }
    public enum ForceMode { Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { Ignore = 1, Collide = 2 }
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => null;
        public Transform transform => null;
    }
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = default; return false; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => null;
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = default; return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, QueryTriggerInteraction q) { hitInfo = default; return false; }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) => null;
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask) => false;
        public static Collider[] OverlapSphere(Vector3 position, float radius) => null;
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q) => null;
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => false;
    }
    public struct LayerMask
    {
        public static implicit operator int(LayerMask mask) => 0;
    }

    public sealed class Terrain : Behaviour
    {
        public static Terrain activeTerrain => null;
        public TerrainData terrainData { get; set; }
        public int lightmapIndex { get; set; }
        public Vector4 lightmapScaleOffset { get; set; }
        public float SampleHeight(Vector3 worldPosition) => 0;
    }
    public sealed class TerrainData : Object
    {
        public Vector3 size { get; set; }
        public int alphamapWidth => 0;
        public int alphamapHeight => 0;
        public float[,,] GetAlphamaps(int x, int y, int width, int height) => null;
    }
}
