/*
 * Restores the collider of any tagged ball that enters this trigger, through
 * Ball2d.RestoreCollider.
 */
using UnityEngine;

public class BallInGameTrigger : TrickBehaviour2D
{
	#region methods
	
	void OnTriggerEnter2D(Collider2D c)
	{
		RestoreBallCollider(c);
	}
	
	void RestoreBallCollider(Collider2D c)
	{
		if(c.gameObject.CompareTag("BALL"))
			c.gameObject.GetComponent<Ball2d>().RestoreCollider();
	}
	#endregion
}
