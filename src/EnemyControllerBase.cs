/*
 * Holds the inspector settings by which an enemy formation moves, shoots, enters, leaves and
 * replaces its children. It also declares the calls its BaseEnemy children make on it: cloning, a
 * death notice and a turn at a boundary. Concrete subclasses supply those calls and the freeze
 * behaviour IFreezeable requires, including registering with the freeze manager.
 */
using UnityEngine;

/// <summary>
/// The settings of an enemy formation and the calls its children make on it.
/// </summary>
public abstract class EnemyControllerBase : TrickBehaviour2D, IFreezeable
{
    #region Movement
    public float InitialSpeed = 2f;
    public float MaxSpeed = 6f;
    public GlobalDeclarations.HorizontalDirection StartingHorizontalDirection = GlobalDeclarations.HorizontalDirection.Right;
    public bool ActivateBlockLevelMovement = true;
    // Added to the block's position on each turn at a boundary; y is the step down.
    public Vector2 MovementPadding;
    public float MinimumYPosition;
    public GameObject EnemyMovementPathTemplate;
    public float FollowPathDuration;
    public float FollowPathStartDelay;

    [HideInInspector]
    public Vector3 CurrentGroupVelocity;
    #endregion

    #region Shooting
    public bool Shoots;
    public float TimeToFirstShot = 2f;
    public float TimeBetweenShots = 3f;
    public bool EveryoneShoots;
    public bool EnableDoubleBombsWhenDying;
    public bool ShootTwice;
    #endregion

    #region Children
    public bool CountsTowardsWinning = true;
    public bool ReplaceFallenChild;
    public int ReplacementQuantity;
    public bool RandomizeEnemies;
    public bool ActivateEffectsDuringEntrance;
    public bool LeavesBoardAfterTimeUp;
    public float TimeToLeaveBoardMin;
    public float TimeToLeaveBoardMax;
    public float EnemyEntranceDelayMin;
    public float EnemyEntranceDelayMax;
    /// <summary>
    /// Starts as an empty array rather than null, so a loop over it does nothing when none are
    /// assigned in the inspector.
    /// </summary>
    public GameObject[] EnableOnDeath = new GameObject[0];
    #endregion

    #region Children calls
    public abstract void CloneIfNeeded(BaseEnemy child);
    public abstract void NotifyDeath(BaseEnemy child);
    public abstract void ChangeDirection();
    #endregion

    #region IFreezeable
    /// <summary>
    /// Kept abstract so each concrete formation supplies its own freeze handling for IFreezeable.
    /// </summary>
    public abstract void Freeze();
    public abstract void Unfreeze();
    public abstract void RegisterWithFreezeManager();
    #endregion
}
