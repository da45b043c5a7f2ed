using System;
using UnityEngine;

/// <summary>
/// A path that enemies are put on and carried along.
/// </summary>
public interface IFollowPath
{
    bool Loop { get; set; }
    float PathDuration { get; set; }
    float PathStartDelay { get; set; }
    bool StartAtRandomPoint { get; set; }
    Action MovementFinishedCallback { get; set; }

    void PutOnPath(GameObject pathWalker, bool orientToPath);
    Transform[] GetPathPoints();
    Vector3[] GetPathPointsAsVector();
    Vector3 GetPathInitialPosition();
}
