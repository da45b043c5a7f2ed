/*
 * Bobs the object between two offsets from where it stands after DelayStartSeconds. The object
 * first jumps to the start offset, then linear DOTween moves alternate between the start and end
 * offsets, each taking half of LerpDuration. MEC coroutines drive the timing, and their handles go
 * into the base class list so OnDestroy can kill them.
 */
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class PositionLerp : TrickBehaviour2D
{
	public Vector3 StartVariation;
	public Vector3 EndVariation;
	public float LerpDuration;
	public float DelayStartSeconds;

	Vector3 _initialPosition;

	void Start()
	{
		_coroutineHandles.Add(Timing.RunCoroutine(_DelayStart(DelayStartSeconds)));
	}

	IEnumerator<float> _DelayStart(float seconds)
	{
		yield return Timing.WaitForSeconds(DelayStartSeconds);
		_initialPosition = transform.position;

		transform.position = transform.position + StartVariation;
		_coroutineHandles.Add(Timing.RunCoroutine(_LerpPosition()));
	}

	IEnumerator<float> _LerpPosition() {
		
		// On the first cycle the object is already at the start offset, so this half only holds it
		// in place.
		transform.DOMove(_initialPosition + StartVariation, LerpDuration/2).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds(LerpDuration/2);

		transform.DOMove(_initialPosition + EndVariation, LerpDuration/2).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds(LerpDuration/2);

		// Restarts the cycle forever, adding one more handle on every pass.
		_coroutineHandles.Add(Timing.RunCoroutine(_LerpPosition()));
	}
}
