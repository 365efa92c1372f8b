// Stand-in for the Unity engine: Ray, Bounds and Matrix4x4.
namespace UnityEngine
{
    public struct Ray
    {
        internal Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        Vector3 c;
        internal Vector3 extents;

        internal Bounds(Vector3 center, Vector3 size) { c = center; extents = size * 0.5f; }

        public Vector3 center { get { return c; } }
        internal Vector3 min { get { return c - extents; } }
        internal Vector3 max { get { return c + extents; } }

        internal bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }

        /// <summary>Distance from a point to the box (0 inside).</summary>
        internal float Distance(Vector3 p)
        {
            Vector3 d = (p - c).Abs() - extents;
            return new Vector3(Mathf.Max(d.x, 0f), Mathf.Max(d.y, 0f), Mathf.Max(d.z, 0f)).magnitude;
        }
    }

    /// <summary>Only saved and restored by the game (GUI.matrix); holds nothing.</summary>
    public struct Matrix4x4
    {
    }
}
