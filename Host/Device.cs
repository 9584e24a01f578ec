// The device the game runs on: an Android phone booted on the engine stand-in, driven by typed commands.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// Holds the state of one simulated device. Start sets it up and boots the Init scene. Run, Frames
/// and Wait then advance it one engine step at a time, and every command that acts on the game ends
/// by stepping at least one frame.
/// </summary>
public static class Device
{
    // When set, each frame lasts its real length (the host sets it when input is a terminal).
    public static bool RealTime;

    // model, width and height pick another device (--model and --screen, or a test's Kindle, Nook or iPad-sized screen).
    public static void Start(bool lite, string dataPath, int seed, string model = "Android Phone", int width = 800, int height = 480)
    {
        // Both hosts are reset before any platform, screen or scene set-up, so the values and
        // registrations that follow start from a fresh engine and plugin state.
        EngineHost.Reset();
        PluginHost.Reset();
        Application.platform = RuntimePlatform.Android;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // A null path leaves persistentDataPath as it already stands.
        if (dataPath != null)
        {
            Application.persistentDataPath = dataPath;
        }
        Screen.width = width;
        Screen.height = height;
        Screen.dpi = 240;
        SystemInfo.deviceModel = model;
        // Seeding here, before any scene is built, makes random sequences repeat for the same seed
        // and the same commands.
        UnityEngine.Random.seed = seed;
        // Init's builder is wrapped in a delegate because it needs the lite flag. The other three
        // builders take no arguments and are passed directly.
        EngineHost.RegisterScene("Init", delegate { InitScene.Build(lite); });
        EngineHost.RegisterScene("MainMenu", MenuScene.Build);
        EngineHost.RegisterScene("Game", GameScene.Build);
        EngineHost.RegisterScene("Results", ResultsScene.Build);
        // Boot comes last, so the Init scene starts with the Android platform, screen and device
        // model already set.
        EngineHost.Boot("Init");
    }

    static float FrameLength
    {
        // This is seconds per frame, with 30 fps when no positive target rate is set. For example,
        // a target of 60 gives 0.0167 s, and 0 gives 0.0333 s.
        get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
    }

    public static void Frames(int n)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The loop stops early once a quit is requested, so n is an upper bound on the frames
        // stepped.
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Step();
            if (RealTime)
            {
                // The delay is measured from the start of the batch, not per frame, so stepping
                // time is absorbed. At 30 fps, three frames are due at 100 ms; if they took 80 ms,
                // ahead is 20. A negative value (behind schedule) sleeps nothing and skips no
                // frames.
                int ahead = (int)(FrameLength * 1000 * (i + 1) - clock.ElapsedMilliseconds);
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }
    }

    public static void Wait(float seconds)
    {
        // The time is rounded to whole frames, with at least one. At 30 fps, 0.1 s gives 3 frames,
        // and 0.01 s rounds to 0 and is raised to 1.
        Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / FrameLength)));
    }

    // Runs one command line; returns null when done, else what was wrong with it.
    public static string Run(string command)
    {
        string line = command.Trim();
        // Blank lines and lines starting with # count as comments: they succeed without stepping a
        // frame.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return null;
        }
        // The verb runs up to the first space and the rest becomes the trimmed argument, so "slide
        // a b 0.5" gives verb "slide" and argument "a b 0.5".
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        switch (verb)
        {
            case "tap":
            case "press":
            case "release":
                return Control(verb, arg);
            case "slide":
            case "scroll":
                return Control(verb, arg);
            case "key":
                KeyCode key;
                // The parse ignores case, so "key space" works. The key goes down in one frame and
                // up in the next, so the game sees both edges.
                if (!Enum.TryParse(arg, true, out key))
                {
                    return "no key " + arg;
                }
                EngineHost.PressKey(key);
                Frames(1);
                EngineHost.ReleaseKey(key);
                Frames(1);
                return null;
            case "alert":
                if (!EtceteraAndroid.DeviceAnswerAlert(arg))
                {
                    return "no open alert " + arg;
                }
                Frames(1);
                return null;
            case "background":
            case "foreground":
                // "background" pauses the application and "foreground" resumes it. One frame lets
                // the game react before the next command.
                EngineHost.SetApplicationPause(verb == "background");
                Frames(1);
                return null;
            case "offline":
            case "online":
                // Only reachability changes here and no frame is stepped, so the game sees the
                // change on the next stepped frame.
                Application.internetReachability = verb == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return null;
            case "wait":
                float seconds;
                // Invariant culture makes "0.5" parse the same under any host locale. Negative
                // values are refused, while "wait 0" still steps one frame through Wait.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                {
                    return "wait needs seconds";
                }
                Wait(seconds);
                return null;
            case "show":
                Show();
                return null;
            default:
                return "unknown command " + verb + " (tap, press, release, slide, scroll, key, alert, background, foreground, offline, online, wait, show)";
        }
    }

    // tap/press/release NAME, slide NAME VALUE, scroll NAME INDEX on the active object of that name or path.
    static string Control(string verb, string arg)
    {
        string name = arg;
        string number = null;
        if (verb == "slide" || verb == "scroll")
        {
            // The split is at the last space so names and paths may contain spaces. For example,
            // "a b/c 0.25" gives name "a b/c" and number "0.25".
            int space = arg.LastIndexOf(' ');
            if (space < 0)
            {
                return verb + " needs a name and a number";
            }
            name = arg.Substring(0, space).Trim();
            number = arg.Substring(space + 1);
        }
        // GameObject.Find returns only active objects and accepts a slash-separated path.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            return "no active object " + name;
        }
        bool done;
        if (verb == "tap")
        {
            done = EZGUIDevice.Tap(go);
        }
        else if (verb == "press")
        {
            done = EZGUIDevice.Press(go);
        }
        else if (verb == "release")
        {
            done = EZGUIDevice.Release(go);
        }
        else if (verb == "slide")
        {
            float value;
            if (!float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return "slide needs a value 0..1";
            }
            done = EZGUIDevice.Slide(go, value);
        }
        else
        {
            int index;
            if (!int.TryParse(number, out index))
            {
                return "scroll needs an item index";
            }
            done = EZGUIDevice.Scroll(go, index);
        }
        // A false result means the object has no control that accepts this action. A frame is
        // stepped only after success, so the next command sees the outcome.
        if (!done)
        {
            return "no active control on " + name;
        }
        Frames(1);
        return null;
    }

    // Prints every active SpriteText and GUIText: its object's name and its text.
    public static void Show()
    {
        // FindObjectsOfType returns active objects only. All SpriteTexts print before any GUIText,
        // in no set order within each kind.
        foreach (SpriteText text in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
        {
            Console.WriteLine(text.name + ": " + text.Text);
        }
        foreach (GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
    }
}
