// Stand-in for the Unity engine: navigation on flat maps (positions snap to the terrain; paths are straight lines).
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
        public float distance { get; set; }
    }

    public static class NavMesh
    {

        static Vector3 Ground(Vector3 p)
        {
            var t = Terrain.activeTerrain;
            return t != null ? new Vector3(p.x, t.GetPosition().y + t.SampleHeight(p), p.z) : p;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            var p = Ground(sourcePosition);
            float d = (p - sourcePosition).magnitude;
            hit = new NavMeshHit { position = p, hit = d <= maxDistance, distance = d };
            return hit.hit;
        }

        /// <summary>
        /// Ignores areaMask and obstacles and always returns true with a complete two-corner path,
        /// whereas Unity routes over the baked NavMesh and can fail.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { Ground(sourcePosition), Ground(targetPosition) };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
