/*
 * Exercises the menu flow from the splash video and start screen through the main menu's launch,
 * pop-ups, links, credit labels, credit refills and rewarded videos, in the menu and in play. Each
 * test builds only the objects it needs through Scenes and Host and seeds PlayerPrefs first. It
 * then drives time with Host.Frame and Host.Run before asserting. Menu registers builders for the
 * main menu and play scenes and loads the menu, so a test that launches can later see the active
 * scene switch to Scenes.Play. The small helpers read results back from the built objects by name
 * or path.
 */
using System;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static GlobalDeclarations;

public class MenuTests : HostTest
{
    /// <summary>
    /// Read fresh on each use, so an assertion sees whatever scene the preceding Frame or Run
    /// finished loading.
    /// </summary>
    private static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Name of the animator state last played on the object; the pop-up tests expect
    /// "&lt;name&gt;_0" after opening and "&lt;name&gt;_1" after closing.
    /// </summary>
    private static string Played(GameObject go) { return Host.PlayedState(go.GetComponent<Animator>()); }

    private static PinballCadetMainMenuManager Menu()
    {
        // The play scene only needs a "Board" object here; the tests check its name, not its
        // contents.
        Host.AddScene(Scenes.Play, () => Scenes.Go("Board"));
        Host.AddScene(Scenes.MainMenu, Scenes.BuildMainMenu);
        // LoadScene takes effect on the next frame, so one Host.Frame runs before Instance is
        // read.
        SceneManager.LoadScene(Scenes.MainMenu);
        Host.Frame();
        return PinballCadetMainMenuManager.Instance;
    }

    private static VideoReward Reward(PurchaseResult type)
    {
        // The child must be named "Label" because Label(reward) finds it by that path; Foreground
        // is a separate object the tests expect to be off after a reward is granted.
        var go = Scenes.Go("VideoButton");
        go.AddComponent<Button>();
        Scenes.Go("Label", go).AddComponent<TextMeshProUGUI>();
        var reward = go.AddComponent<VideoReward>();
        reward.RewardType = type;
        reward.Foreground = Scenes.Go("Foreground");
        return reward;
    }

    private static string Label(VideoReward reward) { return reward.transform.Find("Label").GetComponent<TextMeshProUGUI>().text; }

    private static string Status(GameObject popUp) { return popUp.GetComponent<PurchaseResultDialog>().StatusText.text; }

    [Fact]
    public void SplashVideoFadesPlaysAndLoadsTheNextScene()
    {
        // The Start scene builds nothing; only its name is checked once it loads.
        Host.AddScene("Start", () => { });
        var fade = Scenes.Go("Fade").AddComponent<RawImage>();
        // Starts fully opaque so the test can watch the fade clear and then come back.
        fade.color = new Color(0, 0, 0, 1);
        var video = Scenes.Go("Video");
        var player = video.AddComponent<VideoPlayer>();
        var stream = video.AddComponent<StreamVideo>();
        stream.Fade = fade;
        stream.WaitTime = 3;
        stream.NextScene = "Start";
        stream.InitSound = Scenes.Go("Init");
        // Init volume starts at 0 and is expected at 0.3 after 2.6 s, so it is raised during the
        // fade-in.
        stream.InitSound.AddComponent<AudioSource>().volume = 0;
        stream.MiddleSound = Scenes.Go("Middle");
        stream.InitSound.SetActive(false);
        stream.MiddleSound.SetActive(false);

        // Timeline checked: at 2.6 s the fade is clear, the video prepared and playing and the
        // middle sound still off; at 3.1 s the middle sound is on; at 6.1 s alpha is above 0.8 but
        // Start is not loaded; at 6.3 s Start is active.
        Host.Run(2.6f);
        Assert.True(fade.color.a < 0.01f && player.isPrepared && player.isPlaying && !stream.MiddleSound.activeSelf);
        Assert.Equal(0.3f, stream.InitSound.GetComponent<AudioSource>().volume, 2);
        Host.Run(0.5f);
        Assert.True(stream.MiddleSound.activeSelf);
        Host.Run(3f);
        Assert.True(fade.color.a > 0.8f && Scene != "Start");
        Host.Run(0.2f);
        Assert.Equal("Start", Scene);
    }

    [Theory]
    [InlineData(false, "Tutorial", 10000, "PinballCadetBase")]
    [InlineData(true, "Menu", 0, "")]
    public void StartScreenSendsNewPlayersToTheTutorialBoard(bool returning, string scene, int level, string baseBoard)
    {
        // A new player goes to FirstTimeNextSceneName with LevelNumber 10000 and the base board
        // prefab saved; a returning player goes to NextSceneName and both prefs stay at their
        // defaults, 0 and "".
        Host.AddScene("Tutorial", () => { });
        Host.AddScene("Menu", () => { });
        if (returning) PlayerPrefs.SetInt(Tutorial1_ControlsComplete, 1);
        var start = Scenes.Go("Start").AddComponent<PressStartButton>();
        start.NextSceneName = "Menu";
        start.FirstTimeNextSceneName = "Tutorial";
        // One frame lets the button start before LoadNextScene, and the one after lets the scene
        // load apply.
        Host.Frame();
        start.LoadNextScene();
        Host.Frame();

        Assert.Equal(scene, Scene);
        Assert.Equal(level, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal(baseBoard, PlayerPrefs.GetString("BaseBoardCustomPrefab"));
    }

    [Fact]
    public void LaunchLoadsThePreloadedPlaySceneAfterTheClosingOverlay()
    {
        var menu = Menu();
        // Escape on the main menu requests a quit but leaves the scene active.
        Host.PressKey(KeyCode.Escape);
        Host.Run(1f);
        Assert.True(Host.QuitRequested);
        Assert.Equal(Scenes.MainMenu, Scene);

        // Launch shows CloseScene and disables LaunchButton at once; the play scene is not active
        // at 2.6 s but is by 2.8 s.
        menu.LaunchGame();
        Assert.True(menu.CloseScene.activeSelf && !menu.LaunchButton.interactable);
        Host.Run(2.6f);
        Assert.Equal(Scenes.MainMenu, Scene);
        Host.Run(0.2f);
        Assert.Equal(Scenes.Play, Scene);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void ReturningPlayerWithoutInfiniteCreditsGetsTheOutOfCreditsPopUp(bool infiniteCredits, bool popUp)
    {
        // With the tutorial flag set, launch opens the out-of-credits pop-up instead of
        // CloseScene, unless InfiniteCredits is 1.
        PlayerPrefs.SetInt(Tutorial1_ControlsComplete, 1);
        if (infiniteCredits) PlayerPrefs.SetInt("InfiniteCredits", 1);
        var menu = Menu();
        menu.LaunchGame();
        Assert.Equal(popUp, menu.OutOfCreditsPopUp.activeSelf);
        Assert.Equal(!popUp, menu.CloseScene.activeSelf);
    }

    [Fact]
    public void MenuPopUpsOpenAndCloseAndTheLinksOpen()
    {
        var menu = Menu();
        // Every pop-up is driven the same way; the out-of-credits close call is wrapped in a
        // lambda so it fits the Action slot.
        var popUps = new (Action open, Action close, GameObject popUp)[]
        {
            (menu.OpenStatsPopUp, menu.CloseStatsPopUp, menu.StatsPopUp),
            (menu.OpenMiniShopPopUp, menu.CloseMiniShopPopUp, menu.MiniShopPopUp),
            (menu.OpenLeaderboardsPopUp, menu.CloseLeaderboardsPopUp, menu.LeaderBoardsPopUp),
            (menu.OpenCreditsPopUp, menu.CloseCreditsPopUp, menu.CreditsPopUp),
            (menu.OpenOutOfCreditsPopUp, () => menu.CloseOutOfCreditsPopUp(), menu.OutOfCreditsPopUp),
        };
        foreach (var p in popUps)
        {
            p.open();
            Assert.True(p.popUp.activeSelf);
            // Opening plays state "_0" and closing "_1"; the object stays active until the 0.4 s
            // run lets the close finish.
            Assert.Equal(p.popUp.name + "_0", Played(p.popUp));
            p.close();
            Assert.Equal(p.popUp.name + "_1", Played(p.popUp));
            Host.Run(0.4f);
            Assert.False(p.popUp.activeSelf);
        }
        // After every pop-up has opened and closed, launching is allowed again.
        Assert.True(menu.LaunchButton.interactable);

        // closed stays null until the panel is closed, then the callback sets it to an empty
        // string.
        string closed = null;
        menu.OpenPurchaseStatusPopUp(PurchaseResult.ExtraBallAwarded, s => closed = s);
        Assert.Equal(GlobalStrings.ExtraBallAwardedText, Status(menu.PurchaseStatusPopUp));
        Assert.Null(closed);
        menu.PurchaseStatusPopUp.GetComponent<LevelPanelManager>().ClosePanel();
        Assert.Equal("", closed);

        menu.OnKickstarterButtonPressed();
        menu.OnOpenTricksFacebookPressed();
        menu.OnOpenSolbeTecsFacebookPressed();
        Assert.Equal(new[] { KickstarterURL, "fb://profile/" + TrickFacebookPageId,
            "fb://profile/" + SolbeTeckFacebookPageId }, Host.OpenedUrls);
    }

    [Fact]
    public void CreditLabelsFollowTheInventoryAndThePopUpClosesOnInfiniteCredits()
    {
        // The HUD holds the inventory and map controller that the labels read from; the pop-up
        // sits under it with the auto-close component.
        var hud = Scenes.Go("Hud");
        Scenes.Music(hud);
        hud.AddComponent<InventoryManager>();
        hud.AddComponent<MapHudController>();
        var credits = Scenes.Go("Credits", hud).AddComponent<TextMeshProUGUI>();
        credits.gameObject.AddComponent<UpdateCreditsLabel>();
        var next = Scenes.Go("Next", hud).AddComponent<Text>();
        hud.AddComponent<UpdateTimeToNextCreditLabel>().NextCreditLabel = next;
        var popUp = Scenes.Panel("OutOfCreditsPopUp", hud).gameObject;
        popUp.AddComponent<AutoCloseOutOfCreditsPopUp>();
        Scenes.Go("MapUI").AddComponent<MapLevelUIManager>().OutOfCreditsPopUp = popUp;
        PlayerPrefs.SetInt("Credits", 2);
        // NextCreditTime is stored as DateTime ticks in text; 10.5 minutes ahead shows as "10:30",
        // or "10:29" if a second passed before the label refreshed.
        PlayerPrefs.SetString("NextCreditTime", DateTime.Now.AddMinutes(10.5).Ticks.ToString());
        popUp.SetActive(true);

        Host.Run(0.5f);
        Assert.Equal("2", credits.text);
        Assert.Contains(next.text, new[] { "10:30", "10:29" });
        // A new time is picked up within one frame: 3.25 minutes shows as "03:15" or "03:14".
        PlayerPrefs.SetString("NextCreditTime", DateTime.Now.AddMinutes(3.25).Ticks.ToString());
        Host.Frame();
        Assert.Contains(next.text, new[] { "03:15", "03:14" });
        Assert.True(popUp.activeSelf);
        // Setting InfiniteCredits while the pop-up is open makes it play its close state and go
        // inactive within 0.4 s.
        PlayerPrefs.SetInt("InfiniteCredits", 1);
        Host.Run(0.4f);
        Assert.Equal("OutOfCreditsPopUp_1", Played(popUp));
        Assert.False(popUp.activeSelf);
    }

    [Theory]
    [InlineData(1, -40, 3, 20)]
    [InlineData(3, -65, 5, 30)]
    public void CreditsComeBackOnePerIntervalUpToTheMaximum(int credits, double nextInMinutes, int expected, double expectedNextInMinutes)
    {
        // Both rows fit one credit per 30 minutes, capped at 5. Row 1: credit 1 at -40 min gives
        // 2, at -10 gives 3, and the next credit is due at +20. Row 2: 3 at -65 gives 4, at -35
        // gives 5, and at -5 it hits the cap, so the next time is due at +30.
        var inventory = Scenes.Go("Inventory").AddComponent<InventoryManager>();
        PlayerPrefs.SetInt("Credits", credits);
        PlayerPrefs.SetString("NextCreditTime", DateTime.Now.AddMinutes(nextInMinutes).Ticks.ToString());
        Assert.Equal(expected, inventory.GetCreditsAmount());
        // Compared in whole minutes (precision 0), so the seconds the test takes do not matter.
        Assert.Equal(expectedNextInMinutes, (inventory.GetNextCreditTime() - DateTime.Now).TotalMinutes, 0);
    }

    [Fact]
    public void RewardedVideoRefillsCreditsAndLaunches()
    {
        // With the tutorial flag set, LaunchGame opens the out-of-credits pop-up, which the video
        // reward then resolves.
        PlayerPrefs.SetInt(Tutorial1_ControlsComplete, 1);
        var menu = Menu();
        Scenes.Go("Ads").AddComponent<AdManager>();
        var reward = Reward(PurchaseResult.CreditsRefillVideo);
        // One frame lets AdManager load a video, so the button reads WatchToPlay and is clickable.
        Host.Frame();
        Assert.Equal(GlobalStrings.WatchToPlay, Label(reward));
        Assert.True(reward.GetComponent<Button>().interactable);

        menu.LaunchGame();
        // The refill closes the out-of-credits pop-up, shows CreditsRefilledText, hides Foreground
        // and starts the launch straight away.
        reward.DoReward();
        Assert.Equal(GlobalStrings.CreditsRefilledText, Status(menu.PurchaseStatusPopUp));
        Assert.Equal("OutOfCreditsPopUp_1", Played(menu.OutOfCreditsPopUp));
        Assert.True(menu.CloseScene.activeSelf && !menu.LaunchButton.interactable && !reward.Foreground.activeSelf);
        // The label changes to AlreadyWatched only on the next frame.
        Host.Frame();
        Assert.Equal(GlobalStrings.AlreadyWatched, Label(reward));
        // 2.8 s matches the launch delay measured in the launch test.
        Host.Run(2.8f);
        Assert.Equal(Scenes.Play, Scene);
    }

    [Fact]
    public void VideoThatFailsToLoadOffersAFreeGameAndCanBeTriedAgain()
    {
        var menu = Menu();
        // A failed load makes the refill button offer a free game, still clickable.
        RewardBasedVideoAd.FailNextLoad = true;
        Scenes.Go("Ads").AddComponent<AdManager>();
        var reward = Reward(PurchaseResult.CreditsRefillVideo);
        Host.Frame();
        Assert.Equal(GlobalStrings.FreeGame, Label(reward));
        Assert.True(reward.GetComponent<Button>().interactable);

        // With another failure armed, the first press shows neither Foreground nor the status
        // pop-up; the next press grants the refill and starts the launch.
        RewardBasedVideoAd.FailNextLoad = true;
        reward.DoReward();
        Assert.False(reward.Foreground.activeSelf || menu.PurchaseStatusPopUp.activeSelf);
        reward.DoReward();
        Assert.True(menu.PurchaseStatusPopUp.activeSelf && menu.CloseScene.activeSelf);
    }

    [Theory]
    [InlineData(false, GlobalStrings.NoVideoAvailable, false)]
    [InlineData(true, GlobalStrings.ExtraBall, true)]
    public void ExtraBallButtonSaysWhetherAVideoIsLoaded(bool loaded, string label, bool interactable)
    {
        // For an extra ball, a failed load disables the button and shows NoVideoAvailable instead
        // of the refill's free game.
        RewardBasedVideoAd.FailNextLoad = !loaded;
        Scenes.Go("Ads").AddComponent<AdManager>();
        var reward = Reward(PurchaseResult.ExtraBallAwarded);
        Host.Frame();
        Assert.Equal(label, Label(reward));
        Assert.Equal(interactable, reward.GetComponent<Button>().interactable);
    }

    [Fact]
    public void InGameVideosDoubleTheCoinsAndGiveAnExtraBall()
    {
        // Level 10000 with resources for level 1 builds the play board; the launcher is turned off
        // so the test can see the extra ball turn it back on.
        Scenes.AddLevelResources(1);
        PlayerPrefs.SetInt("LevelNumber", 10000);
        Scenes.BuildPlay();
        Scenes.Go("Ads").AddComponent<AdManager>();
        GameLogic2d.Instance.BallLauncher.SetActive(false);
        var won = MenuLogic2d.Instance.LevelWonPopUp;
        won.SetActive(true);
        // 20 coins before the reward, so doubling must give 40.
        GameHudController.Instance.AddCoinAmmount(20);
        var coins = Reward(PurchaseResult.RewardDuplicated);
        var ball = Reward(PurchaseResult.ExtraBallAwarded);
        Host.Frame();

        coins.DoReward();
        Assert.Equal(GlobalStrings.CoinsDoubledText, Status(MenuLogic2d.Instance.PurchaseStatusPopUp));
        ball.DoReward();
        // 0.6 s lets both rewards finish before the coins, the won panel's "+ 40" label and the
        // remaining balls are read.
        Host.Run(0.6f);
        Assert.Equal(40, GameHudController.Instance.GetCoinAmmount());
        Assert.Equal("+ 40", won.GetComponent<LevelPanelManager>().TextMeshLevelCoins.text);
        Assert.Equal(GameLogic2d.Instance.Balls + 1, GameLogic2d.Instance.GetRemainingBalls());
        Assert.True(GameLogic2d.Instance.BallLauncher.activeSelf);
        won.GetComponent<LevelPanelManager>().ClosePanel();
        // Closing the won panel plays a clip named "swoosh" through the music manager.
        Assert.Contains(MusicManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "swoosh");
    }
}
