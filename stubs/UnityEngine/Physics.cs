// Stand-in for the Unity engine: physics queries answered from the simple collider shapes (Colliders.cs).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        /// <summary>No lightmap UVs here: always zero.</summary>
        public Vector2 textureCoord2 { get { return Vector2.zero; } }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        const int AllLayers = ~0;

        /// <summary>Unity 4's "Raycasts Hit Triggers" setting (on by default).</summary>
        internal static bool raycastsHitTriggers = true;

        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(new PairComparer());

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)); }

        /// <summary>Enabled colliders of live, active objects, in creation order.</summary>
        internal static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
            }
            return list;
        }

        internal static void Reset()
        {
            ignored.Clear();
            raycastsHitTriggers = true;
        }

        /// <summary>Unity 4 tests the colliders' bounding boxes; triggers are included.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Live())
            {
                if (InMask(c, layerMask) && c.bounds.Distance(position) <= radius) found.Add(c);
            }
            return found.ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(origin, origin, 0f, direction, out hitInfo, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        /// <summary>Every collider the ray enters within distance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = Sweep(ray.origin, ray.origin, 0f, ray.direction, distance, layerMask);
            // Unity does not promise any order for these hits, but this stub sorts them by
            // distance.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(origin, origin, radius, direction, out hitInfo, distance, layerMask);
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(point1, point2, radius, direction, out hitInfo, distance, layerMask);
        }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return CapsuleCast(point1, point2, radius, direction, out hitInfo, distance, DefaultRaycastLayers);
        }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance)
        {
            RaycastHit hit;
            return CapsuleCast(point1, point2, radius, direction, out hit, distance, DefaultRaycastLayers);
        }

        static bool Cast(Vector3 a, Vector3 b, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (RaycastHit hit in Sweep(a, b, radius, direction, distance, layerMask))
            {
                if (!any || hit.distance < hitInfo.distance) hitInfo = hit;
                any = true;
            }
            return any;
        }

        static List<RaycastHit> Sweep(Vector3 a, Vector3 b, float radius, Vector3 direction, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits;
            foreach (Collider c in Live())
            {
                RaycastHit hit;
                if (InMask(c, layerMask) && (raycastsHitTriggers || !c.isTrigger) && c.Sweep(a, b, radius, dir, distance, out hit)) hits.Add(hit);
            }
            return hits;
        }

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        /// <summary>Compares collider pairs by reference (a destroyed collider still finds its pair).</summary>
        internal sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b)
            {
                return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
            }
            public int GetHashCode((Collider, Collider) p)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}
