// Stand-in for the Unity engine: Rigidbody (a marker for the minimal physics; no forces)
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
