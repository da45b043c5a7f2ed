/*
 * Plays a one-shot animation each time the object is enabled, then deactivates the object after
 * the length of its first animation clip.
 */
using System.Collections.Generic;

using MovementEffects;

public class AnimatedTrailParticle : TrickBehaviour2D
{
	#region variables

	private string _animationName;

	private float _animationDuration;

	private bool _initialized;
	#endregion

	#region methods

	public override void Awake()
	{
		base.Awake();

		_animationName = animator.runtimeAnimatorController.animationClips[0].name;
		_animationDuration = animator.runtimeAnimatorController.animationClips[0].length;

		_initialized = true;
	}

	void OnEnable()
	{
		// Before Awake has cached the clip name and length, there is nothing to play or time.
		if(!_initialized)
			return;

		animator.Play(_animationName, 0, 0);
		
		_coroutineHandles.Add(Timing.RunCoroutine(_DisableIn(_animationDuration)));
	}
	
	IEnumerator<float> _DisableIn(float delay)
	{
		yield return Timing.WaitForSeconds(delay);
		
		// The object may have been destroyed during the wait, and in that case deactivation is
		// skipped.
		if(gameObject != null)
			gameObject.SetActive(false);
	}
	#endregion
}
