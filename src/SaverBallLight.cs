/*
 * Shows this sprite, checked every frame, only while the screen side matching IsRightFlipper is
 * pressed.
 */
using UnityEngine;

public class SaverBallLight : TrickBehaviour2D
{
	public bool IsRightFlipper;

	#region methods

	void Update()
	{
		spriteRenderer.enabled = ((IsRightFlipper && TapInput.Instance.IsRightScreenPressed) || (!IsRightFlipper && TapInput.Instance.IsLeftScreenPressed));
	}
	#endregion
}
