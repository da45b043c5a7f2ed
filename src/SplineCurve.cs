/*
 * Cubic curve through four stored control points. The curve runs from the second point at t = 0 to
 * the third point at t = 1, with the first and fourth points shaping the ends.
 */
using UnityEngine;

public class SplineCurve
{
    private readonly Vector2[] _points;

    public SplineCurve()
    {
        _points = new Vector2[4];
    }

    public void ApplyPoints(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        _points[0] = p1;
        _points[1] = p2;
        _points[2] = p3;
        _points[3] = p4;
    }

    public Vector2 GetPoint(float t)
    {
        return GetPoint(_points[0], _points[1], _points[2], _points[3], t);
    }

    public static Vector2 GetPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d, float t)
    {
        // Uniform Catmull-Rom form. At t = 0 it gives 0.5 * 2b = b. At t = 1 the a, b and d terms
        // cancel and leave 0.5 * 2c = c.
        return 0.5f * ((-a + 3*b - 3*c + d) * (t*t*t)
                       + (2*a - 5*b + 4*c - d) * (t*t)
                       + (-a + c) * t
                       + 2*b);
    }

}
