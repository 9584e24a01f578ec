// Stand-in for Prime31's Facebook Android plug-in: sign-in through the login dialog, the post dialog printed and succeeding.
using System;
using System.Collections;

public static class FacebookAndroid
{
    // Whether the device has the Facebook app; false unless a test sets it.
    public static bool deviceHasApp;

    private static bool initialized;
    private static bool sessionValid;
    private static int posts;

    /// <summary>
    /// appId is ignored; any call just marks the plug-in initialized.
    /// </summary>
    public static void init(string appId)
    {
        initialized = true;
    }

    public static bool isSessionValid()
    {
        return sessionValid;
    }

    /// <summary>
    /// Signs in at once without a dialog and raises the success event before returning.
    /// </summary>
    public static void showLoginDialog()
    {
        if (!initialized)
        {
            FacebookAndroidManager.AuthFailed("Facebook is not initialized");
            return;
        }
        sessionValid = true;
        Console.WriteLine("Facebook: login dialog, signed in");
        FacebookAndroidManager.AuthSucceeded();
    }

    /// <summary>
    /// Posts without showing a dialog; success carries a made-up post id.
    /// </summary>
    public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
    {
        if (!sessionValid)
        {
            FacebookAndroidManager.DialogFailed("Not logged in");
            return;
        }
        posts++;
        Console.WriteLine("Facebook: posted \"" + caption + "\" with link " + linkName + " " + link + " and image " + linkToImage);
        FacebookAndroidManager.DialogSucceeded("post_id=100_" + posts);
    }

    internal static void Clear()
    {
        deviceHasApp = false;
        initialized = false;
        sessionValid = false;
        posts = 0;
        FacebookAndroidManager.Clear();
    }
}

public static class FacebookAndroidManager
{
    /// <summary>
    /// Only the two auth events and the dialog success and failure events are ever raised here.
    /// </summary>
    public static event Action authDidSucceedEvent;
    public static event Action<string> authDidFailEvent;
    public static event Action<string> dialogDidSucceedEvent;
    public static event Action dialogWasCancelledEvent;
    public static event Action<string> dialogDidFailEvent;
    public static event Action<object> graphRequestDidSucceedEvent;
    public static event Action<string> graphRequestDidFailEvent;
    public static event Action<object> restRequestDidSucceedEvent;
    public static event Action<string> restRequestDidFailEvent;
    public static event Action<Hashtable> imageUploadDidSucceedEvent;
    public static event Action<string> imageUploadDidFailEvent;

    internal static void AuthSucceeded()
    {
        if (authDidSucceedEvent != null)
        {
            authDidSucceedEvent();
        }
    }

    internal static void AuthFailed(string error)
    {
        if (authDidFailEvent != null)
        {
            authDidFailEvent(error);
        }
    }

    internal static void DialogSucceeded(string querystring)
    {
        if (dialogDidSucceedEvent != null)
        {
            dialogDidSucceedEvent(querystring);
        }
    }

    internal static void DialogFailed(string error)
    {
        if (dialogDidFailEvent != null)
        {
            dialogDidFailEvent(error);
        }
    }

    internal static void Clear()
    {
        authDidSucceedEvent = null;
        authDidFailEvent = null;
        dialogDidSucceedEvent = null;
        dialogWasCancelledEvent = null;
        dialogDidFailEvent = null;
        graphRequestDidSucceedEvent = null;
        graphRequestDidFailEvent = null;
        restRequestDidSucceedEvent = null;
        restRequestDidFailEvent = null;
        imageUploadDidSucceedEvent = null;
        imageUploadDidFailEvent = null;
    }
}

public static class FacebookBinding
{
    public static bool IsFacebookAppInstalled()
    {
        return FacebookAndroid.deviceHasApp;
    }
}
