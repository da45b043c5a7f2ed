/*
 * Registers its root and its child SaverBall with PowerPanelController on load, then hides itself.
 * Each enable replays clip 0 and, unless the game has infinite balls, starts a timer. That timer
 * plays clip 1 during the last second and then hides both the child and the root. FastDisable
 * plays clip 1 and hides both after half a second of real time.
 */
using MovementEffects;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaverBall : TrickBehaviour2D
{
	#region variables
	
	private bool _initialized;

	public static float Duration;
	#endregion

	#region methods

	/// <summary>
	/// Awake() is called when the script instance is being loaded.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		PowerPanelController.SaverBallRoot = gameObject;
		
		PowerPanelController.SaverBall = transform.Find("SaverBall").gameObject;
		
		_initialized = true;
		
		PowerPanelController.SaverBall.SetActive(false);
		
		gameObject.SetActive(false);
		
		// Duration grows with each upgrade level above 1. Level 1 gives the base duration, and
		// level 3 adds two upgrade steps.
		Duration = GlobalDeclarations.BaseSaverBallDuration + GlobalDeclarations.SaverBallDurationUpgradePerLevel * (InventoryManager.GetDurationUpgradeLevel(GlobalDeclarations.PowerUps.SaverBall) - 1);
	}
	
	void OnEnable()
	{
		if(!_initialized)
			return;
		
		// Both coroutine systems are stopped so that an earlier timer does not keep running after
		// a re-enable.
		StopAllCoroutines();
		StopMyCoroutines();
		animator.Play (animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
		
		if(!GameLogic2d.Instance.InfiniteBalls)
		{
			_coroutineHandles.Add(Timing.RunCoroutine(_DisableIn(Duration)));
		}
	}

	public void FastDisable()
	{
		StartCoroutine(FastDisableInternal());
	}
	
	IEnumerator FastDisableInternal()
	{
		animator.Play (animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
		
		yield return new WaitForSecondsRealtime(0.5f);
		
		PowerPanelController.SaverBall.SetActive(false);
		gameObject.SetActive(false);
	}
	
	IEnumerator<float> _DisableIn(float delay)
	{
		yield return Timing.WaitForSeconds(delay - 1);
		
		animator.Play (animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
		
		yield return Timing.WaitForSeconds(1);
		
		PowerPanelController.SaverBall.SetActive(false);
		gameObject.SetActive(false);
	}
	#endregion
}
