// Stand-in for Prime31's Etcetera Android plug-in: alerts (printed; the device answers with a button label), review prompt and email composer (printed).
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
    // Open alerts' buttons, the newest last (it covers the others).
    private static readonly List<string[]> openAlerts = new List<string[]>();

    public static void showAlert(string title, string message, string positiveButton)
    {
        ShowAlert(title, message, new string[] { positiveButton });
    }

    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        ShowAlert(title, message, new string[] { positiveButton, negativeButton });
    }

    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
    {
        Console.WriteLine("Review prompt (" + (isAmazonAppStore ? "Amazon Appstore" : "Google Play") + ", after " + launchesUntilPrompt + " launches and " + hoursUntilFirstPrompt + " h, then every " + hoursBetweenPrompts + " h): " + title + " - " + message);
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        Console.WriteLine("Email composer: to \"" + toAddress + "\", subject \"" + subject + "\", body \"" + text.Replace("\n", "\\n") + "\"");
    }

    // The device: the user presses the button of that label on the open alert; false when no open
    // alert has it on top.
    public static bool DeviceAnswerAlert(string buttonLabel)
    {
        if (openAlerts.Count == 0 || Array.IndexOf(openAlerts[openAlerts.Count - 1], buttonLabel) < 0)
        {
            return false;
        }
        openAlerts.RemoveAt(openAlerts.Count - 1);
        Console.WriteLine("Alert: [" + buttonLabel + "] pressed");
        EtceteraAndroidManager.ButtonClicked(buttonLabel);
        return true;
    }

    private static void ShowAlert(string title, string message, string[] buttons)
    {
        openAlerts.Add(buttons);
        Console.WriteLine("Alert: " + title + " - " + message + " [" + string.Join("] [", buttons) + "]");
    }

    internal static void Clear()
    {
        openAlerts.Clear();
        EtceteraAndroidManager.Clear();
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    internal static void ButtonClicked(string label)
    {
        if (alertButtonClickedEvent != null)
        {
            alertButtonClickedEvent(label);
        }
    }

    internal static void Clear()
    {
        alertButtonClickedEvent = null;
    }
}
