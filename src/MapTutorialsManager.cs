/*
 * Decides which map-screen tutorials and story dialog to show from completion flags kept in
 * PlayerPrefs. Awake caches four flags and hides both tutorial objects, Start may open the
 * mission-select tutorial, and the query methods are reached through the static Instance.
 */
using UnityEngine;

public class MapTutorialsManager : TrickBehaviour2D
{

	#region prefab reference-purpose variables.
	public static MapTutorialsManager Instance;

	static bool
	_tutorial1ControlsComplete,
	_tutorial2MissionSelectComplete,
	_tutorial5HealBallComplete,
	_tutorial6PowerUpEquipComplete;

	public GameObject MissionSelectTutorial;
	public GameObject PowerUpEquipTutorial;
	public GameObject FireRobotThanksStoryDialog;

	#endregion




	public override void Awake ()
	{
		base.Awake();
		// A stored value above zero means done; a missing key reads as 0, so on first run every
		// tutorial is pending.
		_tutorial1ControlsComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0 ;
		_tutorial2MissionSelectComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial2_MissionSelectionComplete, 0) > 0; 
		_tutorial5HealBallComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial5_HealBallUsage, 0) > 0; 
		_tutorial6PowerUpEquipComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial6_PowerUpEquip, 0) > 0; 

		MissionSelectTutorial.SetActive(false);
		PowerUpEquipTutorial.SetActive(false);
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// Mission select follows the controls tutorial; the camera is centered on level 2 and
		// scrolling is locked while it shows.
		if(_tutorial1ControlsComplete && !_tutorial2MissionSelectComplete)
		{
			LevelsMap.Instance.CenterCameraOnLevel(2);
			LevelsMap.Instance.MapCamera.IsScrollEnabled = false;
			MissionSelectTutorial.SetActive(true);
		}
	}

	public bool IsTutorial2MissionSelectEnabled()
	{
		return MissionSelectTutorial.activeSelf;
	}

	public bool ShouldEnableMissionExplainTutorial()
	{
		// Read from PlayerPrefs on each call rather than cached in Awake, so a value saved after
		// Awake is seen.
		return PlayerPrefs.GetInt(GlobalDeclarations.Tutorial4_MissionExplainComplete, 0) == 0;
	}

	public bool ShouldEnablePowerUpEquipTutorial()
	{
		if(_tutorial5HealBallComplete && !_tutorial6PowerUpEquipComplete)
			return true;
		return false;
	}

	public bool ShouldEnableFireRobotThanks()
	{
		int maxUnlockedLevel = LevelsMap.GetMaxUnlockedLevel();
		if(maxUnlockedLevel == GlobalDeclarations.FireRobotThanksLevel && PlayerPrefs.GetInt(GlobalDeclarations.Story_FireRobotThanks,0) == 0)
			return true;
		return false;
	}
}
