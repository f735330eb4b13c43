// Stand-in for the Unity engine: Rigidbody (integrated each fixed step by Physics.Simulate).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public sealed class Rigidbody : Component
    {
        [NonSerialized] Vector3 dv, dw;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            float m = mass > 0 ? mass : 1;
            switch (mode)
            {
                case ForceMode.Force: return v * (Time.fixedDeltaTime / m);
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                case ForceMode.Impulse: return v / m;
                default: return v;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { dv += Change(force, mode); }

        /// <summary>One fixed step of forces, gravity, drag and rotation; gives the move Physics must still apply (false when kinematic).</summary>
        internal bool Integrate(float dt, out Vector3 delta)
        {
            delta = Vector3.zero;
            if (isKinematic) { dv = dw = Vector3.zero; return false; }
            var v = velocity + dv;
            dv = Vector3.zero;
            if (useGravity) v += Physics.gravity * dt;
            if (drag > 0) v *= Math.Max(0, 1 - drag * dt);
            var c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            var w = (angularVelocity + dw) * Math.Max(0, 1 - angularDrag * dt);
            dw = Vector3.zero;
            // Any one FreezeRotation bit stops all rotation here, so FreezeRotationY alone zeroes
            // the whole angular velocity; Unity freezes only the axes whose bits are set.
            if ((c & RigidbodyConstraints.FreezeRotation) != 0) w = Vector3.zero;
            angularVelocity = w;
            float angle = w.magnitude * dt * (180f / (float)Math.PI);
            if (angle > 1e-4f) transform.rotation = Quaternion.AngleAxis(angle, w.normalized) * transform.rotation;
            delta = v * dt;
            return true;
        }
    }
}
