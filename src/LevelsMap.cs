using UnityEngine;

/// <summary>
/// The level map: its camera, the level points and the highest level unlocked by saved stars.
/// </summary>
public class LevelsMap : TrickBehaviour2D
{
    public static LevelsMap Instance;

    /// <summary>
    /// Set by a level panel when it shows a level.
    /// </summary>
    public static bool IsLevelPanelOpen;

    public MapCamera MapCamera;

    /// <summary>
    /// Level 1 is the first entry.
    /// </summary>
    public Transform[] LevelPoints;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
        IsLevelPanelOpen = false;
    }

    /// <summary>
    /// Levels unlock in order: a level is unlocked once the one before has stars saved, so with
    /// stars on levels 1 and 2 this is 3, and with none it is 1.
    /// </summary>
    public static int GetMaxUnlockedLevel()
    {
        int level = 1;

        while (PlayerPrefsMapProgressManager.StaticLoadLevelStarsCount(level) > 0)
        {
            level++;
        }

        return level;
    }

    public void CenterCameraOnLevel(int level)
    {
        Vector3 position = MapCamera.transform.position;
        position.y = Mathf.Clamp(LevelPoints[level - 1].position.y, MapCamera.MinY, MapCamera.MaxY);
        MapCamera.transform.position = position;
    }
}
