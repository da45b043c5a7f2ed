using UnityEngine;

/// <summary>
/// A group of shooting targets; while a boss fight is on, the mission goal is the boss.
/// </summary>
public class ShootingTargetGroup : TrickBehaviour2D
{
    public static bool IsFightingBoss;
}
