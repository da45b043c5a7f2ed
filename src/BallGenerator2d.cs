using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the balls and keeps the live ones, oldest first; pauses, resumes and slows them all.
/// </summary>
public class BallGenerator2d : TrickBehaviour2D
{
    public static BallGenerator2d Instance;

    #region public properties

    public GameObject BallPrefab;

    [HideInInspector]
    public bool IsMultiBall;

    #endregion

    #region private properties

    private List<Ball2d> _balls = new List<Ball2d>();
    private List<Ball2d> _pausedBalls = new List<Ball2d>();

    #endregion

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    #region spawn & lose

    /// <summary>
    /// A copy of the ball prefab at position, the force given to it as an impulse.
    /// </summary>
    public GameObject SpawnBallAtPosition(Vector3 position, Vector2 force)
    {
        GameObject ball = Instantiate(BallPrefab, position, Quaternion.identity);
        ball.SetActive(true);

        Ball2d ballScript = ball.GetComponent<Ball2d>();
        _balls.Add(ballScript);
        ballScript.rigidbody2D.AddForce(force, ForceMode2D.Impulse);

        return ball;
    }

    /// <summary>
    /// The oldest ball still in play, or null.
    /// </summary>
    public GameObject GetMainBall()
    {
        ForgetDestroyedBalls();

        return _balls.Count > 0 ? _balls[0].gameObject : null;
    }

    /// <summary>
    /// Removes a ball that left the board. Multiball ends when one ball is left; the game is told
    /// when none is.
    /// </summary>
    public void LoseBall(Ball2d ball)
    {
        if (!_balls.Remove(ball))
            return;

        Destroy(ball.gameObject);
        ForgetDestroyedBalls();

        if (_balls.Count <= 1)
            IsMultiBall = false;

        if (_balls.Count == 0)
            GameLogic2d.Instance.BallLost();
    }

    private void ForgetDestroyedBalls()
    {
        _balls.RemoveAll(b => b == null);
    }

    #endregion

    #region pause & slow motion

    /// <summary>
    /// Holds every ball still until ResumeAllBalls.
    /// </summary>
    public void PauseAllBalls()
    {
        ForgetDestroyedBalls();

        foreach (var ball in _balls)
        {
            _pausedBalls.Add(ball);

            ball.rigidbody2D.velocity = Vector2.zero;
            ball.rigidbody2D.isKinematic = true;
        }
    }

    /// <summary>
    /// Lets each held ball move again, from the velocity its callers left it; balls that were not
    /// held are left alone.
    /// </summary>
    public void ResumeAllBalls()
    {
        foreach (var ball in _pausedBalls)
        {
            if (ball == null)
                continue;

            ball.rigidbody2D.isKinematic = false;
        }

        _pausedBalls.Clear();
    }

    public void SetSlowMotionBalls(bool value)
    {
        ForgetDestroyedBalls();

        foreach (var ball in _balls)
        {
            ball.rigidbody2D.interpolation = value ? RigidbodyInterpolation2D.Interpolate : RigidbodyInterpolation2D.None;
        }
    }

    #endregion
}
