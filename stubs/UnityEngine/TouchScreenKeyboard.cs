// Stand-in for the Unity engine: TouchScreenKeyboard (only its autorotation flags)
namespace UnityEngine
{
    public static class TouchScreenKeyboard
    {
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;

        internal static void Reset()
        {
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }
}
