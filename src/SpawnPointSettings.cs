using UnityEngine;

/// <summary>
/// A slot of an enemy formation: the enemy it makes takes this point as its place, entering from
/// InitialPosition.
/// </summary>
public class SpawnPointSettings : TrickBehaviour2D
{
    public GameObject EnemyPrefab;
    // Where the enemy appears before moving into this slot, in world space.
    public Vector3 InitialPosition;

    #region Set by the group
    [HideInInspector]
    public bool IsClone;
    [HideInInspector]
    public bool ActivateEffectsDuringEntrance;
    [HideInInspector]
    public bool LeavesBoardAfterTimeUp;
    [HideInInspector]
    public bool ShootTwice;
    [HideInInspector]
    public float TimeToLeaveBoard;
    [HideInInspector]
    public float EnemyEntranceDelay;
    #endregion

    public BaseEnemy SpawnEnemy(Transform parent)
    {
        GameObject enemy = Instantiate(EnemyPrefab);
        enemy.transform.parent = parent;
        enemy.transform.position = InitialPosition;

        BaseEnemy enemyScript = enemy.GetComponent<BaseEnemy>();
        // Set after the parent, so the slot is kept relative to the group.
        enemyScript.SetInitialPosition(transform.position);
        enemyScript.ActivateEffectsDuringEntrance = ActivateEffectsDuringEntrance;
        enemyScript.LeavesBoardAfterTimeUp = LeavesBoardAfterTimeUp;
        enemyScript.ShootTwice = ShootTwice;
        enemyScript.TimeToLeaveBoard = TimeToLeaveBoard;
        enemyScript.EntranceDelay = EnemyEntranceDelay;
        return enemyScript;
    }
}
