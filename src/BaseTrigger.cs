/*
 * A ball entering this trigger gets its rolling state set from SoundOnlyRolling, and leaving stops
 * its rolling, so the state lasts while the ball stays inside.
 */
using UnityEngine;

public class BaseTrigger : TrickBehaviour2D
{
	public bool SoundOnlyRolling;

	#region methods

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.gameObject.CompareTag("BALL"))
		{
			collider.gameObject.GetComponent<Ball2d>().SetIsRolling(SoundOnlyRolling);
		}
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		if(collider.gameObject.CompareTag("BALL"))
		{
			collider.gameObject.GetComponent<Ball2d>().StopRolling();
		}
	}
	#endregion
}
