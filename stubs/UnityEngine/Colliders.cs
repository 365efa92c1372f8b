// Stand-in for the Unity engine: colliders with simple world shapes (boxes as axis-aligned bounds,
// spheres and capsules as a segment with a radius), the CharacterController and Rigidbody.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>World axis-aligned box around the collider.</summary>
        public Bounds bounds
        {
            // The box is built whether or not the collider is enabled or its object active,
            // whereas Unity gives an empty box for a disabled collider or an inactive object.
            get
            {
                Vector3 a, b;
                float r;
                if (Segment(out a, out b, out r)) return new Bounds((a + b) * 0.5f, (a - b).Abs() + Vector3.one * (2f * r));
                Vector3 center, size;
                Box(out center, out size);
                Quaternion q = transform.rotation;
                Vector3 e = Vector3.Scale(size, WorldScale()).Abs() * 0.5f;
                Vector3 ext = (q * new Vector3(e.x, 0f, 0f)).Abs() + (q * new Vector3(0f, e.y, 0f)).Abs() + (q * new Vector3(0f, 0f, e.z)).Abs();
                return new Bounds(transform.TransformPoint(center), ext * 2f);
            }
        }

        /// <summary>Box shapes: local center and size (a unit box unless overridden).</summary>
        internal virtual void Box(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        /// <summary>Round shapes: the segment a-b swept by radius r. Boxes answer false.</summary>
        internal virtual bool Segment(out Vector3 a, out Vector3 b, out float r)
        {
            a = b = Vector3.zero;
            r = 0f;
            return false;
        }

        internal Vector3 WorldScale()
        {
            Vector3 s = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
            return s;
        }

        /// <summary>A capsule along a local axis (0 = X, 1 = Y, 2 = Z), as a world segment and radius.</summary>
        internal bool Capsule(Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = WorldScale().Abs();
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            r = radius * (direction == 0 ? Mathf.Max(s.y, s.z) : direction == 2 ? Mathf.Max(s.x, s.y) : Mathf.Max(s.x, s.z));
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            Vector3 half = transform.rotation * axis * Mathf.Max(height * along * 0.5f - r, 0f);
            Vector3 c = transform.TransformPoint(center);
            a = c - half;
            b = c + half;
            return true;
        }

        /// <summary>Distance from a point to the surface (negative inside) and the outward normal there.</summary>
        internal float Distance(Vector3 p, out Vector3 normal)
        {
            Vector3 a, b;
            float r;
            if (Segment(out a, out b, out r))
            {
                Vector3 ab = b - a;
                float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
                Vector3 d = p - (a + ab * t);
                float m = d.magnitude;
                normal = m > 1E-06f ? d * (1f / m) : Vector3.up;
                return m - r;
            }
            Bounds box = bounds;
            Vector3 off = p - box.center, q = off.Abs() - box.extents;
            Vector3 outside = new Vector3(Mathf.Max(q.x, 0f) * Sign(off.x), Mathf.Max(q.y, 0f) * Sign(off.y), Mathf.Max(q.z, 0f) * Sign(off.z));
            float dist = outside.magnitude;
            if (dist > 0f)
            {
                normal = outside * (1f / dist);
                return dist;
            }
            if (q.x >= q.y && q.x >= q.z) { normal = new Vector3(Sign(off.x), 0f, 0f); return q.x; }
            if (q.y >= q.z) { normal = new Vector3(0f, Sign(off.y), 0f); return q.y; }
            normal = new Vector3(0f, 0f, Sign(off.z));
            return q.z;
        }
        static float Sign(float f) { return f < 0f ? -1f : 1f; }

        /// <summary>Smallest distance from points spread along the segment a-b to this collider's surface.</summary>
        internal float Distance(Vector3 a, Vector3 b, float spacing, out Vector3 normal, out Vector3 nearest)
        {
            int n = Mathf.Clamp(Mathf.CeilToInt((b - a).magnitude / Mathf.Max(spacing, 0.01f)), 1, 16);
            float best = Mathf.Infinity;
            normal = nearest = a;
            for (int i = 0; i <= n; i++)
            {
                Vector3 p = Vector3.Lerp(a, b, (float)i / n), nrm;
                float d = Distance(p, out nrm);
                if (d < best) { best = d; normal = nrm; nearest = p; }
            }
            return best;
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a, b, n, p;
            float r;
            if (Segment(out a, out b, out r)) return other.Distance(a, b, r * 0.5f, out n, out p) <= r;
            if (other.Segment(out a, out b, out r)) return Distance(a, b, r * 0.5f, out n, out p) <= r;
            return bounds.Intersects(other.bounds);
        }

        /// <summary>Sweeps the capsule a-b of radius r along dir: the first contact within maxDistance (sphere tracing).</summary>
        internal bool Sweep(Vector3 a, Vector3 b, float r, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float t = 0f;
            for (int i = 0; i < 200 && t <= maxDistance; i++)
            {
                Vector3 n, p;
                float d = Distance(a + dir * t, b + dir * t, Mathf.Max(r * 0.5f, 0.05f), out n, out p);
                if (d - r <= 0f && i == 0) return false;
                if (d - r < 1E-04f)
                {
                    hit = new RaycastHit { point = p - n * d, normal = n, distance = t, collider = this };
                    return true;
                }
                t += d - r;
            }
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = WorldScale().Abs();
            a = b = transform.TransformPoint(center);
            r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            return true;
        }
    }

    /// <summary>Moves its transform freely (walls do not stop it) and stays on the ground: no gravity.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center = Vector3.zero;
        Vector3 lastVelocity;

        public Vector3 velocity { get { return lastVelocity; } }

        internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
        {
            return Capsule(center, radius, height, 1, out a, out b, out r);
        }

        /// <summary>Moves by speed * Time.deltaTime along the ground (the y of speed is ignored) and sends
        /// OnControllerColliderHit for each solid collider it then touches.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            Vector3 motion = new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            transform.position = transform.position + motion;
            lastVelocity = Time.deltaTime > 0f ? motion * (1f / Time.deltaTime) : Vector3.zero;
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            foreach (Collider c in Physics.Live())
            {
                if (!c.isTrigger && c.gameObject != gameObject && !Physics.Ignored(this, c) && Overlaps(c))
                    hits.Add(new ControllerColliderHit(c, motion.normalized));
            }
            foreach (ControllerColliderHit hit in hits)
            {
                if (this == null) break;
                gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
            }
            // This always answers true, whereas Unity's SimpleMove returns whether the controller
            // ends up grounded.
            return true;
        }
    }

    /// <summary>
    /// Only the collider, its transform and the move direction are given here; Unity's
    /// ControllerColliderHit also gives the contact point, the normal, the move length and the
    /// controller.
    /// </summary>
    public class ControllerColliderHit
    {
        internal ControllerColliderHit(Collider collider, Vector3 moveDirection) { this.collider = collider; this.moveDirection = moveDirection; }

        public Collider collider { get; private set; }
        public Transform transform { get { return collider.transform; } }
        public Vector3 moveDirection { get; private set; }
    }

    /// <summary>Only named by [RequireComponent]; has no behaviour here.</summary>
    public class Rigidbody : Component
    {
    }
}
