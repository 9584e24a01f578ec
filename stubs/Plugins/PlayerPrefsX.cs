// Replacement for PlayerPrefsX: int arrays kept in PlayerPrefs as comma-separated strings.
using System.Globalization;
using UnityEngine;

/// <summary>
/// Saves int arrays as comma-joined text; a missing key or any unparsable part reads as defaultSize
/// copies of defaultValue.
/// </summary>
public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray)
    {
        string[] parts = new string[intArray.Length];
        for (int i = 0; i < intArray.Length; i++)
        {
            parts[i] = intArray[i].ToString(CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString(key, string.Join(",", parts));
    }

    // The saved array, or defaultSize entries of defaultValue when none is saved.
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        string saved = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, null) : null;
        if (saved != null)
        {
            if (saved.Length == 0)
            {
                return new int[0];
            }
            string[] parts = saved.Split(',');
            int[] values = new int[parts.Length];
            bool ok = true;
            for (int i = 0; i < parts.Length && ok; i++)
            {
                ok = int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]);
            }
            if (ok)
            {
                return values;
            }
        }
        int[] defaults = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            defaults[i] = defaultValue;
        }
        return defaults;
    }
}
