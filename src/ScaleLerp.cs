/*
 * After DelayStartSeconds, animates the scale from ScaleFrom back to the scale set in the scene
 * over LerpDuration, and repeats when Loop is set.
 */
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class ScaleLerp : TrickBehaviour2D
{
	public Vector3 ScaleFrom;
	public float LerpDuration;
	public float DelayStartSeconds;
	public bool Loop;

	void Start()
	{
		_coroutineHandles.Add(Timing.RunCoroutine(_DelayStart(DelayStartSeconds)));
	}

	IEnumerator<float> _DelayStart(float seconds)
	{
		yield return Timing.WaitForSeconds(DelayStartSeconds);
		_coroutineHandles.Add(Timing.RunCoroutine(_LerpScale()));
	}

	IEnumerator<float> _LerpScale()
	{
		// From() makes ScaleFrom the start value and the current scale the end value.
		transform.DOScale(ScaleFrom, LerpDuration).From();
		yield return Timing.WaitForSeconds(LerpDuration);

		if (Loop)
			_coroutineHandles.Add(Timing.RunCoroutine(_LerpScale()));
	}
}
