// Host entry of the plug-in stand-ins: Reset puts their static state (sign-ins, open alerts, event subscribers, paths) back to a fresh process.
public static class PluginHost
{
    public static void Reset()
    {
        EtceteraAndroid.Clear();
        TwitterAndroid.Clear();
        FacebookAndroid.Clear();
        VungleAndroid.Clear();
        IABAndroidManager.Clear();
        AmazonIAPManager.Clear();
        iTweenPath.Clear();
    }
}
