// Stand-in for the Unity engine: Collider, the base of the colliders (world box for the minimal physics)
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // The world box of a local box: the box around its eight transformed corners.
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Bounds b = new Bounds(transform.TransformPoint(center - h), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? -h.x : h.x, (i & 2) != 0 ? -h.y : h.y, (i & 4) != 0 ? -h.z : h.z)));
            return b;
        }

        internal static float MaxAbs(float a, float b)
        {
            return System.Math.Max(System.Math.Abs(a), System.Math.Abs(b));
        }
    }
}
