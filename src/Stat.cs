/*
 * Keeps one play count in a static field, stored in and read from PlayerPrefs under a single key.
 */
using UnityEngine;

/// <summary>
/// Play statistics, kept across starts.
/// </summary>
public class Stat
{
    static int fuckCount = 0;

    public static int GetFuckCount()
    {
        return fuckCount;
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("fuckCount", fuckCount);
    }

    public static void Restore()
    {
        fuckCount = PlayerPrefs.GetInt("fuckCount", 0);
    }
}
