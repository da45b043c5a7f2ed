/*
 * Counts the coins collected in this level, starting from zero on Awake, and mirrors the count in
 * CoinsLabel on each add. It also shows the mission-complete texts, which hide themselves after
 * MissionTextDuration seconds through a named Invoke. The static Instance lets other scripts reach
 * it; GameLogic2d reads the coin count from it for the level-won panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: the coins collected in this level and the mission-complete texts.
/// </summary>
public class GameHudController : TrickBehaviour2D
{
    public static GameHudController Instance;

    #region public properties

    public Text CoinsLabel;
    public Text MissionCompleteLabel;
    public Text NextObjectiveLabel;
    [Tooltip("Seconds the mission-complete texts stay on screen")]
    public float MissionTextDuration = 2.5f;

    #endregion

    private int _coinAmmount;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        _coinAmmount = 0;
    }

    #region coins

    public void AddCoinAmmount(int ammount)
    {
        // Negative amounts are accepted and lower the total shown.
        _coinAmmount += ammount;
        CoinsLabel.text = _coinAmmount.ToString();
    }

    public int GetCoinAmmount()
    {
        return _coinAmmount;
    }

    #endregion

    #region mission texts

    /// <summary>
    /// Shows both texts for MissionTextDuration; a newer call restarts the time.
    /// </summary>
    public void ShowMissionCompleteText(string completeText, string nextObjectiveText)
    {
        MissionCompleteLabel.text = completeText;
        NextObjectiveLabel.text = nextObjectiveText;
        MissionCompleteLabel.gameObject.SetActive(true);
        NextObjectiveLabel.gameObject.SetActive(true);

        // Cancelling first drops any pending hide. Texts shown at 0s and again at 2s therefore
        // stay until 4.5s instead of vanishing at 2.5s.
        CancelInvoke("HideMissionCompleteText");
        Invoke("HideMissionCompleteText", MissionTextDuration);
    }

    private void HideMissionCompleteText()
    {
        MissionCompleteLabel.gameObject.SetActive(false);
        NextObjectiveLabel.gameObject.SetActive(false);
    }

    #endregion
}
