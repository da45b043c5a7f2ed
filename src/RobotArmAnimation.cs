using UnityEngine;

using System.Collections;

using Com.LuisPedroFonseca.ProCamera2D;

using HedgehogTeam.EasyTouch;

using DG.Tweening;

/// <summary>
/// Touch down starts the charge and lifting that finger fires the ball. The arm then plays its exit
/// clip and deactivates itself.
/// </summary>
public class RobotArmAnimation : TrickBehaviour2D
{
	#region variables

	public GameObject Hand;
	

	public GameObject BallHolder;
	

	public GameObject TopEnergyCharge;
	

	public GameObject BallForceOrigin;
	

	public GameObject ReleaseText;


	public GameObject TouchText;


	[HideInInspector]
	public static System.Action<string> BallChargedCallback;


	[HideInInspector]
	public static System.Action<string> BallLaunchStartedCallback;


	[HideInInspector]
	public static System.Action<string> BallLaunchedCallback;
	

	private bool _isArmEnabled;
	

	private bool _energyChargeInitiated;
	

	private bool _isLaunching;
	

	private Vector3 _initialPosition;
	

	private Vector3 _launchPosition;
	

	private float _maxYDistance;
	

	private int _activatedFingerId;
	

	private AnimationClip _entranceAnimation;
	

	private AnimationClip _exitAnimation;
	

	private ProCamera2D _mainCamera;
	#endregion


	#region methods


	/// <summary>
	/// Awake() is called when the script instance is being loaded.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		_initialPosition = Hand.transform.position;
		
		// This is positive only when TopEnergyCharge sits below the hand's start position, and the
		// launch force divides by it.
		_maxYDistance = _initialPosition.y - TopEnergyCharge.transform.position.y;
		
		// Clip indices follow the controller's clip order: 1 is the entrance and 2 is the exit.
		_entranceAnimation = animator.runtimeAnimatorController.animationClips[1];
		
		_exitAnimation = animator.runtimeAnimatorController.animationClips[2];
		
		_mainCamera = Camera.main.GetComponent<ProCamera2D>();
		
		// The animator stays off until OnEnable, so it cannot move the hand before then.
		animator.enabled = false;
	}

	/// <summary>
	/// This function is called when the object becomes enabled and active.
	/// </summary>
	void OnEnable()
	{
		// Clears a pending EnableArm or launch sequence left from a previous activation.
		CancelInvoke();
		StopAllCoroutines();
		
		_energyChargeInitiated = false;
		_isLaunching = false;
		_isArmEnabled = false;
		
		BallHolder.SetActive(true);
		Hand.transform.position = _initialPosition;
		animator.enabled = true;
		animator.Play(_entranceAnimation.name, 0, 0);
		
		// Touches are ignored until halfway through the entrance clip.
		Invoke("EnableArm", _entranceAnimation.length * 0.5f);
		
		ReleaseText.SetActive(false);
		TouchText.SetActive(true);
		
		// Paired with the removal in OnDisable, so the final SetActive(false) stops touch
		// handling.
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	/// <summary>
	/// This function is called when the behaviour becomes disabled or inactive.
	/// </summary>
	void OnDisable()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	/// <summary>
	/// Enables the arm.
	/// The arm will be ready to launch the ball after the entrance animation.
	/// </summary>
	void EnableArm()
	{
		_isArmEnabled = true;
	}

	/// <summary>
	/// On the touch start event, start the energy charge phase.
	/// </summary>
	void On_TouchStart(Gesture gesture)
	{
		if(_isArmEnabled && !_energyChargeInitiated && !_isLaunching)
		{
			// Only the release of this same finger can launch the ball.
			_activatedFingerId = gesture.fingerIndex;
			
			StartEnergyCharge();
		}
	}

	/// <summary>
	/// On the touch up event, release the ball if the arm has been charged.
	/// </summary>
	void On_TouchUp(Gesture gesture)
	{
		if(_energyChargeInitiated && gesture.fingerIndex == _activatedFingerId && !_isLaunching)
		{
			LaunchBall();
		}
	}

	/// <summary>
	/// Starts the energy charge phase.
	/// The hand is smoothly moved to the height needed for releasing the ball.
	/// </summary>
	void StartEnergyCharge()
	{
		if(animator == null)
			return;
		
		// Callbacks are cleared after firing, so each assignment fires once.
		if(BallChargedCallback != null)
		{
			BallChargedCallback(string.Empty);
			BallChargedCallback = null;
		}
		
		TouchText.SetActive(false);
		ReleaseText.SetActive(true);
		
		// The animator is off here so it does not override the tween on Hand.
		animator.enabled = false;
		_launchPosition = Hand.transform.position;
		
		// Releasing before this 0.4 s tween ends gives a weaker launch.
		Hand.transform.DOMove(TopEnergyCharge.transform.position, 0.4f).SetUpdate(UpdateType.Fixed).SetEase(Ease.Linear);
		
		_energyChargeInitiated = true;
	}

	/// <summary>
	/// Launches the ball from the robotic arm.
	/// </summary>
	void LaunchBall()
	{
		_isLaunching = true;
		
		StartCoroutine(LaunchBallDelayed());
	}

	/// <summary>
	/// Launches the ball with delay.
	/// </summary>
	IEnumerator LaunchBallDelayed()
	{
		if(BallLaunchStartedCallback != null)
		{
			BallLaunchStartedCallback(string.Empty);
			BallLaunchStartedCallback = null;
		}
		
		_isArmEnabled = false;
		_energyChargeInitiated = false;
		
		Vector3 distanceVector = Hand.transform.position - TopEnergyCharge.transform.position;
		Vector3 angleVector = _launchPosition - TopEnergyCharge.transform.position;
		
		// A full charge (hand at TopEnergyCharge) gives 1 and no travel gives 0. The sideways
		// offset of the launch position then subtracts its normalized x. E.g. half charge with x
		// 0.3 gives 0.5 - 0.3 = 0.2, which is raised to the 0.4 floor.
		float yForce = 1 - (distanceVector.y / _maxYDistance);
		yForce -= Mathf.Abs(angleVector.normalized.x);
		yForce = yForce < 0.4f ? 0.4f : yForce;
		
		// Stops the charge tween so it cannot fight the snap back.
		Hand.transform.DOKill();
		Hand.transform.DOMove(_launchPosition, 0.1f).SetUpdate(UpdateType.Fixed).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.1f);
		
		Vector2 forceVector = new Vector2(angleVector.normalized.x * yForce, yForce);
		Vector2 ballForce = forceVector * GlobalDeclarations.MaxBallLauncherForce;
		
		BallGenerator2d.Instance.SpawnBallAtPosition(BallHolder.transform.position, ballForce);
		BallHolder.SetActive(false);
		
		MusicManager.Instance.PlayBallSpawn();
		AnimationsManager.CameraShake(GlobalDeclarations.LargeImpactShake);
		
		yield return new WaitForSeconds(0.1f);
		
		Hand.transform.DOKill();
		
		animator.enabled = true;
		
		animator.Play(_exitAnimation.name, 0, 0);
		yield return new WaitForSeconds(_exitAnimation.length * 0.8f);
		
		if(BallLaunchedCallback != null)
		{
			BallLaunchedCallback(string.Empty);
			BallLaunchedCallback = null;
		}
		
		gameObject.SetActive(false);
	}
	#endregion
}
