/*
 * Passes every call unchanged to the engine's PlayerPrefs, so the game and PlayerPrefsUtil reach
 * the device store through one class. Reads return the given default when the key is missing.
 */
using UnityEngine;

/// <summary>
/// 本地存储: the game's device-side key/value store, kept in the engine's PlayerPrefs.
/// </summary>
public static class PGPlayerPrefs
{
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        // Removes every key of the app, including the account-binding keys that PlayerPrefsUtil
        // reads from the device.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Writes disk now; without it, changes are only written at an orderly quit.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
