// Stand-in for the Unity engine: Input, keys given by the host
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();

        public static bool multiTouchEnabled { get; set; } = true;

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            queued.Clear();
            multiTouchEnabled = true;
        }

        // At the start of a frame: presses and releases queued by the host take effect; a key
        // pressed and released before the same frame is down this frame and up the next.
        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            List<KeyValuePair<KeyCode, bool>> later = new List<KeyValuePair<KeyCode, bool>>();
            foreach (KeyValuePair<KeyCode, bool> e in queued)
            {
                if (e.Value)
                {
                    if (held.Add(e.Key)) down.Add(e.Key);
                }
                else if (down.Contains(e.Key))
                {
                    later.Add(e);
                }
                else if (held.Remove(e.Key))
                {
                    up.Add(e.Key);
                }
            }
            queued.Clear();
            queued.AddRange(later);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }
}
