using UnityEngine;

/// <summary>
/// Sits on each level prefab: names the two boards SceneLevelManager loads with it and holds the
/// level's mission settings, which it hands to MissionSystem before starting the mission.
/// </summary>
public class LevelController : TrickBehaviour2D
{
    public static LevelController Instance;

    #region public properties

    public GlobalDeclarations.LevelBoardNames LevelBoardName;
    public GlobalDeclarations.BaseBoardNames BaseBoardName;

    [Header("MISSION")]
    public GlobalDeclarations.MissionType[] Missions;
    public bool[] RequiredObjectives;
    public GlobalDeclarations.VictoryType VictoryType;
    public int TotalEnemies;
    public bool DefeatRemainingEnemies;
    public int TargetScore;

    #endregion

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    /// <summary>
    /// Runs in Start, after MissionSystem.Awake has reset its statics: the boards holding it are
    /// instantiated right after this prefab, in the same SceneLevelManager.Start.
    /// </summary>
    private void Start()
    {
        MissionSystem.Missions = Missions;
        MissionSystem.RequiredObjectives = RequiredObjectives;
        MissionSystem.VictoryType = VictoryType;
        MissionSystem.TotalEnemies = TotalEnemies;
        MissionSystem.DefeatRemainingEnemies = DefeatRemainingEnemies;
        MissionSystem.TargetScore = TargetScore;
        MissionSystem.StartMission();
    }
}
