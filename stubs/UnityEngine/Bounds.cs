// Stand-in for the Unity engine: Bounds, an axis-aligned box
namespace UnityEngine
{
    /// <summary>
    /// Lacks extents, Contains and Intersects, which Unity's Bounds has.
    /// </summary>
    public struct Bounds
    {
        Vector3 c, e;

        public Bounds(Vector3 center, Vector3 size)
        {
            c = center;
            e = size * 0.5f;
        }

        public Vector3 center { get { return c; } set { c = value; } }
        public Vector3 size { get { return e * 2f; } set { e = value * 0.5f; } }
        public Vector3 min { get { return c - e; } }
        public Vector3 max { get { return c + e; } }

        public void Encapsulate(Vector3 p)
        {
            Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p);
            c = (a + b) * 0.5f;
            e = (b - a) * 0.5f;
        }
    }
}
