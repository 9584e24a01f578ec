// Stand-in for the Unity engine: AnimationState (a clip's playing state in an Animation)
namespace UnityEngine
{
    /// <summary>
    /// Has no normalizedTime or blendMode, which Unity's AnimationState provides.
    /// </summary>
    public sealed class AnimationState
    {
        internal float fadeTarget = 1f;
        internal float fadeSpeed;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; }
        public int layer { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            speed = 1f;
            wrapMode = clip.wrapMode;
        }

        public float length
        {
            get { return clip.length; }
        }

        internal AnimationState Copy()
        {
            return (AnimationState)MemberwiseClone();
        }
    }
}
