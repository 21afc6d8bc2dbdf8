/*
 * Reads and writes saved values through Unity's PlayerPrefs. Every setter saves to disk at once,
 * and bools are stored as 1 or 0 ints.
 */
using UnityEngine;

/// <summary>
/// Saved values over PlayerPrefs; bools are stored as 0/1 ints.
/// </summary>
public static class LocalSave
{
    public static int GetInt(string key, int def = 0)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Saving on each write keeps the value even if the app is killed before Unity's own save.
        PlayerPrefs.Save();
    }

    public static bool GetBool(string key, bool def = false)
    {
        // Any nonzero stored int reads as true.
        return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static string GetString(string key, string def = "")
    {
        return PlayerPrefs.GetString(key, def);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
