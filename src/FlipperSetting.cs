using UnityEngine;

/// <summary>
/// The push a flipper gives at one point along its length: Percentage is that point (0 at the
/// pivot, 1 at the tip), Angle the launch angle in degrees and Power the force on each axis.
/// </summary>
public class FlipperSetting
{
    public float Percentage;
    public float Angle;
    public Vector2 Power;
}
