// Stand-in for the Unity engine's physics: gravity, rays against the world boxes of box colliders,
// and rigid bodies that move by their velocity each fixed step. Contacts are not simulated: the
// host sends OnCollisionEnter, OnCollisionExit and OnTriggerEnter itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Tests rays against the enabled box colliders from Host.Live, slab by slab along each axis,
    /// and returns hits nearest first. Rigid bodies only keep a velocity and turn forces into
    /// velocity changes.
    /// </summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction) => Hits(origin, direction, Mathf.Infinity).Any();
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Hits(origin, direction, maxDistance).Any();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = Hits(origin, direction, maxDistance).FirstOrDefault();
            return hit.transform != null;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) => Hits(origin, direction, Mathf.Infinity).ToArray();

        /// <summary>Nearest first; rotation is ignored and a box that holds the origin is skipped.</summary>
        static IEnumerable<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance)
        {
            direction = Vector3.Normalize(direction);
            var hits = new List<RaycastHit>();
            // Unity's rays test every collider shape and its rotation, but here only enabled box
            // colliders count.
            foreach (var box in Host.Live<BoxCollider>().Where(b => b.enabled))
            {
                box.Bounds(out var min, out var max);
                if (Inside(origin, min, max))
                {
                    continue;
                }
                float near = 0, far = maxDistance;
                bool missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    float o = Axis(origin, i), d = Axis(direction, i), lo = Axis(min, i), hi = Axis(max, i);
                    if (System.Math.Abs(d) < 1e-7f)
                    {
                        missed = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                    missed = near > far;
                }
                if (!missed)
                {
                    hits.Add(new RaycastHit { distance = near, point = origin + direction * near, transform = box.transform, collider = box });
                }
            }
            return hits.OrderBy(h => h.distance);
        }

        public static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Transform transform;
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world box: center and size scaled by the transform, rotation ignored.</summary>
        public void Bounds(out Vector3 min, out Vector3 max)
        {
            var scale = transform.lossyScale;
            var middle = transform.position + Vector3.Scale(center, scale);
            var half = Vector3.Scale(size, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), System.Math.Abs(scale.z))) / 2;
            min = middle - half;
            max = middle + half;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public class Rigidbody : Component
    {
        Vector3 currentVelocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float mass = 1f;

        /// <summary>A kinematic body keeps still: what is set then is ignored.</summary>
        public Vector3 velocity
        {
            get { return currentVelocity; }
            set
            {
                if (!isKinematic)
                {
                    currentVelocity = value;
                }
            }
        }

        public Quaternion rotation => transform.rotation;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
        public void AddRelativeForce(Vector3 force) => AddForce(rotation * force);
        /// <summary>
        /// The position is ignored, so no torque arises, unlike Unity, which also spins the body
        /// about its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
    }
}
