// Stand-in for the Unity engine (no Unity on these machines): rigid bodies, sphere and box
// colliders, raycasts and collision events. A moving collider's path over the frame is tested, so
// a fast bullet still meets what lies between its two positions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        internal Vector3 lastCenter;

        internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }

        /// <summary>Distance along a ray (origin, unit dir) to this collider grown by pad, or -1.</summary>
        internal abstract float Cast(Vector3 origin, Vector3 dir, float pad);

        internal abstract float Reach { get; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Reach { get { return radius; } }

        internal override float Cast(Vector3 origin, Vector3 dir, float pad)
        {
            Vector3 oc = origin - worldCenter;
            float r = radius + pad;
            float b = Vector3.Dot(oc, dir);
            float c = oc.sqrMagnitude - r * r;
            // A ray that starts inside the sphere hits it at distance 0 here, whereas a Unity
            // raycast does not detect a collider that contains its origin.
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : -1;
        }
    }

    /// <summary>An axis-aligned box around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Reach { get { return Math.Max(size.x, Math.Max(size.y, size.z)) * 0.5f; } }

        internal override float Cast(Vector3 origin, Vector3 dir, float pad)
        {
            // The box stays aligned to the world axes and ignores the transform's rotation and
            // scale; only center is rotated. A Unity BoxCollider turns and scales with its
            // transform.
            Vector3 min = worldCenter - size * 0.5f - Vector3.one * pad;
            Vector3 max = worldCenter + size * 0.5f + Vector3.one * pad;
            float tmin = 0, tmax = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Track(Collider c)
        {
            colliders.Add(c);
            c.lastCenter = c.worldCenter;
        }

        internal static void Forget()
        {
            colliders.RemoveAll(c => c.destroyed);
        }

        internal static void ResetSweep(GameObject root)
        {
            foreach (Collider c in root.GetComponentsInChildren<Collider>(true)) c.lastCenter = c.worldCenter;
        }

        static bool Live(Collider c) { return c.enabled && !c.destroyed && c.gameObject.activeInHierarchy; }

        /// <summary>The nearest collider on the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in colliders)
            {
                if (!Live(c)) continue;
                float t = c.Cast(origin, dir, 0);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * t, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, out RaycastHit _, maxDistance);
        }

        /// <summary>Moves the bodies, then sends OnCollisionEnter once to both sides of each new contact.</summary>
        internal static void Step(float dt)
        {
            // Each body moves once, however many colliders it carries.
            var bodies = new HashSet<Rigidbody>();
            foreach (Collider c in colliders.ToArray())
            {
                Rigidbody body = c.GetComponent<Rigidbody>();
                if (body != null && bodies.Add(body)) Move(body, dt);
            }
            var now = new HashSet<(Collider, Collider)>();
            var live = colliders.FindAll(Live);
            foreach (Collider a in live)
            {
                Vector3 from = a.lastCenter, to = a.worldCenter;
                if (from == to) continue;
                Vector3 path = to - from;
                float length = path.magnitude;
                Vector3 dir = path / length;
                foreach (Collider b in live)
                {
                    if (b == a || b.transform.root == a.transform.root && b.GetComponentInParent<Rigidbody>() == a.GetComponentInParent<Rigidbody>()) continue;
                    // Only pairs where neither side has a Rigidbody are skipped, so a kinematic
                    // body meeting a static collider also gets OnCollisionEnter, which Unity does
                    // not send.
                    if (a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) continue;
                    float t = b.Cast(from, dir, a.Reach);
                    if (t < 0 || t > length) continue;
                    var key = Key(a, b);
                    if (!now.Add(key) || touching.Contains(key)) continue;
                    // A contact only raises the messages; the bodies are not stopped or pushed
                    // apart as Unity's solver does for a non-kinematic body.
                    Notify(a, b);
                    Notify(b, a);
                }
            }
            touching = now;
            foreach (Collider c in live) c.lastCenter = c.worldCenter;
        }

        static void Move(Rigidbody body, float dt)
        {
            if (body == null || body.destroyed || body.isKinematic || !body.gameObject.activeInHierarchy) return;
            if (body.useGravity) body.velocity += gravity * dt;
            body.transform.position += body.velocity * dt;
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }

        static void Notify(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            Collision collision = new Collision(other);
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, "OnCollisionEnter", collision);
        }
    }
}
