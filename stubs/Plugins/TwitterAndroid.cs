// Stand-in for Prime31's Twitter Android plug-in: sign-in through the login dialog, posts printed, a repeated status refused.
using System;
using System.Collections.Generic;

public static class TwitterAndroid
{
    // Whether the device has the Twitter app; false unless a test sets it.
    public static bool deviceHasApp;

    private static bool initialized;
    private static bool loggedIn;
    private static readonly HashSet<string> posted = new HashSet<string>();

    /// <summary>
    /// Keys are ignored; the initialized event fires before returning.
    /// </summary>
    public static void init(string consumerKey, string consumerSecret)
    {
        initialized = true;
        TwitterAndroidManager.Initialized();
    }

    public static bool isLoggedIn()
    {
        return loggedIn;
    }

    /// <summary>
    /// Signs in at once, with no dialog, always as the same user.
    /// </summary>
    public static void showLoginDialog()
    {
        if (!initialized)
        {
            TwitterAndroidManager.LoginFailed("Twitter is not initialized");
            return;
        }
        loggedIn = true;
        Console.WriteLine("Twitter: login dialog, signed in");
        TwitterAndroidManager.LoginSucceeded("player");
    }

    public static void postUpdate(string status)
    {
        // Refuses a status already posted since Clear, much as the service rejects duplicates;
        // nothing is sent.
        if (!loggedIn)
        {
            TwitterAndroidManager.RequestFailed("Not logged in");
        }
        else if (!posted.Add(status))
        {
            TwitterAndroidManager.RequestFailed("Status is a duplicate.");
        }
        else
        {
            Console.WriteLine("Twitter: posted \"" + status + "\"");
            TwitterAndroidManager.RequestSucceeded(status);
        }
    }

    internal static void Clear()
    {
        deviceHasApp = false;
        initialized = false;
        loggedIn = false;
        posted.Clear();
        TwitterAndroidManager.Clear();
    }
}

public static class TwitterAndroidManager
{
    public static event Action twitterInitializedEvent;
    public static event Action<string> loginDidSucceedEvent;
    public static event Action<string> loginDidFailEvent;
    public static event Action<object> requestSucceededEvent;
    public static event Action<string> requestFailedEvent;

    internal static void Initialized()
    {
        if (twitterInitializedEvent != null)
        {
            twitterInitializedEvent();
        }
    }

    internal static void LoginSucceeded(string username)
    {
        if (loginDidSucceedEvent != null)
        {
            loginDidSucceedEvent(username);
        }
    }

    internal static void LoginFailed(string error)
    {
        if (loginDidFailEvent != null)
        {
            loginDidFailEvent(error);
        }
    }

    internal static void RequestSucceeded(string status)
    {
        if (requestSucceededEvent != null)
        {
            // The response holds only the text, not the full status the service returns.
            Dictionary<string, object> response = new Dictionary<string, object>();
            response["text"] = status;
            requestSucceededEvent(response);
        }
    }

    internal static void RequestFailed(string error)
    {
        if (requestFailedEvent != null)
        {
            requestFailedEvent(error);
        }
    }

    internal static void Clear()
    {
        twitterInitializedEvent = null;
        loginDidSucceedEvent = null;
        loginDidFailEvent = null;
        requestSucceededEvent = null;
        requestFailedEvent = null;
    }
}

public static class TwitterBinding
{
    public static bool IsTwitterAppInstalled()
    {
        return TwitterAndroid.deviceHasApp;
    }
}
