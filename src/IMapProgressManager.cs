/// <summary>
/// Storage of each level's best stars and score.
/// </summary>
public interface IMapProgressManager
{
    int LoadLevelStarsCount(int level);
    void SaveLevelStarsCount(int level, int starsCount);
    int LoadLevelScore(int level);
    void SaveLevelScore(int level, int score);
}
