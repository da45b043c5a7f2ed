/*
 * Counts tagged balls inside trigger areas, and whether any ball is inside, in static fields
 * shared by every instance.
 */
using UnityEngine;

public class BallInAreaTrigger : TrickBehaviour2D
{
	#region variables

	public static bool IsBallInArea;
	
	public static int NumberOfBallsInArea;
	#endregion
	
	#region methods

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.CompareTag("BALL"))
		{
			NumberOfBallsInArea++;
			IsBallInArea = true;
			
			return;
		}
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		if(collider.CompareTag("BALL"))
		{
			NumberOfBallsInArea--;
			
			// The count never goes below zero, so an extra exit still leaves the area marked
			// empty.
			if(NumberOfBallsInArea < 0)
				NumberOfBallsInArea = 0;
			
			if(NumberOfBallsInArea.Equals(0))
				IsBallInArea = false;
			
			return;
		}
	}
	#endregion
}
