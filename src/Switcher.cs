using UnityEngine;

/// <summary>
/// Saved on/off switches; a switch never set reads on.
/// </summary>
public static class Switcher
{
    public static bool Get(string key)
    {
        return PlayerPrefs.GetInt(key, 1) == 1;
    }

    public static void Set(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
