// Replacement for EncryptedPlayerPrefs: ints kept in PlayerPrefs beside a checksum made with its keys; a value that does not match its checksum reads as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString("CHECKSUM_" + key, Checksum(key, value));
    }

    public static int GetInt(string key, int defaultValue)
    {
        if (!HasKey(key))
        {
            return defaultValue;
        }
        int value = PlayerPrefs.GetInt(key, defaultValue);
        return PlayerPrefs.GetString("CHECKSUM_" + key, "") == Checksum(key, value) ? value : defaultValue;
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    private static string Checksum(string key, int value)
    {
        string salt = keys == null ? "" : string.Join("|", keys);
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(salt + "|" + key + "|" + value.ToString(CultureInfo.InvariantCulture)));
        return Convert.ToHexString(hash);
    }
}
