/// <summary>
/// What every enemy shares with the cameras and paths that follow it: whether it is on its way out.
/// </summary>
public abstract class CoreEnemy : TrickBehaviour2D
{
    protected bool _isDying;

    /// <summary>
    /// True from the hit that kills the enemy (or from its leaving the board) until it is gone.
    /// </summary>
    public bool Dying()
    {
        return _isDying;
    }
}
