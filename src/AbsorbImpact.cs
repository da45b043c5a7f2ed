/*
 * Caps a colliding ball's speed on each axis so that its bounce stays within the global limits
 * scaled by MaxAllowedVelocityFactor. The cap is applied only when no flipper is assigned or when
 * the assigned flipper reports IsUp.
 */
using UnityEngine;

public class AbsorbImpact : TrickBehaviour2D 
{
	public Flipper2d AssignedToFlipper;

	public bool Disable;
	
	public Vector3 MaxAllowedVelocityFactor = Vector3.one;
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(Disable)
			return;
		
		if(collision.gameObject.CompareTag("BALL"))
		{
			Ball2d ball = collision.gameObject.GetComponent<Ball2d>();
			
			ContactPoint2D firstContact = collision.contacts[0];
			Vector2 originalVelocity = ball.rigidbody2D.velocity;
			Vector2 newVelocity = originalVelocity;
			
			// Each axis keeps its sign and is checked on its own. For example, with a limit of 10,
			// a factor of 0.5 and an x of -8, x becomes -5.
			if(AssignedToFlipper == null || AssignedToFlipper.IsUp())
			{
				// Limit horizontal velocity
				if(System.Math.Abs(originalVelocity.x) > GlobalDeclarations.MaxAllowedBounceVelocityX * MaxAllowedVelocityFactor.x)
				{
					int signum = originalVelocity.x < 0 ? -1 : 1;
					
					newVelocity.x = GlobalDeclarations.MaxAllowedBounceVelocityX * MaxAllowedVelocityFactor.x * signum;
				}
				
				// Limit vertical velocity
				if(System.Math.Abs(originalVelocity.y) > GlobalDeclarations.MaxAllowedBounceVelocityY * MaxAllowedVelocityFactor.y)
				{
					int signum = originalVelocity.y < 0 ? -1 : 1;
					
					newVelocity.y = GlobalDeclarations.MaxAllowedBounceVelocityY * MaxAllowedVelocityFactor.y * signum;
				}
				
				ball.rigidbody2D.velocity = newVelocity;
			}
		}
	}
}
