/*
 * Sets any ball entering its trigger to 1.1× BallScale over 0.1 s, leaving its layer and sort
 * order alone.
 */
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class RampLanding : TrickBehaviour2D
{
	#region mainBall trigger function

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag.Equals ("BALL")) 
		{
            collider.transform.DOScale(GlobalDeclarations.BallScale * 1.1f, 0.1f);
		}
	}
    #endregion
}
