// Stand-in for the Unity engine: TrailRenderer (a trail's lifetime; draws nothing)
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }
}
