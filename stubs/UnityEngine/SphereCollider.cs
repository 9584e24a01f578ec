// Stand-in for the Unity engine: SphereCollider
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }
}
