using System.Collections;
using UnityEngine;

/// <summary>
/// The game's state and its balls: a lost ball brings the launcher back while balls remain, the
/// last one ends the game; a completed mission saves the result and opens the level-won panel.
/// </summary>
public class GameLogic2d : TrickBehaviour2D
{
    public static GameLogic2d Instance;

    #region public properties

    public static bool InvincibilityActivated;
    public static bool IsShootingEnabled;
    public static bool AreFlippersDisabled;

    [HideInInspector]
    public GlobalDeclarations.STATE State;

    /// <summary>
    /// Balls for the level, the one in play included.
    /// </summary>
    public int Balls = 3;
    public bool InfiniteBalls;

    // The ball launcher (RobotArmAnimation), turned on for each new ball.
    public GameObject BallLauncher;

    // Real seconds between the mission's end and the level-won panel.
    public float LevelWonPanelDelay = 2f;

    /// <summary>
    /// Whether a coming hit may be predicted to end the level; turned off while enemies are added.
    /// </summary>
    [HideInInspector]
    public bool PredictCollision;

    #endregion

    private int _remainingBalls;

    public override void Awake()
    {
        base.Awake();

        Instance = this;

        // Statics outlive the scene, so each level starts from these.
        InvincibilityActivated = false;
        IsShootingEnabled = true;
        AreFlippersDisabled = false;

        State = GlobalDeclarations.STATE.Game;
        _remainingBalls = Balls;
    }

    #region balls

    public int GetRemainingBalls()
    {
        return _remainingBalls;
    }

    /// <summary>
    /// Called when the last ball in play is lost.
    /// </summary>
    public void BallLost()
    {
        if (!State.Equals(GlobalDeclarations.STATE.Game))
            return;

        if (!InfiniteBalls)
            _remainingBalls--;

        if (_remainingBalls > 0)
        {
            BallLauncher.SetActive(true);
        }
        else
        {
            State = GlobalDeclarations.STATE.GameOver;
            MenuLogic2d.Instance.OpenLostGamePopUp();
        }
    }

    public void ContinueWithExtraBalls(int extraBalls)
    {
        _remainingBalls += extraBalls;
        State = GlobalDeclarations.STATE.Game;

        MenuLogic2d.Instance.CloseLostGamePopUp();
        BallLauncher.SetActive(true);
    }

    #endregion

    public void SetPredictCollision(bool value)
    {
        PredictCollision = value;
    }

    #region mission complete

    /// <summary>
    /// Stops play and saves the stars and score at once; the level-won panel opens a little later,
    /// once the kill camera has ended.
    /// </summary>
    public void StartMissionCompleteProcess()
    {
        if (State.Equals(GlobalDeclarations.STATE.MissionComplete))
            return;

        State = GlobalDeclarations.STATE.MissionComplete;

        int stars = MissionSystem.GetStarNumber();
        int score = ScoreManager.Instance.GetCurrentScore();
        SceneLevelManager.Instance.CompleteLevel(stars, score);

        StartCoroutine(OpenLevelWonPanel(stars, score));
    }

    private IEnumerator OpenLevelWonPanel(int stars, int score)
    {
        yield return new WaitForSecondsRealtime(LevelWonPanelDelay);

        // The kill camera lets the balls go when it ends, so the panel waits for it.
        while (MissionSystem.KillCamShown && CameraZoom.Instance != null && CameraZoom.Instance.enabled)
            yield return null;

        BallGenerator2d.Instance.PauseAllBalls();

        int level = SceneLevelManager.Instance.GetCurrentLevel();
        MenuLogic2d.Instance.OpenLevelWonPopUp(level, string.Format(GlobalStrings.LevelNameText, level), stars, score,
            GameHudController.Instance.GetCoinAmmount());
    }

    #endregion
}
