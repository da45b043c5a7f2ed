using DG.Tweening;
using UnityEngine;

/// <summary>
/// A flipper turning about its own position between DownAngle and UpAngle. While it goes up it
/// pushes a ball that hits it, wider but weaker the nearer the hit is to its tip.
/// </summary>
public class Flipper2d : TrickBehaviour2D
{
    #region public properties

    public bool IsRightFlipper;

    // The far end of the flipper; the pivot is this object's own position.
    public Transform FlipperTip;

    public float DownAngle = -30f;
    public float UpAngle = 30f;
    public float MoveUpDuration = 0.05f;
    public float MoveDownDuration = 0.1f;

    #endregion

    #region private properties

    private bool _isUp;
    private bool _isGoingUp;

    #endregion

    #region move up / down

    public bool IsUp()
    {
        return _isUp;
    }

    public void MoveUp()
    {
        if (_isUp)
            return;

        _isUp = true;
        _isGoingUp = true;
        transform.DOKill();
        transform.DORotate(new Vector3(0, 0, UpAngle), MoveUpDuration).OnComplete(() => _isGoingUp = false);
    }

    public void MoveDown()
    {
        if (!_isUp)
            return;

        _isUp = false;
        _isGoingUp = false;
        transform.DOKill();
        transform.DORotate(new Vector3(0, 0, DownAngle), MoveDownDuration);
    }

    #endregion

    #region ball push

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!_isGoingUp || !collision.gameObject.CompareTag("BALL"))
            return;

        Rigidbody2D ballBody = collision.gameObject.GetComponent<Rigidbody2D>();

        // 0 at the pivot, 1 at the tip; the setting's power weighs the push on each axis.
        float percentage = HelperMethods.GetInterpolatedPercentage(transform.position, FlipperTip.position, collision.contacts[0].point);
        FlipperSetting setting = HelperMethods.CalculateFlipperSetting(percentage);
        float angle = HelperMethods.CalculateInterpolationAngle(percentage);
        Vector2 force = HelperMethods.ConvertAngleIntoForceVector(angle, percentage);
        force = new Vector2(force.x * setting.Power.x, force.y * setting.Power.y);

        // The push is kept between MinBallForceScale and the whole of BallVelocityAtMaxForce.
        float scale = HelperMethods.ConvertForceMagnitudeToScale(force.magnitude);
        force = force.normalized * GlobalDeclarations.BallVelocityAtMaxForce * scale;

        // A left flipper sends the ball to the right, a right one to the left.
        if (IsRightFlipper)
            force.x = -force.x;

        ballBody.velocity = Vector2.zero;
        ballBody.AddForce(force, ForceMode2D.Impulse);
    }

    #endregion
}
