/// <summary>
/// Plain data holder for one leaderboard row: its rank, display name and score.
/// </summary>
public class LeaderboardEntry
{
    public int Rank { get; set; }

    public string Name { get; set; }

    public int Score { get; set; }
}
