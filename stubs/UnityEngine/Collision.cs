// Stand-in for the Unity engine: Collision, what OnCollisionEnter receives
namespace UnityEngine
{
    public class Collision
    {
        readonly Collider other;

        internal Collision(Collider other)
        {
            this.other = other;
        }

        public Collider collider { get { return other; } }
        public GameObject gameObject { get { return other.gameObject; } }
        public Transform transform { get { return other.transform; } }
    }
}
