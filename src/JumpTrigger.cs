/*
 * When a ball-tagged collider enters, this trigger plays a jump sound and tweens the ball to
 * BallScale × BallScaleDuringJump over 0.2 s. With AutoScaleback set, a coroutine waits 0.25 s and
 * tweens it back to BallScale.
 */
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class JumpTrigger : TrickBehaviour2D
{
    #region public properties

    public bool AutoScaleback;

    public float BallScaleDuringJump = 1f;

    #endregion

    #region mono behaviours

    #region trigger enter

    private void OnTriggerEnter2D(Collider2D collider)
	{
        if(collider.CompareTag("BALL"))
        {
            MusicManager.Instance.PlayBallJump();
            collider.transform.DOScale(GlobalDeclarations.BallScale * BallScaleDuringJump, 0.2f);
            if(AutoScaleback)
                ScaleBack(collider.transform);
        }
	}

    #endregion
    #endregion mono behaviours

    #region helpers

    #region scale back

    /// <summary>
    /// The handle is kept in the inherited _coroutineHandles list. The 0.25 s delay lets the 0.2 s
    /// grow tween finish before shrinking starts.
    /// </summary>
    private void ScaleBack(Transform ballTransform)
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_ScaleBack(0.25f, ballTransform)));
    }

    IEnumerator<float> _ScaleBack(float delay, Transform ballTransform)
    {
        yield return Timing.WaitForSeconds(delay);
        ballTransform.DOScale(GlobalDeclarations.BallScale, 0.2f);
    }
    #endregion

    #endregion

}
