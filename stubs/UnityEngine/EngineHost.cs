// Stand-in for the Unity engine: the host's handle on the engine (scenes, frames, keys, reset)
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Everything back to a fresh process: the live scripts get OnDisable and OnDestroy as in a
        // shutdown, then objects, scenes, time, Application, Input and the plain parts are reset.
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Application.Reset();
            Input.Reset();
            PlainParts.Reset();
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.RegisterScene(name, build);
        }

        // Loads the first scene at once, as LoadLevel does at the end of a frame, but without
        // OnLevelWasLoaded (Unity sends none for the first scene). Objects made before it
        // (prefabs aside) get their messages with that scene.
        public static void Boot(string firstScene)
        {
            Engine.LoadNow(firstScene, true);
        }

        public static void Step()
        {
            Engine.Step();
        }

        public static void MarkPrefab(GameObject root)
        {
            Engine.MarkPrefab(root);
        }

        public static void PressKey(KeyCode key)
        {
            Input.queued.Add(new System.Collections.Generic.KeyValuePair<KeyCode, bool>(key, true));
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.queued.Add(new System.Collections.Generic.KeyValuePair<KeyCode, bool>(key, false));
        }

        public static void SetApplicationPause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused, true);
        }

        public static bool QuitRequested { get { return Engine.quitRequested; } }
        public static string LoadedLevelName { get { return Engine.loadedLevelName; } }

        // Exceptions thrown by scripts so far (each is printed, and the frame goes on, as in Unity).
        public static int ExceptionCount { get { return Engine.exceptions; } }

        public static event Action<string> LevelLoaded
        {
            add { Engine.levelLoaded += value; }
            remove { Engine.levelLoaded -= value; }
        }
    }
}
