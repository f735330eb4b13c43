// SKELETON (to be replaced): compile-level shape of the Unity engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public sealed class NavMeshPath { public Vector3[] corners => null; public NavMeshPathStatus status => default; }
    public enum NavMeshPathStatus { PathInvalid = 2 }
    public struct NavMeshHit { public Vector3 position { get; set; } public bool hit { get; set; } }
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = default; return false; }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) => false;
    }
}
namespace UnityEngine.Rendering { }
