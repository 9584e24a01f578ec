// Stand-in for Prime31's Vungle Android plug-in (video ads): a video is available after init; showing it raises start, view and end.
using System;

public static class VungleAndroid
{
    private const double VideoLength = 15.0;

    private static bool initialized;

    public static void init(string appId)
    {
        initialized = true;
    }

    /// <summary>
    /// True as soon as init runs; no ad has to load.
    /// </summary>
    public static bool isVideoAvailable()
    {
        return initialized;
    }

    /// <summary>
    /// No video plays; the close-button flag is ignored and all three events fire at once.
    /// </summary>
    public static void displayIncentivizedAdvert(bool showCloseButton)
    {
        if (!initialized)
        {
            return;
        }
        Console.WriteLine("Ad: a " + VideoLength + " s video played");
        VungleAndroidManager.Played(VideoLength);
    }

    public static void onPause()
    {
        Console.WriteLine("Ad: service paused");
    }

    public static void onResume()
    {
        Console.WriteLine("Ad: service resumed");
    }

    internal static void Clear()
    {
        initialized = false;
        VungleAndroidManager.Clear();
    }
}

public static class VungleAndroidManager
{
    public static event Action onVungleAdStartEvent;
    public static event Action onVungleAdEndEvent;
    public static event Action<double, double> onVungleViewEvent;

    internal static void Played(double length)
    {
        if (onVungleAdStartEvent != null)
        {
            onVungleAdStartEvent();
        }
        if (onVungleViewEvent != null)
        {
            onVungleViewEvent(length, length);
        }
        if (onVungleAdEndEvent != null)
        {
            onVungleAdEndEvent();
        }
    }

    internal static void Clear()
    {
        onVungleAdStartEvent = null;
        onVungleAdEndEvent = null;
        onVungleViewEvent = null;
    }
}
