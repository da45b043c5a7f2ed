/*
 * Rotates a set of path points around a center object once a start delay has passed, and every
 * frame snaps each enemy assigned to a point onto that point's current position. Awake sizes one
 * walker slot per point and starts the delay coroutine that turns rotation on. PutOnPath fills the
 * slots in point order, then reuses slots whose walker is null or Dying(). The IFollowPath members
 * are explicit implementations that read and write the public fields, so inspector values and
 * interface callers share the same storage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

public class CircularPath : TrickBehaviour2D, IFollowPath
{
    #region Interface members

    /// <summary>
    /// Order matters: walker slot i is always paired with PathPoints[i].
    /// </summary>
    public Transform[] PathPoints;

    public bool Loop;
    bool IFollowPath.Loop
    {
        get
        {
            return Loop;
        }
        set
        {
            Loop = value;
        }
    }

    public float PathDuration;
    float IFollowPath.PathDuration
    {
        get
        {
            return PathDuration;
        }
        set
        {
            PathDuration = value;
        }
    }

    public float PathStartDelay;
    float IFollowPath.PathStartDelay
    {
        get
        {
            return PathStartDelay;
        }
        set
        {
            PathStartDelay = value;
        }
    }

    public bool StartAtRandomPoint;
    bool IFollowPath.StartAtRandomPoint
    {
        get
        {
            return StartAtRandomPoint;
        }
        set
        {
            StartAtRandomPoint = value;
        }
    }

    public int StartAtSpecificPoint;

    public Action MovementFinishedCallback;
    Action IFollowPath.MovementFinishedCallback
    {
        get
        {
            return MovementFinishedCallback;
        }
        set
        {
            MovementFinishedCallback = value;
        }
    }
    #endregion

    #region Inspector vars
    /// <summary>
    /// Degrees per second, since it is scaled by Time.deltaTime before RotateAround; a value of 90
    /// gives a quarter turn per second.
    /// </summary>
    public float RotationSpeed;
    public GameObject CenterPoint;
    #endregion

    #region mono behaviours
    public override void Awake()
    {
        base.Awake();
        _currentPosition = 0;
        _enableRotation = false;
        // The slot count is fixed here, so PathPoints must be assigned before Awake, and points
        // added later get no slot.
        _pathWalkersPositions = new BaseEnemy[PathPoints.Count()];

        StartCoroutine(FollowPathIn(PathStartDelay));
    }

    void Update()
    {
        if (!_enableRotation)
        {
            return;
        }
        // Turns this object about the Z axis through CenterPoint's position; the loop below then
        // copies each point's resulting position to its walker.
        transform.RotateAround(CenterPoint.transform.position, Vector3.forward, RotationSpeed * Time.deltaTime);

        for (int i = 0; i < PathPoints.Count(); i++)
        {
            BaseEnemy walker = _pathWalkersPositions[i];
            // A dying walker is no longer moved, but it keeps its slot until PutOnPath replaces
            // it.
            if (walker != null && !walker.Dying())
            {
                walker.transform.position = PathPoints[i].transform.position;
            }
        }
    }
    #endregion

    void OnDrawGizmos()
    {
    }


    #region EnemyStuff
    void IFollowPath.PutOnPath(GameObject pathWalker, bool orientToPath) {
        PutOnPath(pathWalker);
    }

    Transform[] IFollowPath.GetPathPoints() {
        return PathPoints;
    }

    Vector3[] IFollowPath.GetPathPointsAsVector() {
        return PathPoints.Select(t => t.transform.position).ToArray();
    }

    Vector3 IFollowPath.GetPathInitialPosition() {
        // Once every slot has been filled, the next walker goes to the first free slot, as in
        // PutOnPath; with none free, the first point is given.
        int slot = _currentPosition < PathPoints.Count() ? _currentPosition : Array.FindIndex(_pathWalkersPositions, w => w == null || w.Dying());
        return PathPoints[Mathf.Max(slot, 0)].transform.position;
    }

    /// <summary>
    /// The first pass fills slots in order; after that, a new walker takes the first slot holding
    /// null or a Dying() walker. With 3 points and slot 1 dying, a fourth walker lands on
    /// PathPoints[1]; if no slot is free, the walker is given no point.
    /// </summary>
    void PutOnPath(GameObject pathWalker) {
        if (_currentPosition < PathPoints.Count()) {
            _pathWalkersPositions[_currentPosition] = pathWalker.GetComponent<BaseEnemy>();
            // The walker gets the point's position at placement time, and Update moves it only
            // after rotation is enabled.
            _pathWalkersPositions[_currentPosition].SetInitialPosition(PathPoints[_currentPosition].transform.position);
            _currentPosition++;
        } else {
            for (int i = 0; i < PathPoints.Count(); i++) {
                if (_pathWalkersPositions[i] == null || _pathWalkersPositions[i].Dying()) {
                    _pathWalkersPositions[i] = pathWalker.GetComponent<BaseEnemy>();
                    _pathWalkersPositions[i].SetInitialPosition(PathPoints[i].transform.position);
                    return;
                }
            }
        }
    }
    #endregion

    #region Coroutine
    /// <summary>
    /// Only gates Update, so walkers placed during the delay stay where SetInitialPosition put
    /// them.
    /// </summary>
    public IEnumerator FollowPathIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        _enableRotation = true;
    }
    #endregion

    #region Auxiliary variables

    /// <summary>
    /// Slot i holds the walker pinned to PathPoints[i]; null marks a slot that was never filled.
    /// </summary>
    BaseEnemy[] _pathWalkersPositions;

    /// <summary>
    /// Counts the slots filled on the first pass; it only grows, and once it equals the point
    /// count, placement switches to reusing free slots.
    /// </summary>
    int _currentPosition;

    bool _enableRotation;
    #endregion
}
