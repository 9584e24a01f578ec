// Stand-in for the Unity engine: BoxCollider
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return WorldBox(center, size);
        }
    }
}
