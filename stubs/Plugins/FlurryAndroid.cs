// Stand-in for Prime31's Flurry Android plug-in (analytics): each session start, end and event printed on one line.
using System;
using System.Collections.Generic;

/// <summary>
/// Only prints to the console; nothing is sent to Flurry.
/// </summary>
public static class FlurryAndroid
{
    public static void onStartSession(string apiKey)
    {
        Console.WriteLine("Analytics: session started, key " + apiKey);
    }

    public static void onEndSession()
    {
        Console.WriteLine("Analytics: session ended");
    }

    public static void logEvent(string eventName)
    {
        logEvent(eventName, null, false);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        logEvent(eventName, null, isTimed);
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        logEvent(eventName, parameters, false);
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        string line = "Analytics: event " + eventName;
        if (parameters != null && parameters.Count > 0)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            line += " {" + string.Join(", ", pairs) + "}";
        }
        Console.WriteLine(isTimed ? line + " (timed)" : line);
    }
}
