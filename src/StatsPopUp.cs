/*
 * Refreshes the stats popup each time it is enabled, so every label shows the values
 * PinballCadetMissionManager's static getters return at that moment. The high score goes to a
 * TextMeshPro label and the rest to uGUI Text labels, in two groups: overall totals and
 * per-mission-type counts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatsPopUp : TrickBehaviour2D
{
    public TextMeshProUGUI HighScoreLabel;

    /// <summary>
    /// Overall totals, plus the best score reached without continues, each filled from its own
    /// getter.
    /// </summary>
    [Header("GENERAL STATS")]
    public Text TotalEnergyLabel;
    public Text TotalStarsLabel;
    public Text TotalTargetsLabel;
    public Text TotalSeatsLabel;
    public Text TotalBoxesLabel;
    public Text TotalPointsLabel;
    public Text BestScoreWithoutContinues;

    /// <summary>
    /// One label per mission type, each showing the number from the matching getter.
    /// </summary>
    [Header("MISSION STATS")]
    public Text EnergyMissionsLabel;
    public Text StarsMissionsLabel;
    public Text TargetsMissionsLabel;
    public Text TheaterMissionsLabel;
    public Text MultiballMissionsLabel;
    public Text PointsMissionsLabel;
    public Text LettersMissionsLabel;
    public Text WormMissionsLabel;
    public Text SecretMissionsLabel;

    private void OnEnable()
    {
        // Values are read only on enable, so the labels do not change while the popup stays open.
        HighScoreLabel.text = PinballCadetMissionManager.GetHighScore().ToString();

        TotalEnergyLabel.text = PinballCadetMissionManager.GetTotalEnergy().ToString();
        TotalStarsLabel.text = PinballCadetMissionManager.GetTotalStars().ToString();
        TotalTargetsLabel.text = PinballCadetMissionManager.GetTotalTargets().ToString();
        TotalSeatsLabel.text = PinballCadetMissionManager.GetTotalSeats().ToString();
        TotalBoxesLabel.text = PinballCadetMissionManager.GetTotalBoxes().ToString();
        TotalPointsLabel.text = PinballCadetMissionManager.GetTotalPoints().ToString();
        BestScoreWithoutContinues.text = PinballCadetMissionManager.GetHighScoreWithoutContinues().ToString();

        EnergyMissionsLabel.text = PinballCadetMissionManager.GetCollectEnergy().ToString();
        StarsMissionsLabel.text = PinballCadetMissionManager.GetCollectStars().ToString();
        TargetsMissionsLabel.text = PinballCadetMissionManager.GetHitTargets().ToString();
        TheaterMissionsLabel.text = PinballCadetMissionManager.GetClearTheater().ToString();
        MultiballMissionsLabel.text = PinballCadetMissionManager.GetActivateMultiball().ToString();
        PointsMissionsLabel.text = PinballCadetMissionManager.GetPoints().ToString();
        LettersMissionsLabel.text = PinballCadetMissionManager.GetActivateLetters().ToString();
        WormMissionsLabel.text = PinballCadetMissionManager.GetDefeatWorm().ToString();
        SecretMissionsLabel.text = PinballCadetMissionManager.GetSecretMission().ToString();
    }
}
