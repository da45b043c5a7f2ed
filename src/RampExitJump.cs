/*
 * Grows any ball entering its trigger to 1.3× BallScale over 0.1 s, without changing its layer or
 * sort order.
 */
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class RampExitJump : TrickBehaviour2D
{
	#region mainBall trigger function

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag.Equals ("BALL")) 
		{
            collider.transform.DOScale(GlobalDeclarations.BallScale * 1.3f, 0.1f);
		}
	}
    #endregion
}
