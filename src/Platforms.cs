/*
 * Works out the device the game runs on the first time it is read, then caches it in static fields:
 * on iPhone players by the screen's longer side, on Android by the device model, Standalone
 * elsewhere.
 */
using UnityEngine;

public class Platforms : MonoBehaviour
{
    /// <summary>
    /// Only meaningful once platformCalculated is true; both fields are static and never reset, so
    /// detection runs at most once per run and every caller and every instance shares the result.
    /// </summary>
    static Platform calculatedPlatform;
    static bool platformCalculated = false;

    public static Platform platform
    {
        get
        {
            // The first read decides and caches the platform; each later read skips all checks and
            // returns the cached value.
            if (!platformCalculated)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Taking the longer side makes orientation irrelevant: 640×1136 in portrait
                    // and 1136×640 in landscape both pass 1136.
                    calculatedPlatform = iOSPlatform(Mathf.Max(Screen.width, Screen.height));
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    calculatedPlatform = AndroidPlatform(SystemInfo.deviceModel);
                }
                else
                {
                    calculatedPlatform = Platform.Standalone;
                }
                platformCalculated = true;
            }
            return calculatedPlatform;
        }
    }

    public static bool IsiOS
    {
        get
        {
            // Reading platform here also triggers detection on first use, and Android, Kindle,
            // Nook and Standalone values all fall to false.
            switch (platform)
            {
                case Platform.iPhone:
                case Platform.iPhoneRetina:
                case Platform.iPhone568h2x:
                case Platform.iPad:
                case Platform.iPadRetina:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Matches exact pixel counts only, so any size not listed gives Platform.iPhone; for example
    /// 960 gives iPhoneRetina, but 1334 gives iPhone.
    /// </summary>
    static Platform iOSPlatform(int longerSide)
    {
        switch (longerSide)
        {
            case 960:
                return Platform.iPhoneRetina;
            case 1136:
                return Platform.iPhone568h2x;
            case 1024:
                return Platform.iPad;
            case 2048:
                return Platform.iPadRetina;
            default:
                return Platform.iPhone;
        }
    }

    /// <summary>
    /// Checks run in the order written and the first substring match wins, so a model holding both
    /// "KFTT" and "BNTV250" counts as a Kindle; String.Contains is ordinal and case-sensitive, so
    /// "kftt" matches nothing and gives Platform.Android.
    /// </summary>
    static Platform AndroidPlatform(string deviceModel)
    {
        if (deviceModel == null)
        {
            return Platform.Android;
        }
        if (deviceModel.Contains("Kindle Fire"))
        {
            return Platform.AmazonKindleFire;
        }
        if (deviceModel.Contains("KFTT"))
        {
            return Platform.AmazonKindleFireHD7;
        }
        if (deviceModel.Contains("KFJW"))
        {
            return Platform.AmazonKindleFireHD89;
        }
        if (deviceModel.Contains("BNTV250"))
        {
            return Platform.NookTablet;
        }
        if (deviceModel.Contains("BNTV400"))
        {
            return Platform.NookTabletHD7;
        }
        if (deviceModel.Contains("BNTV600"))
        {
            return Platform.NookTabletHD9;
        }
        return Platform.Android;
    }
}
