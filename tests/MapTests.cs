/*
 * Checks the level map and the end-of-level panels: the map camera's scroll lock, the level pop-up
 * on the map, the won pop-up counting up score and coins in real time, and tutorials that follow
 * stored PlayerPrefs flags. Map and Tutorials build the scene objects by hand, and Drag feeds one
 * touch through the host frame by frame. Tests set stored flags and level resources before
 * building the objects that use them.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static GlobalDeclarations;

public class MapTests : HostTest
{
    /// <summary>The level map: its camera scrolling between 0 and 40, level n's point at y = 5n.</summary>
    private static LevelsMap Map()
    {
        // The camera carries the MainCamera tag and starts at y = 30.
        var camera = Scenes.Go("MapCamera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 30, -10);
        var go = Scenes.Go("Map");
        Scenes.Music(go);
        var map = go.AddComponent<LevelsMap>();
        map.MapCamera = camera.AddComponent<MapCamera>();
        map.MapCamera.MaxY = 40;
        // Ten points, Level1 to Level10, at y = 5, 10, and so on up to 50.
        map.LevelPoints = Enumerable.Range(1, 10).Select(i =>
        {
            var point = Scenes.Go("Level" + i, go).transform;
            point.position = new Vector3(0, i * 5f, 0);
            return point;
        }).ToArray();
        return map;
    }

    private static MapTutorialsManager Tutorials()
    {
        var go = Scenes.Go("Tutorials");
        // The callback sets the tutorial objects on the component; the mission-select object gets
        // a text so its message can be read back.
        return Scenes.Wired<MapTutorialsManager>(go, tutorials =>
        {
            tutorials.MissionSelectTutorial = Scenes.Go("MissionSelect", go);
            tutorials.MissionSelectTutorial.AddComponent<TextMeshPro>();
            tutorials.MissionSelectTutorial.AddComponent<SetSelectMissionText>();
            tutorials.PowerUpEquipTutorial = Scenes.Go("PowerUpEquip", go);
            tutorials.PowerUpEquipTutorial.AddComponent<PowerUpEquipTutorial>();
            tutorials.FireRobotThanksStoryDialog = Scenes.Go("FireRobotThanks", go);
        });
    }

    private static void Drag(float fromY, float toY)
    {
        // Each touch phase is followed by a frame so begin, move and end reach the camera
        // separately; Drag(500, 900) is a 400-unit drag up the screen.
        Host.BeginTouch(0, new Vector2(500, fromY));
        Host.Frame();
        Host.MoveTouch(0, new Vector2(500, toY));
        Host.Frame();
        Host.EndTouch(0);
        Host.Frame();
    }

    [Fact]
    public void LevelWonPanelCountsUpAndShowsStarsAndMissions()
    {
        Scenes.AddLevelResources(1);
        var level = Resources.Load<GameObject>(LevelResourcesFolder + "/Level10000_1").GetComponent<LevelController>();
        // Coins are required and points optional with a 1000 target, so 1500 points completes only
        // the optional one.
        level.Missions = new[] { MissionType.CollectAllCoins, MissionType.MakeXPoints };
        level.RequiredObjectives = new[] { true, false };
        level.TargetScore = 1000;
        PlayerPrefs.SetInt("LevelNumber", 10000);
        Scenes.BuildPlay();
        var panel = MenuLogic2d.Instance.LevelWonPopUp.GetComponent<LevelPanelManager>();
        // Three text slots and three marks, one more than the level's missions, so the unused slot
        // can be checked as hidden.
        var missions = panel.MissionsPopUp = Scenes.Go("Missions", panel.gameObject).AddComponent<BasePopUpMissions>();
        missions.MissionTexts = Enumerable.Range(0, 3).Select(i => Scenes.Go("Text" + i, missions.gameObject).AddComponent<TextMeshProUGUI>()).ToArray();
        missions.CompletedMarks = Enumerable.Range(0, 3).Select(i => Scenes.Go("Done" + i, missions.gameObject)).ToArray();
        Host.Run(0.04f);
        ScoreManager.Instance.AddScore(1500);

        // Time scale 0: the count-up and animations below must run on real time.
        Time.timeScale = 0;
        // One star, 1500 points and 40 coins: only the first star shows, opaque, and only the
        // optional points line carries a completed mark.
        MenuLogic2d.Instance.OpenLevelWonPopUp(3, "LEVEL 3", 1, 1500, 40);
        Assert.Equal("LevelWonPopUp_0", Host.PlayedState(panel.GetComponent<Animator>()));
        Assert.Equal("LEVEL 3", panel.LevelName.text);
        Assert.Equal(new[] { "COLLECT ALL COINS", "MAKE 1000 POINTS (OPTIONAL)" }, missions.MissionTexts.Take(2).Select(t => t.text));
        Assert.Equal(new[] { true, true, false }, missions.MissionTexts.Select(t => t.gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false }, missions.CompletedMarks.Select(m => m.activeSelf));
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { panel.Star1.color.a, panel.Star2.color.a, panel.Star3.color.a });
        Assert.Equal(new[] { false, false }, new[] { panel.Star2.gameObject.activeSelf, panel.Star3.gameObject.activeSelf });

        // At 1.2 s the score is partway up; by 3.2 s it shows the full 1500 and the coins as + 40,
        // both at size 40.
        Host.Run(1.2f);
        Assert.InRange(int.Parse(panel.TextMeshLevelScore.text), 1, 1499);
        Host.Run(2f);
        Assert.Equal("1500", panel.TextMeshLevelScore.text);
        Assert.Equal("+ 40", panel.TextMeshLevelCoins.text);
        Assert.Equal(new[] { 40f, 40f }, new[] { panel.TextMeshLevelScore.fontSize, panel.TextMeshLevelCoins.fontSize });
        // A doubled reward of 80 replaces the coin text within 0.6 s.
        panel.DuplicateCoinReward("80");
        Host.Run(0.6f);
        Assert.Equal("+ 80", panel.TextMeshLevelCoins.text);
        // Closing plays the second animator state; 0.4 s later the panel is inactive.
        panel.ClosePanel();
        Assert.Equal("LevelWonPopUp_1", Host.PlayedState(panel.GetComponent<Animator>()));
        Host.Run(0.4f);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void RetryWhileTheWonPanelCountsUpLoadsTheLevelAgain()
    {
        Scenes.AddLevelResources(0);
        PlayerPrefs.SetInt("LevelNumber", 10000);
        // The play scene is registered and loaded through the scene manager so that the reload
        // below has a scene to load again.
        Host.AddScene(Scenes.Play, Scenes.BuildPlay);
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Play);
        Host.Frame();
        MenuLogic2d.Instance.OpenLevelWonPopUp(3, "LEVEL 3", 1, 1500, 40);
        Host.Run(1f);
        // The reload comes one second into the count-up; two seconds later the reloaded scene's
        // won pop-up is inactive.
        MenuLogic2d.Instance.ForceReload();
        Host.Run(2f);
        Assert.False(MenuLogic2d.Instance.LevelWonPopUp.activeSelf);
    }

    [Fact]
    public void MapLevelPanelShowsTheScoreAtOnceAndLocksScrollingUntilASecondAfterClosing()
    {
        var map = Map();
        var panel = Scenes.Panel("LevelPopUp", map.gameObject);
        panel.TextMeshLevelScore = Scenes.Go("Score", panel.gameObject).AddComponent<TextMeshProUGUI>();
        panel.TextMeshLevelCoins = Scenes.Go("Coins", panel.gameObject).AddComponent<TextMeshProUGUI>();
        panel.gameObject.SetActive(true);
        // Level 2, one star, 700 points and 9 coins: on the map the score appears at once and the
        // coin text stays empty.
        panel.UpdateLevel("LEVEL 2", 1, 700, 9);
        panel.OpenPanel();
        Assert.True(LevelsMap.IsLevelPanelOpen);
        Assert.Equal("700", panel.TextMeshLevelScore.text);
        Assert.Equal("", panel.TextMeshLevelCoins.text);
        Assert.False(map.MapCamera.IsScrollEnabled);

        // Half a second after closing, the panel is hidden but scrolling is still off; after 1.1 s
        // in all, a drag moves the camera below its starting 30.
        panel.ClosePanel();
        Host.Run(0.5f);
        Assert.False(panel.gameObject.activeSelf || map.MapCamera.IsScrollEnabled);
        Host.Run(0.6f);
        Drag(500, 900);
        Assert.True(map.MapCamera.transform.position.y < 29.5f);
    }

    [Fact]
    public void ReturningPlayerGetsTheMissionSelectOnALockedMapAndTheEquipStepIsStored()
    {
        // Controls are done but mission selection is not, so the mission-select tutorial shows.
        PlayerPrefs.SetInt(Tutorial1_ControlsComplete, 1);
        var map = Map();
        var tutorials = Tutorials();
        Host.Frame();
        Assert.True(tutorials.IsTutorial2MissionSelectEnabled());
        Assert.Equal(GlobalStrings.TapToStartMission, tutorials.MissionSelectTutorial.GetComponent<TextMeshPro>().text);
        Assert.False(tutorials.PowerUpEquipTutorial.activeSelf);
        // The camera sits at y = 10 and a drag leaves it there: the map is locked while this
        // tutorial shows.
        Assert.Equal(10f, map.MapCamera.transform.position.y, 2);
        Drag(500, 900);
        Assert.Equal(10f, map.MapCamera.transform.position.y, 2);

        // Activating the equip tutorial registers it with the power-up list; pressing the
        // saver-ball button stores the step, hides it and clears that reference.
        tutorials.PowerUpEquipTutorial.SetActive(true);
        var equip = tutorials.PowerUpEquipTutorial.GetComponent<PowerUpEquipTutorial>();
        Assert.Same(equip, ConfigurePowerUpList.PowerUpEquipTutorial);
        equip.OnEquipSaverBallPressed();
        Assert.Equal(1, PlayerPrefs.GetInt(Tutorial6_PowerUpEquip));
        Assert.False(equip.gameObject.activeSelf);
        Assert.Null(ConfigurePowerUpList.PowerUpEquipTutorial);
    }

    [Theory]
    [InlineData(false, false, false, 0, false, false)]
    [InlineData(true, true, false, 4, true, true)]
    [InlineData(true, true, true, 5, false, false)]
    public void MapTutorialsFollowTheStoredFlags(bool controlsDone, bool healBallDone, bool equipDone, int starredLevels,
        bool equip, bool fireRobot)
    {
        // The controls flag also sets the mission-selection flag, so mission select stays off and
        // scrolling on; each starred level gets one stored star.
        PlayerPrefs.SetInt(Tutorial1_ControlsComplete, controlsDone ? 1 : 0);
        PlayerPrefs.SetInt(Tutorial2_MissionSelectionComplete, controlsDone ? 1 : 0);
        PlayerPrefs.SetInt(Tutorial5_HealBallUsage, healBallDone ? 1 : 0);
        PlayerPrefs.SetInt(Tutorial6_PowerUpEquip, equipDone ? 1 : 0);
        for (int l = 1; l <= starredLevels; l++) PlayerPrefsMapProgressManager.StaticSaveLevelStarsCount(l, 1);
        var map = Map();
        var tutorials = Tutorials();
        Host.Frame();
        Assert.False(tutorials.IsTutorial2MissionSelectEnabled());
        Assert.True(map.MapCamera.IsScrollEnabled);
        // Nothing done and no stars shows neither tutorial; controls and heal ball done with four
        // starred levels shows both; with equip also done and five levels, neither shows.
        Assert.Equal(equip, tutorials.ShouldEnablePowerUpEquipTutorial());
        Assert.Equal(fireRobot, tutorials.ShouldEnableFireRobotThanks());
    }
}
