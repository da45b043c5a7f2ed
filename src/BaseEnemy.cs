using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A child of an enemy formation: it moves into its slot, then with the block; a ball kills it, a
/// boundary turns the block.
/// </summary>
public class BaseEnemy : CoreEnemy, IFreezeable
{
    #region Inspector
    public int Points = 100;
    public float MoveIntoPositionDuration = 1f;
    public float EntrySpeedFactor = 1f;
    public float DeathDuration = 0.5f;
    public float LeaveBoardDuration = 1f;
    public float SecondShotDelay = 0.3f;
    public GlobalDeclarations.EnemyProjectileType ProjectileType;
    // Shown while the enemy enters, when its group asks for entrance effects.
    public GameObject EntranceEffects;
    // One is picked each time the enemy is enabled, when its group randomizes its enemies.
    public Sprite[] RandomSprites;
    #endregion

    #region Set by the group and the spawn point
    [HideInInspector]
    public EnemyControllerBase MyManager;
    [HideInInspector]
    public bool CountsTowardsWinning;
    [HideInInspector]
    public bool RandomizeWhenEnabled;
    [HideInInspector]
    public bool ActivateEffectsDuringEntrance;
    [HideInInspector]
    public bool LeavesBoardAfterTimeUp;
    [HideInInspector]
    public bool ShootTwice;
    [HideInInspector]
    public float TimeToLeaveBoard;
    [HideInInspector]
    public float EntranceDelay;
    #endregion

    Vector3 _slotOffset;
    Vector3 _velocity;
    bool _inPosition;
    bool _frozen;

    void Start()
    {
        RegisterWithFreezeManager();
    }

    void OnEnable()
    {
        if (RandomizeWhenEnabled)
        {
            Randomize();
        }
    }

    #region Formation

    /// <summary>
    /// The slot is kept relative to the parent, so it follows the block's steps down.
    /// </summary>
    public void SetInitialPosition(Vector3 position)
    {
        _slotOffset = position - ParentPosition();
    }

    public Vector3 GetInitialPosition()
    {
        return ParentPosition() + _slotOffset;
    }

    /// <summary>
    /// Enters after EntranceDelay; blockTime is when the block starts moving, which the
    /// leave-board timer counts from.
    /// </summary>
    public void InitializeFromBlock(float blockTime)
    {
        // The group sets the flag after the first enable, so the first look is picked here.
        if (RandomizeWhenEnabled)
        {
            Randomize();
        }
        _inPosition = false;
        StartCoroutine(MoveIntoPosition());

        if (LeavesBoardAfterTimeUp && TimeToLeaveBoard > 0)
        {
            Invoke("LeaveBoard", blockTime + TimeToLeaveBoard);
        }
    }

    public void SetVelocity(Vector3 velocity)
    {
        _velocity = velocity;
    }

    public void ManualUpdate(Vector3 groupVelocity)
    {
        if (_frozen || _isDying)
        {
            return;
        }
        // The slot travels with the block even while the enemy is still entering, so a
        // replacement sent to it later finds the formation.
        _slotOffset += groupVelocity * Time.deltaTime;
        if (_inPosition)
        {
            transform.position += _velocity * Time.deltaTime;
        }
    }

    public void Shoot()
    {
        DropProjectile();
        if (ShootTwice)
        {
            Invoke("DropProjectile", SecondShotDelay);
        }
    }

    void DropProjectile()
    {
        if (_frozen || _isDying)
        {
            return;
        }
        GameObject projectile = TrickPoolManager.Instance.GetEnemyProjectile(ProjectileType);
        Vector3 position = transform.position;
        position.y -= transform.lossyScale.y * .5f;
        projectile.transform.position = position;
        projectile.SetActive(true);
        EnemyProjectile shot = projectile.GetComponent<EnemyProjectile>();
        shot.rigidbody2D.velocity = new Vector2(0f, -shot.Speed);
    }

    #endregion

    #region Contacts

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnContact(collision.gameObject);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        OnContact(collider.gameObject);
    }

    void OnContact(GameObject other)
    {
        if (_isDying)
        {
            return;
        }
        if (other.CompareTag("BALL"))
        {
            Die(other);
        }
        // Only an enemy moving with the block turns it; one still entering may cross a boundary.
        else if (other.CompareTag("BOUNDARY") && _inPosition && MyManager != null)
        {
            MyManager.ChangeDirection();
        }
    }

    void Die(GameObject ball)
    {
        int points = Points * Ball2d.GlobalScoreMultiplier;

        if (CountsTowardsWinning)
        {
            MissionSystem.KillCount++;
        }

        // Asked once the kill is counted and before the score is, as the prediction expects.
        if (!MissionSystem.KillCamShown && CameraZoom.Instance != null && MissionSystem.WillCompleteMission(points, CountsTowardsWinning))
        {
            MissionSystem.KillCamShown = true;
            // The camera follows the ball, then turns to this enemy once it sees it dying.
            CameraZoom.Instance.enabled = true;
            CameraZoom.Instance.SetZooming(true, ball, GlobalDeclarations.KillCameraDuration, this);
        }

        _isDying = true;
        ScoreManager.Instance.AddScore(points);
        ScoreManager.Instance.ShowScore(points, transform.position);
        LeaveFormation();

        collider2D.enabled = false;
        transform.DOScale(0f, DeathDuration);
        Destroy(gameObject, DeathDuration);
    }

    void LeaveBoard()
    {
        if (_isDying)
        {
            return;
        }
        _isDying = true;
        LeaveFormation();

        collider2D.enabled = false;
        int side = transform.position.x < 0 ? 1 : -1;
        StartCoroutine(HelperMethods.CR_DoMove(transform.position, HelperMethods.GetRandomOutOfBoardPosition(side), LeaveBoardDuration, gameObject, null));
        Destroy(gameObject, LeaveBoardDuration);
    }

    void LeaveFormation()
    {
        CancelInvoke();
        if (MyManager == null)
        {
            return;
        }
        // The replacement is born before the death is counted, so a group with replacements left
        // never reaches zero children.
        MyManager.CloneIfNeeded(this);
        MyManager.NotifyDeath(this);
    }

    #endregion

    #region Helpers

    Vector3 ParentPosition()
    {
        return transform.parent != null ? transform.parent.position : Vector3.zero;
    }

    void Randomize()
    {
        if (RandomSprites != null && RandomSprites.Length > 0 && spriteRenderer != null)
        {
            spriteRenderer.sprite = RandomSprites[Random.Range(0, RandomSprites.Length)];
        }
    }

    IEnumerator MoveIntoPosition()
    {
        yield return new WaitForSeconds(EntranceDelay);

        if (EntranceEffects != null)
        {
            EntranceEffects.SetActive(ActivateEffectsDuringEntrance);
        }
        // E.g. 2 seconds at an entry speed factor of 2 take 1 second, as the group reckons it.
        float duration = MoveIntoPositionDuration / EntrySpeedFactor;
        // A replacement enters while the block moves, so it aims where its slot will be on arrival.
        Vector3 end = GetInitialPosition() + _velocity * duration;
        yield return HelperMethods.CR_DoMove(transform.position, end, duration, gameObject, FinishEntrance);
    }

    void FinishEntrance()
    {
        _inPosition = true;
        if (EntranceEffects != null)
        {
            EntranceEffects.SetActive(false);
        }
    }

    #endregion

    #region IFreezeable

    public void Freeze()
    {
        _frozen = true;
    }

    public void Unfreeze()
    {
        _frozen = false;
    }

    public void RegisterWithFreezeManager()
    {
        FreezeLogic.Instance.RegisterWithFreezeManager(gameObject);
    }

    #endregion
}
