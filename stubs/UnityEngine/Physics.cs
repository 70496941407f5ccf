// Engine stand-in: physics, kept plain. A Rigidbody moves by its velocity each frame; colliders
// (box, sphere, capsule, as world-axis boxes or spheres) report OnTriggerEnter/Stay/Exit and
// OnCollisionEnter/Stay/Exit while they overlap, when one of the pair has a Rigidbody; ray and
// line tests hit colliders on the layers of the mask (not one they start inside). There is no
// solver: nothing is pushed apart.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// Only a Rigidbody on this same GameObject is found. In Unity, a collider with none of its
        /// own is attached to the nearest Rigidbody on a parent.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }

        /// <summary>The world-axis box this collider covers.</summary>
        internal virtual Bounds WorldBounds() { return Box(Vector3.zero, Vector3.zero); }

        protected Bounds Box(Vector3 center, Vector3 size)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f), size);
                Vector3 p = m.MultiplyPoint3x4(corner);
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
            return new Bounds { min = min, max = max };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds() { return Box(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds WorldBounds() { return Box(center, Vector3.one * (radius * 2f)); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Bounds WorldBounds() { return Box(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
    }

    /// <summary>An axis-aligned box in world space.</summary>
    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        internal bool Overlaps(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
        }

        internal bool Contains(Vector3 p)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        /// <summary>Distance along the ray to where it enters the box, or -1 when it misses.</summary>
        internal float Enter(Vector3 origin, Vector3 direction)
        {
            float near = 0f, far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis), d = Axis(direction, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return -1f;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far) return -1f;
            }
            return near;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast, as the engine's default.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            }
            return list;
        }

        /// <summary>Each frame: bodies move by their velocity, then overlaps are reported.</summary>
        internal static void Step()
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody body = go.GetComponent<Rigidbody>();
                // Velocity alone moves a body here. Gravity, drag and freezeRotation have no
                // effect. Unity accelerates a non-kinematic body with useGravity set downward each
                // physics step.
                if (body != null && !body.isKinematic && body.velocity != Vector3.zero) go.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Live();
            List<Bounds> bounds = colliders.ConvertAll(c => c.WorldBounds());
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (colliders[i].attachedRigidbody == null) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    if (j < i && b.attachedRigidbody != null) continue;
                    if (bounds[i].Overlaps(bounds[j])) now.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in now) Report(a, b, touching.Contains((a, b)) ? "Stay" : "Enter");
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed) Report(a, b, "Exit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Report(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTrigger" + phase, b, true);
                if (!b.destroyed && !a.destroyed) Engine.Send(b.gameObject, "OnTrigger" + phase, a, true);
                return;
            }
            Engine.Send(a.gameObject, "OnCollision" + phase, new Collision { collider = b }, true);
            if (!b.destroyed && !a.destroyed) Engine.Send(b.gameObject, "OnCollision" + phase, new Collision { collider = a }, true);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(origin, direction, out _, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

        /// <summary>The nearest collider on the mask's layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds box = c.WorldBounds();
                // As in the engine, a ray does not hit a collider it starts inside.
                if (box.Contains(origin)) continue;
                float t = box.Enter(origin, dir);
                if (t < 0f || t > best) continue;
                best = t;
                // Only the collider is filled in. Unity's RaycastHit also carries the hit point,
                // surface normal and distance.
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            return Raycast(start, end - start, out _, Vector3.Distance(start, end), layerMask);
        }
    }
}
