/*
 * Makes the sprite pulse between two colours: from Start, every LerpDuration seconds a colour
 * tween of that length heads to the other end, MinColor first.
 */
using UnityEngine;
using DG.Tweening;

public class AlphaLerp : TrickBehaviour2D
{
	public float LerpDuration;
	public Color MinColor;
	public Color MaxColor;

	private bool _toMin;

	void Start () {
		_toMin = true;
		
		InvokeRepeating("DoLerp", 0f, LerpDuration);
	}

	private void DoLerp()
	{
		Color toColor = _toMin ? MinColor : MaxColor;
		_toMin = !_toMin;
		spriteRenderer.DOColor(toColor, LerpDuration);
	}
}
