// Stand-in for the Unity engine: Time, the game clock (scaled by timeScale)
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, fixedNow, real;
        internal static float delta, fixedDelta = 0.02f, scale = 1f;
        internal static bool inFixedStep;

        internal static void Reset()
        {
            now = fixedNow = real = 0;
            delta = 0f;
            fixedDelta = 0.02f;
            scale = 1f;
            inFixedStep = false;
        }

        public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
        public static float deltaTime { get { return inFixedStep ? fixedDelta : delta; } }
        /// <summary>
        /// This reads a stored counter rather than the system clock that Unity's
        /// realtimeSinceStartup follows.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)real; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDelta; }
            set { fixedDelta = value < 0f ? 0f : value; }
        }
    }
}
