using UnityEngine;

/// <summary>
/// Settings shared by the level's enemies.
/// </summary>
public class EnemyManager : TrickBehaviour2D
{
    public static EnemyManager Instance;

    [Tooltip("Tint of the splatters enemy shots leave")]
    public Color ShotColor = Color.white;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }
}
