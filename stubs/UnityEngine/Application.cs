// Stand-in for the Unity engine: Application (platform, levels, OpenURL, Quit)
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, platform is a settable field that starts at Android whatever the host, and
    /// OpenURL prints the address instead of opening it.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = DefaultDataPath();

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            persistentDataPath = DefaultDataPath();
        }

        static string DefaultDataPath()
        {
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin-data");
        }

        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }
        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null, false);
            Engine.quitRequested = true;
        }
    }
}
