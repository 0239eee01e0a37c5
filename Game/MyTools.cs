using UnityEngine;

/// <summary>
/// Small helpers shared by menu and level scripts.
/// </summary>
public static class MyTools
{
    /// <summary>
    /// "00:00" gives minutes:seconds and "00:00:00" adds hundredths, e.g. 83.456 s gives "01:23" or
    /// "01:23:45".
    /// </summary>
    public static string GetTimeString(float seconds, string format)
    {
        // Counted in whole hundredths so the parts cannot disagree through float rounding.
        int hundredths = Mathf.FloorToInt(seconds * 100 + 0.001f);
        string s = (hundredths / 6000).ToString("00") + ":" + (hundredths / 100 % 60).ToString("00");
        if (format == "00:00:00") s += ":" + (hundredths % 100).ToString("00");
        return s;
    }

    /// <summary>
    /// True with the given percent chance: 100 always passes, 0 never does.
    /// </summary>
    public static bool Chance(int percent)
    {
        return Random.Range(0, 100) < percent;
    }

    public static bool Choice()
    {
        return Random.Range(0, 2) == 0;
    }

    /// <summary>
    /// Makes one random item active (when show is set) and every other one inactive; returns the
    /// chosen index.
    /// </summary>
    public static int ShowRandom(Transform[] items, bool show)
    {
        int index = Random.Range(0, items.Length);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(show && i == index);
        }
        return index;
    }
}
