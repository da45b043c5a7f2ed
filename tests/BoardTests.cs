/*
 * Drives the pinball board through Host, which steps frames and time and feeds touches and
 * collisions, and checks flippers, tilt swipes, the launch arm, ball loss, triggers, the bounce
 * cap and the saver ball. Each test starts a level through Play, builds any extra objects with
 * Scenes helpers, then asserts on the game singletons after stepping time. Play sets the ball
 * prefab's gravityScale to zero, so gravity does not alter the velocities the tests compare.
 */
using UnityEngine;
using Xunit;

public class BoardTests : HostTest
{
    static void Play()
    {
        LevelTests.Play(1);
        BallGenerator2d.Instance.BallPrefab.GetComponent<Rigidbody2D>().gravityScale = 0f;
    }

    static Flipper2d Flipper(int index) { return BoardStateManager.Instance.Flippers[index]; }

    /// <summary>
    /// Maps the z Euler angle into the range from -180 up to but not including 180, so a flipper
    /// turned below zero compares as negative: 350 gives (530 % 360) - 180 = -10.
    /// </summary>
    static float Angle(Component c) { return (c.transform.eulerAngles.z + 180f) % 360f - 180f; }

    /// <summary>
    /// Spawns at the origin and at rest, so each test sets any velocity it needs itself.
    /// </summary>
    static GameObject Ball() { return BallGenerator2d.Instance.SpawnBallAtPosition(Vector3.zero, Vector2.zero); }

    static Rigidbody2D Body(GameObject ball) { return ball.GetComponent<Rigidbody2D>(); }

    /// <summary>
    /// A deadzone object with a 2D collider; the tests below show that touching a ball into it
    /// loses that ball.
    /// </summary>
    static GameObject Deadzone()
    {
        var deadzone = Scenes.Go("Deadzone", null, "DEADZONE");
        deadzone.AddComponent<Collider2D>();
        return deadzone;
    }

    /// <summary>
    /// Each light gets its own SpriteRenderer as LitSprite and starts switched off, so only lights
    /// a test turns on count as active.
    /// </summary>
    static InteractableLight Light(string name)
    {
        var light = Scenes.Go(name).AddComponent<InteractableLight>();
        light.LitSprite = light.gameObject.AddComponent<SpriteRenderer>();
        light.SetActive(false);
        return light;
    }

    #region flippers and tilt

    [Fact]
    public void FlippersFollowPressesLightsRotateAndASwipeTilts()
    {
        Play();
        Flipper2d left = Flipper(0), right = Flipper(1);
        var saverLight = Scenes.Go("SaverBallLight").AddComponent<SpriteRenderer>();
        saverLight.gameObject.AddComponent<SaverBallLight>().IsRightFlipper = true;
        var group = Scenes.Go("Lights").AddComponent<InteractableLightGroup>();
        group.LightLeft = Light("Left");
        group.LightCenter = Light("Center");
        group.LightRight = Light("Right");
        // Only the left light starts lit, so the right press below can be seen to move it to the
        // centre.
        group.LightLeft.SetActive(true);
        Host.Frame();

        TapInput.Instance.RightFlipperPressed();
        // 0.1 s is enough for the flipper to reach UpAngle, checked to two decimals; 0.2 s after
        // release it is back at DownAngle.
        Host.Run(0.1f);
        Assert.True(right.IsUp() && !left.IsUp() && saverLight.enabled);
        Assert.Equal(right.UpAngle, Angle(right), 2);
        Assert.True(group.LightCenter.IsActive() && !group.LightLeft.IsActive());
        TapInput.Instance.RightFlipperLetGo();
        Host.Run(0.2f);
        Assert.False(right.IsUp() || saverLight.enabled);
        Assert.Equal(right.DownAngle, Angle(right), 2);

        var ball = Body(Ball());
        Scenes.Go("Swipe").AddComponent<SwipeInput>();
        // Each swipe takes three frames (touch down, move the same finger in screen y, lift);
        // dragging up from 100 to 400 sets the ball to straight up at TiltForce, and dragging down
        // leaves it at zero.
        System.Action<int, float, float> swipe = (finger, fromY, toY) =>
        {
            Host.BeginTouch(finger, new Vector2(100, fromY));
            Host.Frame();
            Host.MoveTouch(finger, new Vector2(100, toY));
            Host.Frame();
            Host.EndTouch(finger);
            Host.Frame();
        };
        swipe(1, 100, 400);
        Assert.Equal(new Vector2(0f, MenuLogic2d.Instance.TiltForce), ball.velocity);
        swipe(2, 400, 100);
        Assert.Equal(Vector2.zero, ball.velocity);
    }

    [Fact]
    public void TapMovesFlippersOnlyInTheGameStateAndNotWhileDisabled()
    {
        Play();
        var left = Flipper(0);
        // Outside the Game state a press does not lift the flipper.
        GameLogic2d.Instance.State = GlobalDeclarations.STATE.MissionComplete;
        TapInput.Instance.LeftFlipperPressed();
        Host.Frame();
        Assert.False(left.IsUp());

        GameLogic2d.Instance.State = GlobalDeclarations.STATE.Game;
        // The press is still held, so only the disabled flag keeps the flipper down, and it rises
        // on the first frame after the flag clears.
        GameLogic2d.AreFlippersDisabled = true;
        Host.Frame();
        Assert.False(left.IsUp());

        GameLogic2d.AreFlippersDisabled = false;
        Host.Frame();
        Assert.True(left.IsUp());
    }

    // Flippers pivot at x = -2 (left) and 2 (right), tips 1.5 inwards; the hit's x gives the key.
    [Theory]
    [InlineData(0, -0.5f, 4.8f, 8.4f)]
    [InlineData(0, -1.625f, 0.525f, 12.46875f)]
    [InlineData(1, 0.5f, -4.8f, 8.4f)]
    public void FlipperPushesTheBallOnlyWhileGoingUp(int index, float hitX, float vx, float vy)
    {
        Play();
        var flipper = Flipper(index);
        var ball = Ball();
        // Each hit resets the ball to (0, -5) and strikes the flipper with an upward normal at
        // (hitX, -6), so every assertion starts from the same incoming ball.
        System.Func<Vector2> hit = () =>
        {
            Body(ball).velocity = new Vector2(0f, -5f);
            Host.Hit(flipper.gameObject, ball, Vector2.up, new Vector2(hitX, -6f));
            return Body(ball).velocity;
        };
        // Both screen sides are marked pressed, as for a held press, before the flipper is raised
        // directly.
        TapInput.Instance.IsLeftScreenPressed = TapInput.Instance.IsRightScreenPressed = true;
        flipper.MoveUp();
        // Right after MoveUp the flipper is still rising, so the hit replaces the velocity, e.g.
        // (0, -5) becomes (4.8, 8.4) in row one, with x mirrored for the right flipper; y is read
        // back from the body because no frame runs in between.
        Assert.Equal(vx, hit().x, 3);
        Assert.Equal(vy, Body(ball).velocity.y, 3);
        // After 0.1 s the flipper has stopped at the top, and after MoveDown it is going down, so
        // in neither case does the hit change the ball.
        Host.Run(0.1f);
        Assert.Equal(new Vector2(0f, -5f), hit());
        flipper.MoveDown();
        Assert.Equal(new Vector2(0f, -5f), hit());
    }

    #endregion

    #region launch and loss

    /// <summary>
    /// Waits 0.6 s, holds a touch at (10, 10) for the given seconds, releases, and allows 0.2 s
    /// before reading the main ball's velocity.
    /// </summary>
    static Vector2 Launch(float hold)
    {
        Host.Run(0.6f);
        Host.BeginTouch(0, new Vector2(10, 10));
        Host.Run(hold);
        Host.EndTouch(0);
        Host.Run(0.2f);
        return Body(BallGenerator2d.Instance.GetMainBall()).velocity;
    }

    [Fact]
    public void ArmLaunchesABallWithTheChargeForceThenLeaves()
    {
        Play();
        string calls = "";
        RobotArmAnimation.BallChargedCallback = s => calls += "charged ";
        RobotArmAnimation.BallLaunchStartedCallback = s => calls += "started ";
        RobotArmAnimation.BallLaunchedCallback = s => calls += "launched";

        // A 0.6 s hold charges to the full MaxBallLauncherForce, straight up.
        Assert.Equal(new Vector2(0f, GlobalDeclarations.MaxBallLauncherForce), Launch(0.6f));
        Host.Run(1f);
        // Within the extra second the three callbacks fire once each in this order, and the
        // launcher object ends inactive.
        Assert.Equal("charged started launched", calls);
        Assert.False(GameLogic2d.Instance.BallLauncher.activeSelf);
    }

    // The hand starts at (0, -8); the charge point is 2 below it, offset 7:24 sideways in the second row.
    [Theory]
    [InlineData(0f, 0f, 0f, 10f)]
    [InlineData(0.5833333f, 0.6f, -5.04f, 18f)]
    public void LaunchForceHasAFloorAndLosesItsSidewaysShare(float chargeX, float hold, float vx, float vy)
    {
        Play();
        // Row one puts the charge point straight under the hand and holds for no time, which still
        // launches at 10 upward. In row two the offset of 7/12 against 2 is a 7:24:25 triangle,
        // and the sideways -5.04 is 18 × 7/25 with the sign flipped.
        GameLogic2d.Instance.BallLauncher.GetComponent<RobotArmAnimation>().TopEnergyCharge.transform.position =
            new Vector3(chargeX, -10f, 0f);
        var velocity = Launch(hold);
        Assert.Equal(vx, velocity.x, 2);
        Assert.Equal(vy, velocity.y, 2);
    }

    [Fact]
    public void LostBallsBringTheLauncherBackThenEndTheGameUntilExtraBalls()
    {
        Play();
        var game = GameLogic2d.Instance;
        var deadzone = Deadzone();
        // Each round hides the launcher first, so its activeSelf afterwards shows whether losing
        // that ball brought it back: it does with 2 and 1 left, not with 0.
        foreach (int remaining in new[] { 2, 1, 0 })
        {
            game.BallLauncher.SetActive(false);
            Host.Touch(Ball(), deadzone);
            Host.Frame();
            Assert.Equal(remaining, game.GetRemainingBalls());
            Assert.Equal(remaining > 0, game.BallLauncher.activeSelf);
        }
        Assert.Equal(GlobalDeclarations.STATE.GameOver, game.State);
        Assert.True(MenuLogic2d.Instance.LostGamePopUp.activeSelf);

        // One extra ball and a second of play restore the Game state and the launcher and hide the
        // popup.
        game.ContinueWithExtraBalls(1);
        Host.Run(1f);
        Assert.Equal(GlobalDeclarations.STATE.Game, game.State);
        Assert.True(game.BallLauncher.activeSelf && !MenuLogic2d.Instance.LostGamePopUp.activeSelf);

        // With InfiniteBalls set, losing a ball does not lower the count from 1.
        game.InfiniteBalls = true;
        Host.Touch(Ball(), deadzone);
        Host.Frame();
        Assert.Equal(1, game.GetRemainingBalls());
    }

    [Fact]
    public void BallsPauseResumeAndTheOldestIsTheMainBall()
    {
        Play();
        var balls = BallGenerator2d.Instance;
        GameObject first = Ball(), second = Ball();
        balls.IsMultiBall = true;
        Body(second).velocity = new Vector2(3f, 4f);
        // The older ball stays the main ball even though the newer one is the one moving.
        Assert.Same(first, balls.GetMainBall());

        // Losing one ball while another is still in play passes the main role to the survivor,
        // ends multiball and costs no ball, so the count stays at 3.
        Host.Touch(first, Deadzone());
        Host.Frame();
        Assert.Same(second, balls.GetMainBall());
        Assert.False(balls.IsMultiBall);
        Assert.Equal(3, GameLogic2d.Instance.GetRemainingBalls());

        // While paused the ball keeps its position over 0.1 s despite its (3, 4) velocity;
        // resuming leaves it at rest but no longer kinematic.
        balls.PauseAllBalls();
        Vector3 held = second.transform.position;
        Host.Run(0.1f);
        Assert.Equal(held, second.transform.position);
        balls.ResumeAllBalls();
        Assert.Equal(Vector2.zero, Body(second).velocity);
        Assert.False(Body(second).isKinematic);
    }

    #endregion

    #region triggers and bounce cap

    /// <summary>
    /// Sets the incoming velocity, hits the AbsorbImpact at the origin with an upward normal, and
    /// returns what the hit leaves.
    /// </summary>
    static Vector2 Bounce(AbsorbImpact absorb, GameObject ball, float vx, float vy)
    {
        Body(ball).velocity = new Vector2(vx, vy);
        Host.Hit(absorb.gameObject, ball, Vector2.up, Vector2.zero);
        return Body(ball).velocity;
    }

    [Fact]
    public void TriggersTrackTheBallAndCapItsBounce()
    {
        Play();
        var ball = Ball();
        var script = ball.GetComponent<Ball2d>();
        // The test supplies the rolling sound's AudioSource and clip.
        script.RollingSound = ball.AddComponent<AudioSource>();
        script.RollingSound.clip = Scenes.Clip("rolling");
        var floor = Scenes.Go("Floor").AddComponent<BaseTrigger>().gameObject;
        Host.Touch(ball, floor);
        // Moving at 15 upward on the floor, the ball plays the rolling sound at volume 0.5;
        // leaving the floor stops it at once, with no frame in between.
        Body(ball).velocity = new Vector2(0f, 15f);
        Host.Frame();
        Assert.True(script.RollingSound.isPlaying);
        Assert.Equal(0.5f, script.RollingSound.volume, 3);
        Host.Leave(ball, floor);
        Assert.False(script.RollingSound.isPlaying);

        // NumberOfBallsInArea is static, so it is reset before counting.
        BallInAreaTrigger.NumberOfBallsInArea = 0;
        var area = Scenes.Go("Area").AddComponent<BallInAreaTrigger>().gameObject;
        Host.Touch(ball, area);
        Assert.True(BallInAreaTrigger.IsBallInArea);
        Host.Leave(ball, area);
        Assert.False(BallInAreaTrigger.IsBallInArea);

        // Entering a BallInGameTrigger turns the ball's disabled collider back on.
        ball.GetComponent<Collider2D>().enabled = false;
        Host.Touch(ball, Scenes.Go("InGame").AddComponent<BallInGameTrigger>().gameObject);
        Assert.True(ball.GetComponent<Collider2D>().enabled);

        var absorb = Scenes.Go("Bumper").AddComponent<AbsorbImpact>();
        // With no flipper assigned, the cap applies.
        Assert.Equal(new Vector2(-15f, 20f), Bounce(absorb, ball, -40f, 30f));

        var effector = Scenes.Go("Effector").AddComponent<AreaEffector2D>();
        effector.gameObject.AddComponent<BaseAreaEffector>();
        BaseAreaEffector.Instance.PauseAreaEffector();
        Assert.False(effector.enabled);
        BaseAreaEffector.Instance.ResumeAreaEffector();
        Assert.True(effector.enabled);
    }

    [Fact]
    public void AbsorbImpactCapsEachAxisKeepingItsSignWhileItsFlipperIsUp()
    {
        Play();
        var ball = Ball();
        var absorb = Scenes.Go("Bumper").AddComponent<AbsorbImpact>();
        // Caps are per axis and keep the sign: x 3 is under its cap of 15 and passes, while y -25
        // is cut to -20; likewise (-40, 30) gives (-15, 20).
        Assert.Equal(new Vector2(3f, -20f), Bounce(absorb, ball, 3f, -25f));

        // Once tied to a flipper, the cap applies only while that flipper is up.
        absorb.AssignedToFlipper = Flipper(0);
        Assert.Equal(new Vector2(-40f, 30f), Bounce(absorb, ball, -40f, 30f));
        Flipper(0).MoveUp();
        Assert.Equal(new Vector2(-15f, 20f), Bounce(absorb, ball, -40f, 30f));
    }

    [Fact]
    public void BallAreaCountsEveryBallAndNeverBelowZero()
    {
        Play();
        // Reset again, since the static counter may still hold another test's count.
        BallInAreaTrigger.NumberOfBallsInArea = 0;
        var area = Scenes.Go("Area").AddComponent<BallInAreaTrigger>().gameObject;
        GameObject first = Ball(), second = Ball();
        Host.Touch(first, area);
        Host.Touch(second, area);
        Host.Leave(first, area);
        Assert.True(BallInAreaTrigger.IsBallInArea);
        Host.Leave(second, area);
        // A second leave by the same ball must not take the count below zero.
        Host.Leave(second, area);
        Assert.False(BallInAreaTrigger.IsBallInArea);
        Assert.Equal(0, BallInAreaTrigger.NumberOfBallsInArea);
    }

    #endregion

    #region saver ball

    /// <summary>
    /// Builds the power panel and the saver ball root, each with an animator from Scenes, plus a
    /// claw SpriteRenderer with its SaverBallClaw; one frame runs before the claw is returned.
    /// </summary>
    static SpriteRenderer SaverBallScene()
    {
        Play();
        var panel = Scenes.Go("PowerPanel");
        Scenes.Animator(panel, 0.5f, 0.5f);
        panel.AddComponent<PowerPanelController>();
        var root = Scenes.Go("SaverBallRoot");
        Scenes.Animator(root, 0.5f, 1f);
        Scenes.Go("SaverBall", root);
        root.AddComponent<SaverBall>();
        var claw = Scenes.Go("Claw").AddComponent<SpriteRenderer>();
        claw.gameObject.AddComponent<SaverBallClaw>();
        Host.Frame();
        return claw;
    }

    [Fact]
    public void SaverBallShowsForItsDurationWithClawsAndASecondRestartsIt()
    {
        var claw = SaverBallScene();
        // Before any power-up the root is inactive and the claw hidden.
        Assert.False(PowerPanelController.SaverBallRoot.activeSelf || claw.enabled);

        PowerPanelController.Instance.ConvertToSpecialBall(GlobalDeclarations.PowerUps.SaverBall);
        Host.Run(0.1f);
        Assert.True(PowerPanelController.SaverBall.activeSelf && claw.enabled);

        Host.Run(5f);
        // A second conversion 5.1 s after the first restarts the timer: with D for Duration, the
        // next check comes D + 4.7 s after the first start, so only the restart keeps the ball
        // shown; 1.5 s later, D + 1.1 s after the restart, everything is hidden.
        PowerPanelController.Instance.ConvertToSpecialBall(GlobalDeclarations.PowerUps.SaverBall);
        Host.Run(0.6f + SaverBall.Duration - 1f);
        Assert.True(PowerPanelController.SaverBall.activeSelf);
        Host.Run(1.5f);
        Assert.False(PowerPanelController.SaverBallRoot.activeSelf || PowerPanelController.SaverBall.activeSelf || claw.enabled);
    }

    [Fact]
    public void SaverBallStaysWithInfiniteBalls()
    {
        SaverBallScene();
        // With InfiniteBalls set, the saver ball is still shown a second past its Duration.
        GameLogic2d.Instance.InfiniteBalls = true;
        PowerPanelController.Instance.ConvertToSpecialBall(GlobalDeclarations.PowerUps.SaverBall);
        Host.Run(SaverBall.Duration + 1f);
        Assert.True(PowerPanelController.SaverBall.activeSelf);
    }

    #endregion
}
