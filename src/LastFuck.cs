using UnityEngine;

/// <summary>
/// Keeps the time of the last save.
/// </summary>
public class LastFuck
{
    public static System.DateTime time;

    public static void Save()
    {
        time = System.DateTime.Now;
        PlayerPrefs.SetString("lastFuck", time.Ticks.ToString());
    }

    public static void Restore()
    {
        time = new System.DateTime(long.Parse(PlayerPrefs.GetString("lastFuck", "0")));
    }
}
