/*
 * Builds in code the scenes, prefabs and level resources for Host to load and play. Each scene is
 * a builder method that Host calls when the scene loads. Prefabs are ordinary objects passed
 * through Host.MarkAsset and handed to pools, generators or Host.AddResource. Components whose
 * fields must be set before they wake are added through Wired. In BuildPlay, Managers runs before
 * the robot arm is attached, because the arm is handed to the GameLogic2d that Managers creates.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the scenes, prefabs and resources that the Unity editor would hold, built in
/// code. The example plays them; the tests build their scenes from the same pieces.
/// </summary>
public static class Scenes
{
    public const string MainMenu = "MainMenu";
    public const string Play = "Play";

    #region pieces

    /// <summary>
    /// A null parent leaves the object at the scene root, and a null tag leaves its tag unchanged.
    /// </summary>
    public static GameObject Go(string name, GameObject parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// A component whose fields must be set before its Awake, as the editor's serialized values are:
    /// the object is off while wire runs, then turned on.
    /// </summary>
    public static T Wired<T>(GameObject go, System.Action<T> wire) where T : Component
    {
        // The previous active state is restored afterwards, so an object that was already off
        // stays off. The component then wakes only when something turns the object on.
        bool active = go.activeSelf;
        go.SetActive(false);
        T component = go.AddComponent<T>();
        wire(component);
        go.SetActive(active);
        return component;
    }

    /// <summary>
    /// Each length becomes one clip, named after the object plus its index. For example,
    /// Animator(arm, 0.5f, 1f, 1f) on "RobotArm" gives RobotArm_0 of 0.5 s and RobotArm_1 and
    /// RobotArm_2 of 1 s each.
    /// </summary>
    public static Animator Animator(GameObject go, params float[] clipLengths)
    {
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = clipLengths.Select((length, i) => new AnimationClip { name = go.name + "_" + i, length = length }).ToArray()
        };
        return animator;
    }

    /// <summary>
    /// Every clip built here is 0.3 s long, whatever its name.
    /// </summary>
    public static AudioClip Clip(string name) { return new AudioClip { name = name, length = 0.3f }; }

    public static Sprite Sprite(string name)
    {
        // A 1×1 texture with its pivot at the bottom-left corner; only its name tells the sprites
        // apart.
        var sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>A pop-up panel: a LevelPanelManager with its open and close clips, off until opened.</summary>
    public static LevelPanelManager Panel(string name, GameObject parent)
    {
        var go = Go(name, parent);
        // Clip 0 (0.5 s) opens the panel and clip 1 (0.6 s) closes it.
        Animator(go, 0.5f, 0.6f);
        var panel = go.AddComponent<LevelPanelManager>();
        // The panel is turned off only after its animator and manager are added, so it stays
        // hidden until opened.
        go.SetActive(false);
        return panel;
    }

    public static GameObject Effect(string name)
    {
        // Effects are prefabs, marked as assets so that copies are made from them.
        var go = Host.MarkAsset(Go(name));
        go.AddComponent<ParticleSystem>();
        return go;
    }

    #endregion

    #region main menu

    public static void BuildMainMenu()
    {
        Camera();
        var canvas = Go("Canvas");
        Music(canvas);
        Wired<PinballCadetMainMenuManager>(canvas, menu =>
        {
            // Links the menu to the play scene registered under the same name, which LaunchGame
            // loads.
            menu.NextSceneName = Play;
            menu.LaunchButton = Go("LaunchButton", canvas).AddComponent<Button>();
            menu.CloseScene = Go("CloseScene", canvas);
            // The close screen starts hidden.
            menu.CloseScene.SetActive(false);
            menu.OutOfCreditsPopUp = Panel("OutOfCreditsPopUp", canvas).gameObject;
            menu.StatsPopUp = Panel("StatsPopUp", canvas).gameObject;
            menu.MiniShopPopUp = Panel("MiniShopPopUp", canvas).gameObject;
            menu.LeaderBoardsPopUp = Panel("LeaderBoardsPopUp", canvas).gameObject;
            menu.CreditsPopUp = Panel("CreditsPopUp", canvas).gameObject;
            menu.PurchaseStatusPopUp = StatusPanel(canvas);
        });
    }

    /// <summary>The purchase-status pop-up: a panel with its PurchaseResultDialog text.</summary>
    public static GameObject StatusPanel(GameObject parent)
    {
        var status = Panel("PurchaseStatusPopUp", parent);
        // The status text sits on a child object, and the dialog holds a reference to it.
        status.gameObject.AddComponent<PurchaseResultDialog>().StatusText = Go("Status", status.gameObject).AddComponent<TextMeshProUGUI>();
        return status.gameObject;
    }

    #endregion

    #region play scene

    public static Camera Camera()
    {
        // The MainCamera tag is what lets Camera.main find this camera, as
        // AnimationsManager.CameraShake expects.
        var go = Go("Main Camera", null, "MainCamera");
        var camera = go.AddComponent<Camera>();
        // An orthographic size of 10 shows 10 world units above and below the camera's centre.
        camera.orthographicSize = 10f;
        go.AddComponent<ProCamera2D>();
        return camera;
    }

    public static MusicManager Music(GameObject parent)
    {
        // Added to the given parent, so the menu's canvas and the play scene's managers each carry
        // their own MusicManager.
        var music = parent.AddComponent<MusicManager>();
        music.ButtonPressedSound = Clip("button");
        music.BigButtonPressedSound = Clip("bigButton");
        music.MenuSwooshSound = Clip("swoosh");
        music.ScoreTallySound = Clip("tally");
        music.ScoreLimitSound = Clip("limit");
        music.GrabCoinSound = Clip("coin");
        music.BallSpawnSound = Clip("spawn");
        return music;
    }

    /// <summary>The managers the play scene holds, its HUD and its menus.</summary>
    public static GameObject Managers()
    {
        Camera();
        var managers = Go("Managers");
        Music(managers);
        Pool(managers);
        // Ten sprites, where index i holds the sprite for digit i.
        managers.AddComponent<ScoreManager>().DigitSprites = Enumerable.Range(0, 10).Select(i => Sprite("digit" + i)).ToArray();

        var hud = managers.AddComponent<GameHudController>();
        hud.CoinsLabel = Go("Coins", managers).AddComponent<Text>();
        hud.MissionCompleteLabel = Go("MissionComplete", managers).AddComponent<Text>();
        hud.NextObjectiveLabel = Go("NextObjective", managers).AddComponent<Text>();
        var animations = managers.AddComponent<AnimationsManager>();
        animations.CoinsIcon = Go("CoinsIcon", managers);
        animations.BallEntrance = Go("BallEntrance", managers);
        var overlay = managers.AddComponent<MissionOverlay>();
        overlay.OverlayRoot = Go("MissionOverlay", managers);
        overlay.GoalLabel = Go("Goal", overlay.OverlayRoot).AddComponent<Text>();
        // The overlay root starts off until the mission overlay is shown.
        overlay.OverlayRoot.SetActive(false);

        managers.AddComponent<PinballCadetMissionManager>();
        managers.AddComponent<EnemyManager>();
        var menu = managers.AddComponent<MenuLogic2d>();
        menu.RemainingEnemiesLabel = Go("RemainingEnemies", managers).AddComponent<TextMeshProUGUI>();
        menu.LevelWonPopUp = WonPanel(managers).gameObject;
        menu.LostGamePopUp = Panel("LostGamePopUp", managers).gameObject;
        menu.PurchaseStatusPopUp = StatusPanel(managers);
        menu.KillCamOverlay = Go("KillCamOverlay", managers);
        // The kill-cam overlay starts hidden, like the panels.
        menu.KillCamOverlay.SetActive(false);

        // The BALL tag is the one BaseEnemy checks before dying. The object is marked as a prefab,
        // and BallGenerator2d instantiates and activates copies of it.
        var ball = Host.MarkAsset(Go("Ball", null, "BALL"));
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Collider2D>();
        ball.AddComponent<Ball2d>();
        // The ball prefab needs its Rigidbody2D, because SpawnBallAtPosition pushes each copy
        // through it.
        managers.AddComponent<BallGenerator2d>().BallPrefab = ball;
        managers.AddComponent<GameLogic2d>();
        managers.AddComponent<TapInput>();
        managers.AddComponent<MissionSystem>();
        managers.AddComponent<EasyTouch>();
        return managers;
    }

    static LevelPanelManager WonPanel(GameObject parent)
    {
        var panel = Panel("LevelWonPopUp", parent);
        var go = panel.gameObject;
        // Program counts the stars on this panel from Star1's alpha and from whether Star2 and
        // Star3 are active.
        panel.PopUpType = GlobalDeclarations.PopUpType.LevelWon;
        panel.LevelName = Go("LevelName", go).AddComponent<Text>();
        panel.TextMeshLevelScore = Go("Score", go).AddComponent<TextMeshProUGUI>();
        panel.TextMeshLevelCoins = Go("Coins", go).AddComponent<TextMeshProUGUI>();
        // Both texts use the same font size of 40.
        panel.TextMeshLevelScore.fontSize = 40;
        panel.TextMeshLevelCoins.fontSize = 40;
        panel.Star1 = Go("Star1", go).AddComponent<Image>();
        panel.Star2 = Go("Star2", go).AddComponent<Image>();
        panel.Star3 = Go("Star3", go).AddComponent<Image>();
        return panel;
    }

    static void Pool(GameObject managers)
    {
        var pool = managers.AddComponent<TrickPoolManager>();
        // Plain and red coins share one builder and differ only in name.
        pool.CoinPrefab = Coin("Coin");
        pool.RedCoinPrefab = Coin("RedCoin");
        var score = Host.MarkAsset(Go("Score"));
        Wired<Score>(score, s =>
        {
            // Six digit renderers, each a child of the Score prefab, set before Score wakes.
            s.ScoreSprites = Enumerable.Range(0, 6).Select(i => Go("Digit" + i, score).AddComponent<SpriteRenderer>()).ToArray();
            s.ScoreAnimation = Go("ScoreAnimation", score);
            // A single 1 s clip drives the score's pop animation.
            Animator(s.ScoreAnimation, 1f);
        });
        pool.ScorePrefab = score;
        pool.FlyingCoinEffectPrefab = Effect("FlyingCoin");
        pool.CoinCollectParticlePrefab = Effect("CoinCollect");
        pool.CoinAppearanceParticlePrefab = Effect("CoinAppearance");
        pool.InteractiveLightsCollectedEffectPrefab = Effect("LightsCollected");
        pool.ProjectileExplosionPrefab = Effect("ProjectileExplosion");
        pool.SpitParticlesPrefab = Effect("Spit");
        pool.TargetLockPrefab = Effect("TargetLock");
        var splatter = Host.MarkAsset(Go("Splatter"));
        splatter.AddComponent<SpriteRenderer>();
        // The pool gets just one splatter to choose from.
        pool.SplatterPrefabs = new[] { splatter };
    }

    static GameObject Coin(string name)
    {
        var coin = Host.MarkAsset(Go(name, null, "CURRENCY"));
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<Collider2D>();
        Go("Shadow", coin).AddComponent<SpriteRenderer>();
        // Coin2d is added last, so the renderer, collider and Shadow child already exist when it
        // is attached.
        coin.AddComponent<Coin2d>();
        return coin;
    }

    /// <summary>The robot arm that launches each ball: entrance, idle and exit clips.</summary>
    public static RobotArmAnimation RobotArm(GameObject parent)
    {
        var arm = Go("RobotArm", parent);
        // The arm sits at y = −8, below the flippers at y = −6.
        arm.transform.position = new Vector3(0f, -8f, 0f);
        // The three clips are the entrance (0.5 s), idle (1 s) and exit (1 s).
        Animator(arm, 0.5f, 1f, 1f);
        return Wired<RobotArmAnimation>(arm, a =>
        {
            a.Hand = Go("Hand", arm);
            a.Hand.transform.localPosition = new Vector3(0f, 0f, 0f);
            a.TopEnergyCharge = Go("TopEnergyCharge", arm);
            // The charge effect sits 2 units below the hand; the ball holder moves with the hand.
            a.TopEnergyCharge.transform.localPosition = new Vector3(0f, -2f, 0f);
            a.BallHolder = Go("BallHolder", a.Hand);
            a.BallForceOrigin = Go("BallForceOrigin", arm);
            a.ReleaseText = Go("ReleaseText", arm);
            a.TouchText = Go("TouchText", arm);
        });
    }

    /// <summary>
    /// The play scene: the managers, the robot arm, and a SceneLevelManager that loads the level
    /// stored in PlayerPrefs from Resources (see AddLevelResources).
    /// </summary>
    public static void BuildPlay()
    {
        var managers = Managers();
        // This relies on Managers having already set GameLogic2d.Instance.
        GameLogic2d.Instance.BallLauncher = RobotArm(managers).gameObject;
        Go("Board").AddComponent<SceneLevelManager>();
    }

    /// <summary>
    /// Resources for level 10000, chapter 1 (the level the main menu selects): a level prefab whose
    /// LevelController asks for every coin, the base board with two flippers, and the level board
    /// holding a coin group of the given number of spawn points.
    /// </summary>
    public static void AddLevelResources(int coins)
    {
        // The name encodes level 10000, chapter 1, and the same name is used as its path under the
        // level resources folder.
        var level = Host.MarkAsset(Go("Level10000_1"));
        var controller = level.AddComponent<LevelController>();
        controller.Missions = new[] { GlobalDeclarations.MissionType.CollectAllCoins };
        // This array runs in parallel with Missions, since BasePopUpMissions reads both at the
        // same index.
        controller.RequiredObjectives = new[] { true };
        Host.AddResource(GlobalDeclarations.LevelResourcesFolder + "/Level10000_1", level);

        var baseBoard = Host.MarkAsset(Go(GlobalDeclarations.BaseBoardNames.PinballCadetBase.ToString()));
        var board = baseBoard.AddComponent<BoardStateManager>();
        // The loop runs false then true, so the left flipper is built first and the flipper list
        // is ordered left, right.
        foreach (bool right in new[] { false, true })
        {
            var flipper = Go(right ? "RightFlipper" : "LeftFlipper", baseBoard, "FLIPPER");
            // The flippers sit 2 units either side of centre, and each tip points 1.5 units inward
            // toward the middle.
            flipper.transform.position = new Vector3(right ? 2f : -2f, -6f, 0f);
            var script = flipper.AddComponent<Flipper2d>();
            script.IsRightFlipper = right;
            script.FlipperTip = Go("Tip", flipper).transform;
            script.FlipperTip.localPosition = new Vector3(right ? -1.5f : 1.5f, 0f, 0f);
            board.Flippers.Add(script);
        }
        // The resource path uses the enum's name, which is also the object's name.
        Host.AddResource(GlobalDeclarations.BoardBaseFolder + "/" + baseBoard.name, baseBoard);

        var levelBoard = Host.MarkAsset(Go(GlobalDeclarations.LevelBoardNames.PinballCadetBoard.ToString()));
        var block = Go("CoinGroup", levelBoard);
        block.AddComponent<CurrencyBlock>();
        for (int i = 0; i < coins; i++)
        {
            var spawnPoint = Go("CoinSpawnPoint" + i, block);
            // Spreads the points one unit apart around the centre. For coins = 5, x runs −2.5,
            // −1.5, −0.5, 0.5 and 1.5 at y = 3; the 2f keeps the division from truncating.
            spawnPoint.transform.position = new Vector3(i - coins / 2f, 3f, 0f);
            spawnPoint.AddComponent<SpriteRenderer>();
            spawnPoint.AddComponent<CoinSpawnPoint>();
        }
        Host.AddResource(GlobalDeclarations.BoardResourcesFolder + "/" + levelBoard.name, levelBoard);
    }

    #endregion
}
