/*
 * Stand-in for Unity's physics (not Unity): box colliders with world bounds from their transform,
 * Physics.Raycast against active, enabled, non-trigger boxes (nearest hit; a ray that starts inside
 * a box does not hit it), trigger and collision messages when boxes begin or stop overlapping and
 * one side has a Rigidbody, and rigidbodies that integrate gravity and velocity (no collision
 * response).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }

        internal bool Overlaps(Bounds o)
        {
            const float e = 1e-4f;
            return min.x < o.max.x - e && o.min.x < max.x - e && min.y < o.max.y - e && o.min.y < max.y - e
                && min.z < o.max.z - e && o.min.z < max.z - e;
        }

        internal bool Contains(Vector3 p)
        {
            const float e = 1e-5f;
            return p.x > min.x + e && p.x < max.x - e && p.y > min.y + e && p.y < max.y - e && p.z > min.z + e && p.z < max.z - e;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                Bounds b = new Bounds();
                b.min = min;
                b.max = max;
                return b;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += Change(force, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            angularVelocity += Change(transform.rotation * torque, mode);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                // Scales by Time.deltaTime and adds to velocity at once, whereas Unity queues the
                // force and applies it in the next physics step using the fixed time step.
                case ForceMode.Force: return v / mass * Time.deltaTime;
                case ForceMode.Acceleration: return v * Time.deltaTime;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position = transform.position + velocity * dt;
            // No drag is applied, so spin never slows, unlike Unity, whose rigidbodies default to
            // an angular drag of 0.05.
            float w = angularVelocity.magnitude;
            if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Clear() { touching.Clear(); }

        static bool Usable(Collider c)
        {
            return !c.destroyed && c.enabled && c.gameObject.Live && c.gameObject.activeInHierarchy;
        }

        static List<Collider> Colliders() { return Host.LiveComponents().OfType<Collider>().Where(c => c.enabled).ToList(); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                // Triggers are always skipped here, whereas Unity's Raycast hits them by default
                // because queriesHitTriggers starts out true.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Tests the world-aligned bounds, so a rotated box is hit on that larger box
                // rather than on its own faces as in Unity.
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float t;
                if (Enter(origin, d, b, out t) && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Enter(Vector3 o, Vector3 d, Bounds b, out float tEnter)
        {
            float t0 = 0f, t1 = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) { tEnter = 0; return false; }
                    continue;
                }
                float a = (b.min[i] - o[i]) / d[i], z = (b.max[i] - o[i]) / d[i];
                if (a > z) { float s = a; a = z; z = s; }
                t0 = Math.Max(t0, a);
                t1 = Math.Min(t1, z);
                if (t0 > t1) { tEnter = 0; return false; }
            }
            tEnter = t0;
            return true;
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody r in Host.LiveComponents().OfType<Rigidbody>().ToList()) if (!r.destroyed) r.Integrate(dt);

            List<Collider> all = Colliders();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (a.bounds.Overlaps(b.bounds)) now.Add(Tuple.Create(a, b));
                }
            foreach (Tuple<Collider, Collider> p in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (!Usable(p.Item1) || !Usable(p.Item2)) continue;
                if (p.Item1.isTrigger || p.Item2.isTrigger) Send(p.Item1, p.Item2, "OnTriggerEnter", true);
                else Send(p.Item1, p.Item2, "OnCollisionEnter", false);
            }
            // Only triggers get an exit message, and no stay messages are sent, whereas Unity also
            // sends OnCollisionExit, OnTriggerStay and OnCollisionStay.
            foreach (Tuple<Collider, Collider> p in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (!Usable(p.Item1) || !Usable(p.Item2)) continue;
                if (p.Item1.isTrigger || p.Item2.isTrigger) Send(p.Item1, p.Item2, "OnTriggerExit", true);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider a, Collider b, string message, bool trigger)
        {
            Deliver(a, b, message, trigger);
            if (Usable(a) && Usable(b)) Deliver(b, a, message, trigger);
        }

        static void Deliver(Collider self, Collider other, string message, bool trigger)
        {
            object arg = trigger ? (object)other : new Collision { collider = other };
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) targets.Add(r.gameObject);
            // Disabled scripts are left out, unlike Unity, which also sends trigger messages to
            // disabled MonoBehaviours.
            foreach (GameObject g in targets)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && mb.enabled) Host.Call(mb, message, arg, true);
        }
    }
}
