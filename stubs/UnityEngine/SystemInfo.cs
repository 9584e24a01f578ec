// Stand-in for the Unity engine: SystemInfo (the device model, set by the host)
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel = "Android Phone";

        internal static void Reset()
        {
            deviceModel = "Android Phone";
        }
    }
}
