/*
 * Runs a block of enemies spawned from child SpawnPointSettings as one unit. After an activation
 * delay it spawns them, optionally hands them to a shared path object, and computes a group
 * velocity that grows as members die; Update passes it to every child each frame, and
 * NotifyVelocityChange pushes it whenever it changes. It also flips direction with a cooldown and
 * an optional downward step, schedules bombing with InvokeRepeating, replaces fallen children from
 * a saved inactive spawn-point copy, responds to FreezeLogic, and destroys itself when no targets
 * remain. _allChildren stays null until InitializeGroup runs, so Update does nothing before then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public sealed class EnemyGroupController : EnemyControllerBase, IFreezeable {

    /// <summary>
    /// Lets OnEnable skip re-arming the bomb schedule before InitializeGroup has set anything up.
    /// </summary>
    bool _initialized = false;
    float _currentSpeed;
    /// <summary>
    /// The longest child entry time plus a minimum; it delays both the start of movement and the
    /// first shot. CloneIfNeeded sets it to 0.
    /// </summary>
    float _timeToMove;
    Vector3 _initialScale;
    int _initialNumberOfTargets;
    int _currentNumberOfTargets;
    /// <summary>
    /// While true, CalculateVelocity returns zero.
    /// </summary>
    bool _stopMovement;
    bool _twoBombs;
    bool _frozen = false;
    bool _canChangeDirection = false;
    bool _isInfiniteGroup = false;
    GameObject _spawnPointCopy;
    List<BaseEnemy> _allChildren;
    GlobalDeclarations.HorizontalDirection _currentDirection;
    bool _isDead = false;
    /// <summary>
    /// Created on first use and shared by every child the group puts on a path.
    /// </summary>
    IFollowPath _instancedFollowPath;

    #region EnemyObjectMethods

    void InitializeGroup() {
        _currentDirection = StartingHorizontalDirection;
        // Movement stays stopped until StartMovementIn clears this after _timeToMove seconds.
        _stopMovement = true;
        _canChangeDirection = true;
        _currentSpeed = InitialSpeed;

        // Must come before the bomb scheduling below, because InitializeChildren computes
        // _timeToMove.
        InitializeChildren();
        RegisterWithFreezeManager();

        if (GameLogic2d.IsShootingEnabled && Shoots) {
            // The first shot waits for the children's entry time plus TimeToFirstShot.
            InvokeRepeating("UpdateBombLogic", TimeToFirstShot + _timeToMove, TimeBetweenShots);
        }
        if (CountsTowardsWinning) {
            MissionSystem.AddToKillAmmountIfNeeded(_initialNumberOfTargets);
            GameLogic2d.Instance.SetPredictCollision(false);
        }

        _initialized = true;
    }

    void Start() {
        Invoke("InitializeGroup", GlobalDeclarations.EnemyActivationDelay);
    }

    void Update() {
        if (_allChildren == null) {
            return;
        }
        for (int i = 0; i < _allChildren.Count; i ++) {
            _allChildren[i].ManualUpdate(CurrentGroupVelocity);
        }
    }

    void OnDisable() {
        CancelInvoke("UpdateBombLogic");
    }

    void OnEnable() {
        if(!_initialized){
            return;
        }
        _canChangeDirection = true;
        // Cancelling first keeps repeated enables from stacking a second repeating schedule.
        CancelInvoke("UpdateBombLogic");
        if (GameLogic2d.IsShootingEnabled && Shoots) {
            // After any clone has set _timeToMove to 0, shooting resumes right away on re-enable.
            InvokeRepeating("UpdateBombLogic", _timeToMove, TimeBetweenShots);
        }
    }

    public void SetInfiniteGroup() {
        // With this count, each kill raises speed by only (MaxSpeed - InitialSpeed) / 99999999,
        // and the target count is far below a quarter of it, so UpdateBombLogic sets _twoBombs on
        // its first call.
        _initialNumberOfTargets = 99999999;
        _isInfiniteGroup = true;
    }

    public override void CloneIfNeeded(BaseEnemy child)
    {
        // Infinite groups always qualify, whatever ReplaceFallenChild says.
        bool resurrectionConditions = (ReplaceFallenChild && ReplacementQuantity > 0) || _isInfiniteGroup;

        bool levelIsOver = MissionSystem.WaitingForRemainingEnemiesToBeDefeated() || MissionSystem.IsMissionAccomplished();
        if (resurrectionConditions && !levelIsOver) {
            GameObject spawnPoint = Instantiate(_spawnPointCopy);
            // The replacement spawns at the fallen child's initial position, so it takes over the
            // same place in the formation.
            spawnPoint.transform.position = child.GetInitialPosition();
            SpawnPointSettings spSettings = spawnPoint.GetComponent<SpawnPointSettings>();
            spSettings.InitialPosition = new Vector3(Random.Range(-25f, 25f), Random.Range(20f, 30f), 0);
            spSettings.IsClone = true;
            spSettings.ActivateEffectsDuringEntrance = ActivateEffectsDuringEntrance;
            spSettings.TimeToLeaveBoard = Random.Range(TimeToLeaveBoardMin, TimeToLeaveBoardMax);
            spSettings.EnemyEntranceDelay = Random.Range(EnemyEntranceDelayMin, EnemyEntranceDelayMax);
            BaseEnemy newInvader = spSettings.SpawnEnemy(transform);
            PutOnPath(newInvader);
            newInvader.RandomizeWhenEnabled = RandomizeEnemies;
            // From now on, OnEnable re-arms bombing with no initial wait.
            _timeToMove = 0;
            NotifyBirth(newInvader);
            Destroy(spawnPoint);

            if (CountsTowardsWinning) {
                MissionSystem.AddToKillAmmountIfNeeded(1);
                GameLogic2d.Instance.SetPredictCollision(false);
            }

            // Also runs for infinite groups, where the count can fall below zero without stopping
            // replacements.
            ReplacementQuantity--;
        }

        // Runs even when nothing was cloned, so the new speed applies to the remaining children.
        CalculateVelocityAndPropagate();
    }

    /// <summary>
    /// CheckIfDeath runs before the recalculation, so once the last target dies _isDead is set and
    /// the final velocity sent out is zero.
    /// </summary>
    public override void NotifyDeath(BaseEnemy child) {
        _allChildren.Remove(child);
        _currentNumberOfTargets--;
        CheckIfDeath();
        CalculateVelocityAndPropagate();
    }

    public void NotifyBirth(BaseEnemy child) {
        _allChildren.Add(child);
        _currentNumberOfTargets++;
        InitializeInvader(child);
        CalculateVelocityAndPropagate();
    }

    public override void ChangeDirection() {
        if (!_canChangeDirection) {
            return;
        }
        _currentDirection = _currentDirection.Equals(GlobalDeclarations.HorizontalDirection.Left) ? GlobalDeclarations.HorizontalDirection.Right : GlobalDeclarations.HorizontalDirection.Left;
        // Blocks further flips until the cooldown ends, so several children reaching an edge
        // together reverse the group only once.
        _canChangeDirection = false;
        CalculateVelocityAndPropagate();

        if (!MovementPadding.y.Equals(0)) {
            float newY = transform.position.y + MovementPadding.y;
            // Example: y 2 with padding -1.5 and minimum 1 gives 0.5, which is clamped to 1.
            if (newY < MinimumYPosition) {
                newY = MinimumYPosition;
            }
            // DoVerticalMovement stops horizontal motion during the 0.2 second move and restores
            // it in FinishMovingCallback.
            DoVerticalMovement(transform.position, new Vector3(transform.position.x + MovementPadding.x, newY, transform.position.z), 0.2f, gameObject);
        }

        StartCoroutine(EnableDirectionChangeIn(GlobalDeclarations.DirectionChangeCooldownTime));
    }

    public void NotifyVelocityChange() {
        foreach (BaseEnemy child in _allChildren) {
            // Children on the Death layer keep their own velocity and are skipped.
            if(child==null || child.gameObject.layer.Equals(UnityConstants.Layers.Death)) {
                continue;
            }
            child.SetVelocity(CurrentGroupVelocity);
        }
    }

    #endregion

    #region Logic

    void InitializeChildren() {
        _allChildren = new List<BaseEnemy>();
        List<SpawnPointSettings> childrenSpawnPoints = gameObject.GetComponentsInChildren<SpawnPointSettings>().ToList();
        foreach (SpawnPointSettings sp in childrenSpawnPoints) {
            sp.ActivateEffectsDuringEntrance = ActivateEffectsDuringEntrance;
            sp.LeavesBoardAfterTimeUp = LeavesBoardAfterTimeUp;
            sp.ShootTwice = ShootTwice;
            sp.TimeToLeaveBoard = Random.Range(TimeToLeaveBoardMin, TimeToLeaveBoardMax);
            sp.EnemyEntranceDelay = Random.Range(EnemyEntranceDelayMin, EnemyEntranceDelayMax);
            BaseEnemy invaderScript = sp.SpawnEnemy(transform);

            // Children go on the path before InitializeInvader runs.
            PutOnPath(invaderScript);

            _allChildren.Add(invaderScript);
            invaderScript.RandomizeWhenEnabled = RandomizeEnemies;
            InitializeInvader(invaderScript);

            // The first spawn point is kept as an inactive template for CloneIfNeeded before every
            // original is destroyed.
            if(ReplaceFallenChild && _spawnPointCopy == null) {
                _spawnPointCopy = Instantiate(sp.gameObject);
                _spawnPointCopy.SetActive(false);
            }
            Destroy(sp.gameObject);
        }
        _initialNumberOfTargets = _allChildren.Count;
        _currentNumberOfTargets = _initialNumberOfTargets;
        _initialScale = transform.localScale;
        CalculateTimeToMove();
        // This is zero, because InitializeGroup has already set _stopMovement.
        CurrentGroupVelocity = CalculateVelocity();
        StartCoroutine(StartMovementIn(_timeToMove));
    }

    void PutOnPath(BaseEnemy enemy) {
        // Without a template, children are not put on any path.
        if(EnemyMovementPathTemplate!=null) {
            if(_instancedFollowPath==null) {
                GameObject pathClone = Instantiate(EnemyMovementPathTemplate);
                pathClone.transform.parent = transform;
                pathClone.transform.localPosition = Vector3.zero;
                pathClone.SetActive(true);
                _instancedFollowPath = pathClone.GetComponent<IFollowPath>();
                _instancedFollowPath.PathDuration = FollowPathDuration;
                _instancedFollowPath.PathStartDelay = FollowPathStartDelay;
            }
            _instancedFollowPath.PutOnPath(enemy.gameObject, false);
        }
    }

    void InitializeInvader(BaseEnemy invaderScript) {
        if (invaderScript == null) {
            return;
        }
        invaderScript.MyManager = this;
        invaderScript.CountsTowardsWinning = CountsTowardsWinning;
        invaderScript.InitializeFromBlock(_timeToMove);
        if (ActivateBlockLevelMovement) {
            invaderScript.SetVelocity(CurrentGroupVelocity);
        }
    }

    void CheckIfDeath() {
        // The mission goal counts as met for infinite groups, or when no targets are left and
        // there are no EnableOnDeath objects.
        bool goalState = _isInfiniteGroup || (_currentNumberOfTargets.Equals(0) && EnableOnDeath.Count().Equals(0));
        MissionSystem.SetGoalState(goalState);
        if(_isInfiniteGroup) {
            return;
        }

        if (_currentNumberOfTargets > 0) {
            return;
        }

        EnableDeathObjects();
        _isDead = true;
        if (_spawnPointCopy != null) {
            Destroy(_spawnPointCopy);
        }

        // The group object is destroyed half a second after its last target dies.
        Destroy(gameObject, 0.5f);
    }

    void EnableDeathObjects() {
        for (int i = 0; i < EnableOnDeath.Count(); i++) {
            GameObject deathReplacement = EnableOnDeath[i];
            if (deathReplacement != null) {
                deathReplacement.SetActive(true);
            }
        }
    }

    Vector3 CalculateVelocity() {
        if (_stopMovement || _isDead || !ActivateBlockLevelMovement)
        {
            return Vector3.zero;
        }

        // Speed rises linearly with the number of deaths. Example: InitialSpeed 2, MaxSpeed 6, 10
        // initial and 6 remaining gives 2 + 0.4 × 4 = 3.6.
        _currentSpeed = InitialSpeed + ((MaxSpeed - InitialSpeed) / _initialNumberOfTargets) * (_initialNumberOfTargets - _currentNumberOfTargets);

        // The direction enum's integer value scales the speed.
        float velocity = ((int)_currentDirection * _currentSpeed);

        return new Vector3(velocity, 0, 0);
    }

    void CalculateVelocityAndPropagate() {
        if (!ActivateBlockLevelMovement) {
            return;
        }

        CurrentGroupVelocity = CalculateVelocity();
        NotifyVelocityChange();
    }

    void CalculateTimeToMove() {
        foreach(BaseEnemy child in _allChildren) {
            BaseEnemy innerEnemyObject = child.gameObject.GetComponent<BaseEnemy>();
            float candidateTime = innerEnemyObject.MoveIntoPositionDuration;
            float entrySpeed = innerEnemyObject.EntrySpeedFactor;

            // A 2 second entry with an EntrySpeedFactor of 2 counts as 1 second.
            candidateTime /= entrySpeed;

            _timeToMove = candidateTime > _timeToMove ? candidateTime : _timeToMove;
        }
        _timeToMove += GlobalDeclarations.MinimumTimeToMove;
    }

    static void MoveTransformsHorizontally(IEnumerable<Transform> transforms, float variationX) {
        foreach(Transform child in transforms.Where(child => child != null)) {
            child.transform.localPosition = new Vector3(child.transform.localPosition.x + variationX, child.transform.localPosition.y, child.transform.localPosition.z);
        }
    }



    #endregion

    #region Helper Methods

    void UpdateBombLogic() {
        if (_frozen) {
            return;
        }
        // Integer division: with 10 initial targets the limit is 2, so double bombs start when one
        // target remains. _twoBombs is never cleared.
        if (_currentNumberOfTargets < _initialNumberOfTargets / 4) {
            _twoBombs = true;
        }

        StartCoroutine(Shoot(0.1f));
        // The second bomb is fired 0.55 seconds after the first.
        if (_twoBombs && EnableDoubleBombsWhenDying) {
            StartCoroutine(Shoot(0.65f));
        }
    }

    void DoVerticalMovement(Vector3 start, Vector3 end, float totalTime, GameObject target) {
        _stopMovement = true;
        CalculateVelocityAndPropagate();
        StartCoroutine(HelperMethods.CR_DoMove(start, end, totalTime, target, FinishMovingCallback));
    }

    void FinishMovingCallback() {
        // If a freeze started during the move, the group stays stopped.
        _stopMovement = _frozen;
        CalculateVelocityAndPropagate();
    }

    #endregion

    #region Coroutines

    IEnumerator Shoot(float delay) {
        yield return new WaitForSeconds(delay);

        if (_allChildren.Count().Equals(0)) {
            yield break;
        }
        if (EveryoneShoots) {
            foreach (BaseEnemy child in _allChildren) {
                try {
                    // Only children whose TimeToLeaveBoard is 0 shoot.
                    if (child.TimeToLeaveBoard.Equals(0)) {
                        child.Shoot();
                    }
                }
                catch {
                    Debug.Log("Probably the invader was destroyed between WaitForSeconds and now");
                }
            }
        }
        else {
            // One random child is picked; if it is not eligible, no bomb is fired this round.
            int randomChild = Random.Range(0, _allChildren.Count());
            try {
                BaseEnemy child = _allChildren[randomChild];
                if (child.TimeToLeaveBoard.Equals(0)) {
                    child.Shoot();
                }
            }
            catch {
                Debug.Log("Probably the invader was destroyed between WaitForSeconds and now");
            }
        }
    }

    IEnumerator EnableDirectionChangeIn(float seconds) {
        yield return new WaitForSeconds(seconds);
        _canChangeDirection = true;
    }

    IEnumerator StartMovementIn(float delay) {
        yield return new WaitForSeconds(delay);
        _stopMovement = false;
        CalculateVelocityAndPropagate();
    }

    #endregion

    #region IFreezeable

    public override void Freeze() {
        _stopMovement = true;
        // Stops UpdateBombLogic from firing. The velocity is not recalculated here.
        _frozen = true;
    }

    public override void Unfreeze() {
        _stopMovement = false;
        _frozen = false;
        // Recomputes the velocity that Update passes on next frame, without calling
        // NotifyVelocityChange.
        CurrentGroupVelocity = CalculateVelocity();
    }

    public override void RegisterWithFreezeManager() {
        FreezeLogic.Instance.RegisterWithFreezeManager(gameObject);
    }


    #endregion
}
