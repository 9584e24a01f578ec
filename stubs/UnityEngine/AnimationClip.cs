// Stand-in for the Unity engine: AnimationClip (a name and a length; no curves)
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        // Settable here so the host can give a placeholder clip its length.
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }
}
