// Stand-in for the Unity engine: CharacterController (moves; lands on the top of colliders below)
namespace UnityEngine
{
    /// <summary>
    /// Move only stops falling motion on a collider top below; unlike Unity's, it never blocks
    /// sideways or upward motion.
    /// </summary>
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public float stepOffset = 0.3f;
        bool grounded;

        public bool isGrounded { get { return grounded; } }
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * MaxAbs(s.x, s.z);
            float h = System.Math.Max(height * System.Math.Abs(s.y) * 0.5f, r);
            return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, h * 2f, r * 2f));
        }

        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            if (motion.y < 0f)
            {
                float? top = Physics.GroundUnder(this, motion);
                if (top.HasValue)
                {
                    motion.y = top.Value - WorldBounds().min.y;
                    flags = CollisionFlags.Below;
                }
            }
            grounded = flags == CollisionFlags.Below;
            transform.position = transform.position + motion;
            return flags;
        }
    }
}
