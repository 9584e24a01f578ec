// Stand-in for the Unity engine: Screen (size, dpi and sleep timeout, set by the host)
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
        public static float dpi = 240f;
        public static int sleepTimeout = -2;

        internal static void Reset()
        {
            width = 800;
            height = 480;
            dpi = 240f;
            sleepTimeout = -2;
        }
    }
}
