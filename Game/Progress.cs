using UnityEngine;

/// <summary>
/// Saves a finished level: "Level"+n holds stars + 2 (read by LevelIcon), "Dim"+n the diamond,
/// and the run's keys and lives go onto the stored consumables.
/// </summary>
public static class Progress
{
    public static void SetProgress(int level, int stars, int keys, bool diamond, int lives)
    {
        // Only a better result is stored, so replaying never lowers a level's stars.
        if (PlayerPrefs.GetInt("Level" + level) < stars + 2) PlayerPrefs.SetInt("Level" + level, stars + 2);
        if (diamond) PlayerPrefs.SetInt("Dim" + level, 1);
        string k = string.Empty + Consumables.Keys;
        string l = string.Empty + Consumables.Lives;
        PlayerPrefs.SetInt(k, PlayerPrefs.GetInt(k) + keys);
        PlayerPrefs.SetInt(l, PlayerPrefs.GetInt(l) + lives);
        PlayerPrefs.Save();
    }
}
