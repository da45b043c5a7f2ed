/*
 * Draws a smooth line through this object's transforms. At Start, each transform starts a spline
 * segment sampled at 11 points, and all samples are joined into the LineRenderer.
 * GetComponentsInChildren includes this object's own transform at index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PathLineRenderer : TrickBehaviour2D
{
    #region private properties
    private Transform[] _allChildren;

    private LineRenderer _lineRenderer;
    #endregion

    #region public properties

    public bool IsCircular;

    #endregion

    #region start

    private void Start()
    {
        _allChildren = GetComponentsInChildren<Transform>();
        _lineRenderer = GetComponent<LineRenderer>();

        var pathPoints = new List<Vector3>();
        Vector3[] tempDividedPoints = null;
        var lineVertexCount = 0;

        // Index 0 holds the parent itself. For a circular path it is replaced by the last child,
        // so the first segment starts from the end point.
        if(IsCircular)
            _allChildren[0] = _allChildren[_allChildren.Length - 1];

        for (int i = 0; i < _allChildren.Length; i++)
        {
            tempDividedPoints = GetDividedPoints(i, _allChildren.Length, _allChildren);

            pathPoints.AddRange(tempDividedPoints);
            // Each transform adds 11 vertices, e.g. 5 transforms give 55.
            lineVertexCount += tempDividedPoints.Length;
        }

        _lineRenderer.SetVertexCount(lineVertexCount);
        _lineRenderer.SetPositions(pathPoints.ToArray());
    }
    #endregion

    #region helpers

    private Vector3[] GetDividedPoints(int ind, int count, Transform[] Waypoints)
    {
        // t runs 0, 0.1, … 1.0. After ten float additions t can be slightly above 1, and the 1.001
        // bound still admits that last sample, so exactly 11 points are filled.
        var dividedPoints = new Vector3[11];
        var dividedPoints_CurrentInd = 0;

        // Ends are clamped. E.g. with count 5, ind 0 gives {0,0,1,2} and ind 4 gives {3,4,4,4}.
        var pointsIndex = GetSplinePointIndexes(ind, true, count);

        var p0 = Waypoints[pointsIndex[0]].transform.position;
        var p1 = Waypoints[pointsIndex[1]].transform.position;
        var p2 = Waypoints[pointsIndex[2]].transform.position;
        var p3 = Waypoints[pointsIndex[3]].transform.position;

        for (var t = 0.0f; t <= 1.001f; t += 0.1f)
        {
            dividedPoints[dividedPoints_CurrentInd++] = RoundVector(SplineCurve.GetPoint(p0, p1, p2, p3, t));
        }
        return dividedPoints;
    }

    private int[] GetSplinePointIndexes(int baseInd, bool isForwardDirection, int count)
    {
        var splineFactor = isForwardDirection ? 1 : -1;
        return new int[4] {
				Mathf.Clamp (baseInd - splineFactor, 0, count - 1),
				baseInd,
				Mathf.Clamp (baseInd + splineFactor, 0, count - 1),
				Mathf.Clamp (baseInd + 2*splineFactor, 0, count - 1)
			};
    }

    /// <summary>
    /// Rounds x and y to two decimals. Returning a Vector2 means the stored vertex has z = 0.
    /// </summary>
    private Vector2 RoundVector(Vector2 original)
    {
        var rounded = original;
        rounded.x = (float)Math.Round(rounded.x, 2);
        rounded.y = (float)Math.Round(rounded.y, 2);
        return rounded;
    }

    #endregion

}
