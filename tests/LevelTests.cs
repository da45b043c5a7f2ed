using UnityEngine;
using Xunit;

public class LevelTests : HostTest
{
    [Fact]
    public void Job06_LevelLoadsItsPrefabAndBoardsAndKeepsTheBestResult()
    {
        Scenes.AddLevelResources(2);
        PlayerPrefs.SetInt("LevelNumber", 10000);
        Scenes.BuildPlay();
        Host.Frame();

        Transform board = SceneLevelManager.Instance.transform;
        Assert.Equal(new[] { "Level10000_1(Clone)", "PinballCadetBase(Clone)", "PinballCadetBoard(Clone)" },
            new[] { board.GetChild(0).name, board.GetChild(1).name, board.GetChild(2).name });
        SceneLevelManager.Instance.CompleteLevel(2, 800);
        SceneLevelManager.Instance.CompleteLevel(1, 900);
        Assert.Equal(2, PlayerPrefsMapProgressManager.StaticLoadLevelStarsCount(10000));
        Assert.Equal(900, new PlayerPrefsMapProgressManager().LoadLevelScore(10000));
    }
}
