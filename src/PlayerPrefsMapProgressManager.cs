/*
 * Level progress is stored as PlayerPrefs integers keyed by level number. The IMapProgressManager
 * methods and the static star methods build the same key, so both paths read and write one value.
 * Every save calls PlayerPrefs.Save straight away, so the value is written out then rather than
 * later.
 */
using UnityEngine;

/// <summary>
/// Keeps each level's stars and best score in PlayerPrefs, under "Level{n}Stars" and
/// "Level{n}Score"; a level never played reads 0.
/// </summary>
public class PlayerPrefsMapProgressManager : IMapProgressManager
{
    private const string StarsKeyFormat = "Level{0}Stars";
    private const string ScoreKeyFormat = "Level{0}Score";

    #region static access

    public static int StaticLoadLevelStarsCount(int level)
    {
        return PlayerPrefs.GetInt(string.Format(StarsKeyFormat, level), 0);
    }

    /// <summary>
    /// The count is stored as given, with no range check, and replaces any earlier value.
    /// </summary>
    public static void StaticSaveLevelStarsCount(int level, int starsCount)
    {
        PlayerPrefs.SetInt(string.Format(StarsKeyFormat, level), starsCount);
        PlayerPrefs.Save();
    }

    #endregion

    #region IMapProgressManager

    public int LoadLevelStarsCount(int level)
    {
        return StaticLoadLevelStarsCount(level);
    }

    public void SaveLevelStarsCount(int level, int starsCount)
    {
        StaticSaveLevelStarsCount(level, starsCount);
    }

    public int LoadLevelScore(int level)
    {
        return PlayerPrefs.GetInt(string.Format(ScoreKeyFormat, level), 0);
    }

    public void SaveLevelScore(int level, int score)
    {
        PlayerPrefs.SetInt(string.Format(ScoreKeyFormat, level), score);
        PlayerPrefs.Save();
    }

    #endregion
}
