// Stand-in for the Unity engine: Screen (size, dpi and sleep timeout, set by the host) and the sleep timeout values
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
        public static float dpi = 240f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        internal static void Reset()
        {
            width = 800;
            height = 480;
            dpi = 240f;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
