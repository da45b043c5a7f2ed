/*
 * Shows this sprite, checked every frame, exactly while the shared SaverBall object is active.
 */
using UnityEngine;

public class SaverBallClaw : TrickBehaviour2D
{
	public bool IsRightFlipper;

	#region methods

	void Update()
	{
		spriteRenderer.enabled = PowerPanelController.SaverBall.activeSelf;
	}
	#endregion
}
