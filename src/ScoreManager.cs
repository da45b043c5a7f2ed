using UnityEngine;

/// <summary>
/// The level's score, the floating score digits shown where points are made, and the stored high
/// score and total points.
/// </summary>
public class ScoreManager : TrickBehaviour2D
{
    public static ScoreManager Instance;

    [Tooltip("Sprites of the digits 0 to 9")]
    public Sprite[] DigitSprites;

    private int _currentScore;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        _currentScore = 0;
    }

    /// <summary>
    /// While a mission runs, the points are weighed against its objectives at once.
    /// </summary>
    public void AddScore(int points)
    {
        _currentScore += points;

        if (MissionSystem.Instance != null)
            MissionSystem.SetGoalState(false);
    }

    public int GetCurrentScore()
    {
        return _currentScore;
    }

    /// <summary>
    /// A pooled Score at position with one digit sprite per digit, left to right; it goes back to
    /// the pool by itself.
    /// </summary>
    public void ShowScore(int points, Vector3 position)
    {
        Score score = TrickPoolManager.Instance.GetScore();
        score.transform.position = position;
        score.ResetScore();

        string digits = points.ToString();
        for (int i = 0; i < digits.Length && i < score.ScoreSprites.Length; i++)
        {
            score.SetSprite(i, DigitSprites[digits[i] - '0']);
        }
    }

    /// <summary>
    /// Stores the level's score into the high score and the total points.
    /// </summary>
    public void DoScoreMaintenance()
    {
        PinballCadetMissionManager.UpdateHighScore(_currentScore);
        PinballCadetMissionManager.IncreaseTotalPoints(_currentScore);
    }
}
