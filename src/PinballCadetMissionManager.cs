using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the multiball gate once every energy orb on the board is collected, and keeps the
/// player's statistics in PlayerPrefs.
/// </summary>
public class PinballCadetMissionManager : TrickBehaviour2D
{
    public static PinballCadetMissionManager Instance;
    public static MultiBallGate MultiBallGate;

    private const string StatKeyPrefix = "Stats_";

    [HideInInspector]
    public List<Animator> MultiBallGateLights;

    private List<EnergyBall> _energyBalls;
    private int _collectedEnergyBalls;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        // The gate registers itself in its Start; one left from an earlier scene is forgotten.
        MultiBallGate = null;
        MultiBallGateLights = new List<Animator>();
        _energyBalls = new List<EnergyBall>();
        _collectedEnergyBalls = 0;
    }

    #region multiball

    public void AddEnergyBall(EnergyBall energyBall)
    {
        _energyBalls.Add(energyBall);
    }

    /// <summary>
    /// The collection that completes the registered orbs opens the gate and lights its lights;
    /// the count then starts over for the next round of orbs.
    /// </summary>
    public void CollectEnergyBall()
    {
        _collectedEnergyBalls++;
        if (_collectedEnergyBalls < _energyBalls.Count)
        {
            return;
        }

        _collectedEnergyBalls = 0;
        // Boards without a gate only count the energy.
        if (MultiBallGate == null)
        {
            return;
        }

        MultiBallGate.OpenGate();
        SetGateLightsEnabled(true);
    }

    public void CompleteMultiBall()
    {
        SetGateLightsEnabled(false);
        IncreaseStat("ActivateMultiball", 1);
    }

    private void SetGateLightsEnabled(bool lightsOn)
    {
        foreach (Animator gateLight in MultiBallGateLights)
        {
            gateLight.enabled = lightsOn;
        }
    }

    #endregion

    #region statistics

    public static void IncreaseTotalEnergy(int amount) { IncreaseStat("TotalEnergy", amount); }
    public static void IncreaseTotalPoints(int points) { IncreaseStat("TotalPoints", points); }

    /// <summary>
    /// Keeps the higher of the stored high score and score.
    /// </summary>
    public static void UpdateHighScore(int score)
    {
        if (score > GetHighScore())
        {
            PlayerPrefs.SetInt(StatKeyPrefix + "HighScore", score);
            PlayerPrefs.Save();
        }
    }

    public static int GetHighScore() { return GetStat("HighScore"); }
    public static int GetHighScoreWithoutContinues() { return GetStat("HighScoreWithoutContinues"); }
    public static int GetTotalEnergy() { return GetStat("TotalEnergy"); }
    public static int GetTotalStars() { return GetStat("TotalStars"); }
    public static int GetTotalTargets() { return GetStat("TotalTargets"); }
    public static int GetTotalSeats() { return GetStat("TotalSeats"); }
    public static int GetTotalBoxes() { return GetStat("TotalBoxes"); }
    public static int GetTotalPoints() { return GetStat("TotalPoints"); }

    public static int GetCollectEnergy() { return GetStat("CollectEnergy"); }
    public static int GetCollectStars() { return GetStat("CollectStars"); }
    public static int GetHitTargets() { return GetStat("HitTargets"); }
    public static int GetClearTheater() { return GetStat("ClearTheater"); }
    public static int GetActivateMultiball() { return GetStat("ActivateMultiball"); }
    public static int GetPoints() { return GetStat("Points"); }
    public static int GetActivateLetters() { return GetStat("ActivateLetters"); }
    public static int GetDefeatWorm() { return GetStat("DefeatWorm"); }
    public static int GetSecretMission() { return GetStat("SecretMission"); }

    private static int GetStat(string name)
    {
        return PlayerPrefs.GetInt(StatKeyPrefix + name, 0);
    }

    private static void IncreaseStat(string name, int amount)
    {
        PlayerPrefs.SetInt(StatKeyPrefix + name, GetStat(name) + amount);
        PlayerPrefs.Save();
    }

    #endregion
}
