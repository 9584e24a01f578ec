// Stand-in for the Unity engine: resets the plain parts' statics (called by EngineHost.Reset)
namespace UnityEngine
{
    internal static class PlainParts
    {
        internal static void Reset()
        {
            Random.Reset();
            Screen.Reset();
            SystemInfo.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            TouchScreenKeyboard.Reset();
            Gizmos.color = Color.white;
        }
    }
}
