using UnityEngine;

/// <summary>
/// The player's profile for the whole run: the mode and level being played, and, kept through
/// PlayerPrefs, the open levels, the records, the stars and the hints left. A level's key is the
/// mode's digit followed by the level's number, e.g. mode 2, level 12 gives 212.
/// </summary>
public class BaseProfile
{
    /// <summary>
    /// Hints that a new profile starts with.
    /// </summary>
    const int StartHint = 3;

    public static readonly BaseProfile Instance = new BaseProfile();

    public int CurrentMode;
    public int CurrentLevel;

    /// <summary>
    /// 1 is open, 0 locked; on a new profile level 1 of each mode is open.
    /// </summary>
    public int GetLevels(int key)
    {
        return PlayerPrefs.GetInt("Level" + key, key < 100 && key % 10 == 1 ? 1 : 0);
    }

    public void SetLevels(int key, int value)
    {
        PlayerPrefs.SetInt("Level" + key, value);
    }

    /// <summary>
    /// The best time as text, empty until a record is saved.
    /// </summary>
    public string GetLevelRecord(int key)
    {
        return PlayerPrefs.GetString("Record" + key, string.Empty);
    }

    public void SetLevelRecord(int key, string value)
    {
        PlayerPrefs.SetString("Record" + key, value);
    }

    public int GetLevelStars(int key)
    {
        return PlayerPrefs.GetInt("Stars" + key, 0);
    }

    public void SetLevelStars(int key, int value)
    {
        PlayerPrefs.SetInt("Stars" + key, value);
    }

    public int ValueHint
    {
        get { return PlayerPrefs.GetInt("Hint", StartHint); }
        set { PlayerPrefs.SetInt("Hint", value); }
    }
}
