/*
 * After DelayStartSeconds, in a Timing coroutine whose handle is kept in the inherited
 * _coroutineHandles list, the transform gets one scale punch of PunchAmount on every axis, with
 * vibrato 4 and elasticity 0.4.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using MovementEffects;

public class AppearWithPunch : TrickBehaviour2D
{
	public float PunchAmount;
	public float LerpDuration;
	public float DelayStartSeconds;

	private void Start()
	{
		_coroutineHandles.Add(Timing.RunCoroutine(_DelayStart(DelayStartSeconds)));
	}

	private IEnumerator<float> _DelayStart(float seconds)
	{
		yield return Timing.WaitForSeconds(DelayStartSeconds);
		PunchScale();
	}

	private void PunchScale()
	{
		transform.DOPunchScale(Vector3.one*PunchAmount, LerpDuration, 4, 0.4f);		
	}
}
