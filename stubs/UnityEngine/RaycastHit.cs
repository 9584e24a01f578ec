// Stand-in for the Unity engine: RaycastHit, what Physics.Linecast found
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
    }
}
