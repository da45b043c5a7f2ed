/*
 * Drives play-scene scenarios for level 10000: the scene is built from prefabs tuned per test,
 * then kills, score, lost balls, coin groups and goal hits are checked against mission objectives,
 * HUD texts, the won pop-up and stored stars and scores. Play is the shared entry point and its
 * order matters, because the level and board prefabs must be edited before the scene is built from
 * them. StoredStars reads back the stars that completing the level saved.
 */
using System;
using UnityEngine;
using Xunit;
using M = GlobalDeclarations.MissionType;

public class LevelTests : HostTest
{
    /// <summary>The play scene on level 10000 with a coin group of the given size; set and board change the prefabs first.</summary>
    internal static void Play(int coins, Action<LevelController> set = null, Action<GameObject> board = null)
    {
        // The prefab edits come before the level number is stored and the scene built, so the
        // built scene carries them; one frame runs before the test continues.
        Scenes.AddLevelResources(coins);
        if (set != null)
            set(((GameObject)Resources.Load(GlobalDeclarations.LevelResourcesFolder + "/Level10000_1")).GetComponent<LevelController>());
        if (board != null)
            board((GameObject)Resources.Load(GlobalDeclarations.BoardResourcesFolder + "/PinballCadetBoard"));
        PlayerPrefs.SetInt("LevelNumber", 10000);
        Scenes.BuildPlay();
        Host.Frame();
    }

    static int StoredStars { get { return PlayerPrefsMapProgressManager.StaticLoadLevelStarsCount(10000); } }

    [Fact]
    public void LevelLoadsItsPrefabAndBoardsAndKeepsTheBestResult()
    {
        Play(2);

        Transform board = SceneLevelManager.Instance.transform;
        // The level prefab, the base and the board are expected as the first three children, in
        // that order.
        Assert.Equal(new[] { "Level10000_1(Clone)", "PinballCadetBase(Clone)", "PinballCadetBoard(Clone)" },
            new[] { board.GetChild(0).name, board.GetChild(1).name, board.GetChild(2).name });
        // A later run with fewer stars but more points keeps 2 stars yet stores 900, so stars and
        // score each keep their own best.
        SceneLevelManager.Instance.CompleteLevel(2, 800);
        SceneLevelManager.Instance.CompleteLevel(1, 900);
        Assert.Equal(2, StoredStars);
        Assert.Equal(900, new PlayerPrefsMapProgressManager().LoadLevelScore(10000));
    }

    [Fact]
    public void ScoreAndKillObjectivesShowTheirTextsAndWinTheLevel()
    {
        Play(1, l =>
        {
            l.Missions = new[] { M.Default, M.MakeXPoints, M.CollectAllCoins };
            l.RequiredObjectives = new[] { true, true, false };
            l.TargetScore = 1000;
            l.TotalEnemies = 2;
            l.VictoryType = GlobalDeclarations.VictoryType.KillAmmount;
        });
        var hud = GameHudController.Instance;
        // After one kill the label shows 1 left, so a second kill is needed for the win.
        MissionSystem.AddToKillAmmountIfNeeded(2);

        MissionSystem.KillCount = 1;
        // 1500 passes the 1000 target, so only the points objective completes; the Default one
        // still waits on kills and the coin one stays open.
        ScoreManager.Instance.AddScore(1500);
        Assert.Equal(new[] { false, true, false }, new[] { MissionSystem.IsObjectiveComplete(0), MissionSystem.IsObjectiveComplete(1), MissionSystem.IsObjectiveComplete(2) });
        Assert.Equal("1", MenuLogic2d.Instance.RemainingEnemiesLabel.text);
        Assert.Equal("OBJECTIVE COMPLETE: MAKE 1000 POINTS", hud.MissionCompleteLabel.text);
        Assert.Equal("NEXT: DEFEAT ALL ENEMIES", hud.NextObjectiveLabel.text);
        Assert.Equal("HIT THE GREEN TARGETS", MissionOverlay.Instance.GoalLabel.text);

        MissionSystem.KillCount = 2;
        // The second kill plus the goal hit complete the mission: the state switches, 2 stars and
        // 1500 are stored, and the high score follows.
        MissionSystem.SetGoalState(true);
        Assert.True(MissionSystem.IsMissionAccomplished());
        Assert.Equal("MISSION COMPLETE!", hud.MissionCompleteLabel.text);
        Assert.Equal(GlobalDeclarations.STATE.MissionComplete, GameLogic2d.Instance.State);
        Assert.Equal(2, StoredStars);
        Assert.Equal(1500, new PlayerPrefsMapProgressManager().LoadLevelScore(10000));
        Assert.Equal(1500, PinballCadetMissionManager.GetHighScore());
        // After 4.2 s the won pop-up shows the first two stars opaque and the third transparent,
        // matching the 2 stars stored.
        Host.Run(4.2f);
        var won = MenuLogic2d.Instance.LevelWonPopUp.GetComponent<LevelPanelManager>();
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { won.Star1.color.a, won.Star2.color.a, won.Star3.color.a });
        Assert.Equal("1500", won.TextMeshLevelScore.text);
    }

    [Fact]
    public void StarsForFinishingAllObjectivesAndTwoBallsWithTheWinHeldForTheEnemies()
    {
        Play(0, l =>
        {
            l.Missions = new[] { M.CollectAllCoins, M.MakeXPoints };
            l.RequiredObjectives = new[] { false, true };
            l.TargetScore = 100;
            l.DefeatRemainingEnemies = true;
        });
        // Each lost ball lowers the star count: 1 after the first loss, 0 after the second.
        GameLogic2d.Instance.BallLost();
        Assert.Equal(1, MissionSystem.GetStarNumber());
        GameLogic2d.Instance.BallLost();
        Assert.Equal(0, MissionSystem.GetStarNumber());
        Assert.Equal(1, StoredStars);

        ((CurrencyBlock)UnityEngine.Object.FindObjectsOfType(typeof(CurrencyBlock))[0]).CheckIfGroupIsFinished();
        // The level has no coins, so asking the first coin block about its group completes the
        // coin objective after a frame and the HUD moves on to points.
        Host.Frame();
        Assert.True(MissionSystem.IsObjectiveComplete(0));
        Assert.Equal("NEXT: MAKE 100 POINTS", GameHudController.Instance.NextObjectiveLabel.text);

        // Exactly 100 points does not meet the 100 target; one more point does.
        ScoreManager.Instance.AddScore(100);
        Assert.False(MissionSystem.IsObjectiveComplete(1));
        ScoreManager.Instance.AddScore(1);
        // With DefeatRemainingEnemies set, finished objectives only hold the win: the level is not
        // accomplished and the HUD asks for the bonuses.
        Assert.True(MissionSystem.WaitingForRemainingEnemiesToBeDefeated());
        Assert.False(MissionSystem.IsMissionAccomplished());
        Assert.Equal("NEXT: COLLECT THE BONUSES", GameHudController.Instance.NextObjectiveLabel.text);
        Assert.Equal(1, MissionSystem.GetStarNumber());

        // The goal hit releases the held win and 2 stars are stored; there is no third objective,
        // so index 2 reports false.
        MissionSystem.SetGoalState(true);
        Assert.True(MissionSystem.IsMissionAccomplished());
        Assert.Equal(2, StoredStars);
        Assert.False(MissionSystem.IsObjectiveComplete(2));
    }

    [Fact]
    public void WillCompleteMissionOnTheLastEnemyOrAStrictCrossingOfTheLastGoalScore()
    {
        Play(0, l =>
        {
            l.Missions = new[] { M.MakeXPoints };
            l.RequiredObjectives = new[] { true };
            l.TargetScore = 100;
            l.TotalEnemies = 2;
        });
        MissionSystem.KillCount = 1;
        ScoreManager.Instance.AddScore(90);
        // At 90 points a gain of 10 lands exactly on 100 and does not count while 11 crosses it;
        // true as the second argument, with one of two enemies left, counts alone.
        Assert.False(MissionSystem.WillCompleteMission(10, false));
        Assert.True(MissionSystem.WillCompleteMission(11, false));
        Assert.True(MissionSystem.WillCompleteMission(0, true));
        MissionSystem.KillCount = 0;
        MissionSystem.SetGoalState(false);
        // With no kills and the goal unset, the second argument alone no longer completes the
        // mission.
        Assert.False(MissionSystem.WillCompleteMission(0, true));
    }

    [Theory]
    [InlineData(GlobalDeclarations.VictoryType.KillAmmount, 3)]
    [InlineData(GlobalDeclarations.VictoryType.Default, 0)]
    public void OnlyTheKillAmountVictoryGrowsTheKillTarget(GlobalDeclarations.VictoryType victory, int target)
    {
        Play(0, l => l.VictoryType = victory);
        MissionSystem.AddToKillAmmountIfNeeded(3);
        // Only the kill-amount victory raises the remaining count to 3; the default victory leaves
        // 0.
        Assert.Equal(target, MissionSystem.RemainingInvadersFromCurrentGroup());
    }

    [Fact]
    public void GoalTextsMarkOptionalObjectivesAndNameTheBaseColour()
    {
        Play(0);
        // Optional objectives get a suffix, a null mission gives an empty string, and the goal
        // names the base colour.
        Assert.Equal("COLLECT ALL COINS (OPTIONAL)", MissionSystem.FormatMissionText(M.CollectAllCoins, false));
        Assert.Equal("", MissionSystem.FormatMissionText(null, true));
        BoardStateManager.Instance.BaseState = GlobalDeclarations.EnemyColor.Red;
        Assert.Equal("HIT THE RED TARGETS", MissionSystem.GetCurrentGoal());
    }
}
