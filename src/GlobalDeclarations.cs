/*
 * Gathers the game's shared enums, resource folder names, PlayerPrefs keys and tuning constants
 * for the board, flippers and enemies in one static class. Some enum orders carry meaning
 * elsewhere. MissionType indexes GlobalStrings.MissionDescription, and HorizontalDirection's
 * values are signs. Reordering or renumbering them changes behaviour in other scripts.
 * FlipperSettings is a lookup table of the push a flipper gives at points along its length.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Constants, enums and tables shared by the whole game.
/// </summary>
public static class GlobalDeclarations
{
    #region Enums

    /// <summary>
    /// NormalBall stands for an empty power-up slot.
    /// </summary>
    public enum PowerUps
    {
        /// <summary>
        /// Its value 0 is also the default InventoryManager passes to GetInt for an unset slot, so
        /// a slot never set reads as empty.
        /// </summary>
        NormalBall,
        SaverBall,
        IceBall
    }

    /// <summary>
    /// The value is the sign of the horizontal velocity.
    /// </summary>
    public enum HorizontalDirection
    {
        /// <summary>
        /// Casting to int gives the sign directly: a speed of 2 moving Left becomes a velocity of
        /// -2.
        /// </summary>
        Left = -1,
        Right = 1
    }

    /// <summary>
    /// The order indexes GlobalStrings.MissionDescription.
    /// </summary>
    public enum MissionType
    {
        /// <summary>
        /// Default matches the first description. New missions must be appended in step with
        /// GlobalStrings.MissionDescription to keep the indexes aligned.
        /// </summary>
        Default,
        CollectAllCoins,
        /// <summary>
        /// Its description takes the target score as {0}, so a TargetScore of 5000 reads MAKE 5000
        /// POINTS.
        /// </summary>
        MakeXPoints,
        DefeatPinkEnemies,
        CollectBonuses
    }

    public enum PopUpType
    {
        Default,
        LevelWon
    }

    /// <summary>
    /// GameLogic2d starts each level in Game and handles lost balls only in that state. Once
    /// MissionComplete is set, a second completion call returns at once.
    /// </summary>
    public enum STATE
    {
        Game,
        GameOver,
        MissionComplete
    }

    public enum VictoryType
    {
        Default,
        KillAmmount
    }

    public enum EnemyColor
    {
        Green,
        Yellow,
        Red,
        Blue
    }

    public enum EnemyProjectileType
    {
        Bomb,
        Laser
    }

    public enum InvaderType
    {
        Other
    }

    public enum LeaderboardType
    {
        Alltime,
        Monthly,
        Weekly
    }

    public enum PurchaseType
    {
        PowerUpRefill
    }

    public enum PurchaseResult
    {
        RewardDuplicated,
        ExtraBallAwarded,
        CreditsRefillVideo,
        CreditsRefillSocial
    }

    public enum AdNetworks
    {
        Admob,
        Chartboost
    }

    public enum LevelBoardNames
    {
        PinballCadetBoard
    }

    public enum BaseBoardNames
    {
        PinballCadetBase
    }

    public static class SortingLayerName
    {
        /// <summary>
        /// Must match a sorting layer defined in the project's settings exactly, case included.
        /// </summary>
        public const string Interactive = "Interactive";
    }

    #endregion

    #region Resources and links

    public const string LevelResourcesFolder = "Levels";
    public const string BoardBaseFolder = "BaseBoards";
    public const string BoardResourcesFolder = "Boards";

    // Placeholders: the real addresses are not part of these scripts.
    public const string KickstarterURL = "https://example.com/kickstarter";
    public const string TrickFacebookPageId = "0";
    public const string SolbeTeckFacebookPageId = "0";

    public static readonly AdNetworks SelectedAdNetwork = AdNetworks.Admob;
    public const string AdMobRewardedVideoUnitId = "rewarded-video-unit-placeholder";

    #endregion

    #region PlayerPrefs keys

    /// <summary>
    /// Changing one of these key strings means flags saved under the old key are no longer found.
    /// </summary>
    public const string Tutorial1_ControlsComplete = "Tutorial1_ControlsComplete";
    public const string Tutorial2_MissionSelectionComplete = "Tutorial2_MissionSelectionComplete";
    public const string Tutorial4_MissionExplainComplete = "Tutorial4_MissionExplainComplete";
    public const string Tutorial5_HealBallUsage = "Tutorial5_HealBallUsage";
    public const string Tutorial6_PowerUpEquip = "Tutorial6_PowerUpEquip";
    public const string Story_FireRobotThanks = "Story_FireRobotThanks";

    #endregion

    #region Board

    public const float BallScale = 1f;
    public const float MaxBallLauncherForce = 25f;
    public const float MaxAllowedBounceVelocityX = 15f;
    public const float MaxAllowedBounceVelocityY = 20f;
    public const int FireRobotThanksLevel = 5;

    /// <summary>
    /// A red coin is worth five base coins.
    /// </summary>
    public const int BaseCoinValue = 1;
    public const int RedCoinValue = 5;
    public const float CoinTowardsUIDuration = 0.5f;
    public const int CoinTowardsUIOrder = 100;
    public const float MinCoinDistance = 0.5f;
    public const float MaxCoinDistance = 1.5f;
    public const float EnergyFirstTimeDelay = 0.5f;
    public static readonly Color RedCoinParticles = new Color(1f, 0.2f, 0.2f, 1f);
    public static readonly Color YellowCoinParticles = new Color(1f, 0.85f, 0.2f, 1f);

    public const int RampScore = 500;
    public const int SpitScore = 100;
    public const int InteractableGroupScore = 1000;
    // Kills from 2^n up to 2^(n+1) - 1 give a multiplier of n.
    public const float ScoreMultiplierLogarithmicBase = 2f;

    public const float SmallImpactShake = 0.1f;
    public const float LargeImpactShake = 0.3f;
    public const float KillCamShake = 0.5f;
    public const float MultiBallOrthoSize = 12f;

    public const float BaseSaverBallDuration = 10f;
    public const float SaverBallDurationUpgradePerLevel = 2f;
    public const float BaseFreezeDuration = 5f;
    public const float FreezeBallDurationUpgradePerLevel = 1f;
    public const float FreezeCountdown = 10f;

    #endregion

    #region Flippers

    /// <summary>
    /// These are the launch angles of the pivot and tip entries in FlipperSettings below.
    /// </summary>
    public const float AngleAtTop = 0f;
    public const float AngleAtTip = 45f;
    public const float MaxHorizontalFlipperForceFactor = 0.5f;
    /// <summary>
    /// Flipper2d scales the normalized push to this velocity times a factor no lower than
    /// MinBallForceScale. The push therefore ranges from 0.3 x 30 = 9 up to 30.
    /// </summary>
    public const float BallVelocityAtMaxForce = 30f;
    public const float MinBallForceScale = 0.3f;
    public static readonly Vector2 FlipperDefaultForce = new Vector2(12f, 24f);
    public static readonly Vector2 ForceDampeningAtTop = new Vector2(0f, 0.5f);

    /// <summary>
    /// Keyed by the hit point along the flipper, in ascending order (HelperMethods relies on it).
    /// </summary>
    public static readonly Dictionary<float, FlipperSetting> FlipperSettings = new Dictionary<float, FlipperSetting>
    {
        { 0f, new FlipperSetting { Percentage = 0f, Angle = AngleAtTop, Power = new Vector2(0.2f, 1f) } },
        { 0.5f, new FlipperSetting { Percentage = 0.5f, Angle = 20f, Power = new Vector2(0.5f, 0.9f) } },
        { 1f, new FlipperSetting { Percentage = 1f, Angle = AngleAtTip, Power = new Vector2(0.8f, 0.7f) } }
    };

    #endregion

    #region Enemies

    public const float EnemyActivationDelay = 1f;
    public const float DirectionChangeCooldownTime = 0.5f;
    public const float MinimumTimeToMove = 0.5f;
    public const int EnemyShotLife = 3;
    public static readonly Vector3 EnemyProjectileForceVector = new Vector3(300f, 300f, 0f);
    public const float LaserSplatFadeDuration = 2f;
    public const float TargetLockTime = 0.5f;

    public const float KillCameraDuration = 1f;
    public const float KillCameraEaseOutDuration = 0.5f;
    public const float KillCameraTimeScale = 0.2f;

    #endregion
}
