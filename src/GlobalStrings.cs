/// <summary>
/// Texts shown by the game.
/// </summary>
public static class GlobalStrings
{
    #region Missions

    /// <summary>
    /// In GlobalDeclarations.MissionType order; MakeXPoints takes the target score as {0}.
    /// </summary>
    public static readonly string[] MissionDescription =
    {
        "DEFEAT ALL ENEMIES",
        "COLLECT ALL COINS",
        "MAKE {0} POINTS",
        "DEFEAT THE PINK ENEMIES",
        "COLLECT THE BONUSES"
    };

    public const string MissionCompleteText = "MISSION COMPLETE!";
    public const string ObjectiveCompleteText = "OBJECTIVE COMPLETE: ";
    public const string NextObjectiveText = "NEXT: ";
    public const string OptionalObjectiveText = " (OPTIONAL)";
    public const string GenericGoalText = "DEFEAT THE ENEMIES";
    public const string DefeatWormText = "DEFEAT THE WORM";
    // Takes the base colour as {0}.
    public const string HitTargetsBaseText = "HIT THE {0} TARGETS";
    public const string TapToStartMission = "TAP TO START MISSION";
    // The level-won panel's title; takes the level number as {0}.
    public const string LevelNameText = "LEVEL {0}";

    #endregion

    #region Rewarded video

    public const string FreeGame = "FREE GAME";
    public const string WatchToPlay = "WATCH TO PLAY";
    public const string NoVideoAvailable = "NO VIDEO AVAILABLE";
    public const string ExtraBall = "EXTRA BALL";
    public const string AlreadyWatched = "ALREADY WATCHED";

    #endregion

    #region Purchase results

    public const string CoinsDoubledText = "COINS DOUBLED!";
    public const string ExtraBallAwardedText = "EXTRA BALL AWARDED!";
    public const string CreditsRefilledText = "CREDITS REFILLED!";

    #endregion
}
