/*
 * Checks how ramp triggers change a ball in play: its layer, sprite sort order, sorting layer,
 * trail and scale, and how a rainbow-road ramp slides in, lights up and goes back. Each test
 * starts level 1 through Ball, makes fresh trigger objects with Trigger and meets them through
 * Host.Touch, Leave or Hit. After running time, AssertBall reads all five ball properties at once.
 * Ramps raise the ball, exits and exit holes bring it back to its ground state, and the jump
 * triggers change only its scale.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RampTests : HostTest
{
    /// <summary>A ball in play on the ground layer, its sprite at sort order 200, with a trail.</summary>
    static GameObject Ball()
    {
        LevelTests.Play(1);
        MusicManager.Instance.HitMetalSounds = new[] { Scenes.Clip("metal0"), Scenes.Clip("metal1") };
        var ball = BallGenerator2d.Instance.SpawnBallAtPosition(Vector3.zero, Vector2.zero);
        ball.layer = 12;
        ball.AddComponent<SpriteRenderer>().sortingOrder = 200;
        Scenes.Go("Trail", ball).AddComponent<TrailRenderer>();
        return ball;
    }

    static T Trigger<T>() where T : Component
    {
        // Each call makes a new object named after the component, so two Trigger<Ramp>() calls
        // give two separate ramps.
        return Scenes.Go(typeof(T).Name).AddComponent<T>();
    }

    static void AssertBall(GameObject ball, int layer, int sortOrder, string sortingLayer, bool trail, float scale)
    {
        var sprite = ball.GetComponent<SpriteRenderer>();
        Assert.Equal(layer, ball.layer);
        Assert.Equal(sortOrder, sprite.sortingOrder);
        Assert.Equal(sortingLayer, sprite.sortingLayerName);
        // Only the first trail among the children is checked; Ball adds exactly one.
        Assert.Equal(trail, ball.GetComponentsInChildren<TrailRenderer>()[0].enabled);
        // Scale is checked on x only, to three decimals.
        Assert.Equal(scale, ball.transform.localScale.x, 3);
    }

    static float ScaleAfter<T>(GameObject ball, float seconds) where T : Component
    {
        // Touches a brand-new trigger of type T, runs the given time and returns the ball's x
        // scale.
        Host.Touch(ball, Trigger<T>().gameObject);
        Host.Run(seconds);
        return ball.transform.localScale.x;
    }

    [Fact]
    public void RampsLiftTheBallAndExitsBringItDown()
    {
        var ball = Ball();
        // After two ramp entries and 0.3 s the ball is on layer 24, sort order 600, DefaultPlus1,
        // trail off, scale 1.15.
        Host.Touch(ball, Trigger<Ramp>().gameObject);
        Host.Touch(ball, Trigger<Ramp>().gameObject);
        Host.Run(0.3f);
        AssertBall(ball, 24, 600, "DefaultPlus1", false, 1.15f);

        // Leaving an exit restores layer 12, order 200, Default, trail on and scale 1 within 0.3
        // s.
        Host.Leave(ball, Trigger<RampExit>().gameObject);
        Host.Run(0.3f);
        AssertBall(ball, 12, 200, "Default", true, 1f);
        // An exit jump scales the ball to 1.3 and a landing to 1.1, each after 0.2 s.
        Assert.Equal(1.3f, ScaleAfter<RampExitJump>(ball, 0.2f), 3);
        Assert.Equal(1.1f, ScaleAfter<RampLanding>(ball, 0.2f), 3);

        var jump = Trigger<JumpTrigger>();
        // With AutoScaleback on, the ball holds 1.5 at 0.22 s and is back to 1 by 0.72 s.
        jump.AutoScaleback = true;
        jump.BallScaleDuringJump = 1.5f;
        Host.Touch(ball, jump.gameObject);
        Host.Run(0.22f);
        Assert.Equal(1.5f, ball.transform.localScale.x, 3);
        Host.Run(0.5f);
        Assert.Equal(1f, ball.transform.localScale.x, 3);

        Host.Touch(ball, Trigger<Ramp>().gameObject);
        // An exit hole hit while on a ramp makes the ball kinematic, releases it within 0.3 s and
        // restores its ground state. It adds RampScore, the only points scored in this test.
        Host.Hit(Trigger<ExitHole>().gameObject, ball, Vector2.up, Vector2.zero);
        Assert.True(ball.GetComponent<Rigidbody2D>().isKinematic);
        Host.Run(0.3f);
        Assert.False(ball.GetComponent<Rigidbody2D>().isKinematic);
        AssertBall(ball, 12, 200, "Default", true, 1f);
        Assert.Equal(GlobalDeclarations.RampScore, ScoreManager.Instance.GetCurrentScore());
    }

    [Fact]
    public void GroundBallIsLeftAloneUnlessTheExitIgnoresTheLayer()
    {
        var ball = Ball();
        var ramp = Trigger<Ramp>();
        // With ChangeLayer off the ball keeps layer 12 but still gets order 400, DefaultPlus1, no
        // trail and scale 1.15. After that neither the exit hole nor the exit lowers it or scores.
        ramp.ChangeLayer = false;
        Host.Touch(ball, ramp.gameObject);
        Host.Hit(Trigger<ExitHole>().gameObject, ball, Vector2.up, Vector2.zero);
        var exit = Trigger<RampExit>();
        Host.Leave(ball, exit.gameObject);
        Host.Run(0.3f);
        AssertBall(ball, 12, 400, "DefaultPlus1", false, 1.15f);
        Assert.Equal(0, ScoreManager.Instance.GetCurrentScore());

        // IgnoreLayer lets the exit act on the layer-12 ball: touching it leaves order 400, and
        // leaving it restores the ground state.
        exit.IgnoreLayer = true;
        Host.Touch(ball, exit.gameObject);
        Assert.Equal(400, ball.GetComponent<SpriteRenderer>().sortingOrder);
        Host.Leave(ball, exit.gameObject);
        Host.Run(0.3f);
        AssertBall(ball, 12, 200, "Default", true, 1f);
    }

    [Fact]
    public void RainbowRoadRampSlidesInLightsUpAndGoesBack()
    {
        var ball = Ball();
        // Five notes; the test only checks that one of them is playing after the ball reaches the
        // road.
        var notes = Enumerable.Range(0, 5).Select(i => Scenes.Clip("note" + i)).ToArray();
        MusicManager.Instance.XylophoneNotes = notes;

        var road = Scenes.Go("RainbowRoad").AddComponent<RainbowRoad>();
        var steps = Enumerable.Range(0, 12).Select(i => Scenes.Go("Step" + i, road.gameObject).AddComponent<SpriteRenderer>()).ToArray();
        // Twelve steps, three reference colours and a black OffColor, so any lit step differs from
        // OffColor.
        road.ReferenceColors = new[] { new Color(1f, 0f, 0f, 1f), new Color(0f, 1f, 0f, 1f), new Color(0f, 0f, 1f, 1f) }.ToList();
        road.OffColor = new Color(0f, 0f, 0f, 1f);
        road.RoadAlpha = Color.white;

        var ramp = Scenes.Go("RainbowRoadRamp").AddComponent<RainbowRoadRamp>();
        ramp.RainbowRoad = road;
        ramp.MoveDistanceOnEnable = new Vector3(0f, 2f, 0f);
        ramp.RampStarsRoot = Scenes.Go("Stars");
        var star = Scenes.Go("Star", ramp.RampStarsRoot);
        var lightSwitch = Scenes.Go("Switch").AddComponent<InteractableLight>();
        lightSwitch.LitSprite = lightSwitch.gameObject.AddComponent<SpriteRenderer>();
        ramp.SwitchGroup = Scenes.Go("Switches").AddComponent<SwitchGroup>();
        ramp.SwitchGroup.Switches = new[] { lightSwitch };

        var managerObject = Scenes.Go("RampManager");
        // The manager starts inactive, so switching it on below is what slides the ramp in.
        managerObject.SetActive(false);
        var manager = managerObject.AddComponent<RampManager>();
        manager.ManagedRamp = ramp;
        manager.CoinGroup = Scenes.Go("Coins");
        manager.CoinGroup.SetActive(false);
        var end = Scenes.Go("RoadEnd").AddComponent<RainbowRoadEnd>();
        end.RampManager = manager;
        // One frame lets every component start before the manager is enabled.
        Host.Frame();

        // After 1.2 s the ramp has moved up 2, the road is on and the coins are shown; 0.1 s later
        // the first step's colour has changed again.
        managerObject.SetActive(true);
        Host.Run(1.2f);
        Assert.Equal(2f, ramp.transform.position.y, 3);
        Assert.True(road.IsOn && manager.CoinGroup.activeSelf);
        Color lit = steps[0].color;
        Assert.NotEqual(road.OffColor, lit);
        Host.Run(0.1f);
        Assert.NotEqual(lit, steps[0].color);

        // The ramp lifts the ball to layer 24. Reaching the road turns every step off for at least
        // 0.3 s and plays a note, and the road is on again 1 s after the touch.
        Host.Touch(ball, ramp.gameObject);
        Assert.Equal(24, ball.layer);
        Host.Touch(ball, road.gameObject);
        Host.Run(0.3f);
        Assert.All(steps, s => Assert.Equal(road.OffColor, s.color));
        Assert.Contains(MusicManager.Instance.GetComponentsInChildren<AudioSource>(), s => notes.Contains(s.clip));
        Host.Run(0.7f);
        Assert.True(road.IsOn);

        // The switch is lit first, so the road-end exit below must also turn the switch off along
        // with the road, manager and stars.
        Host.Touch(ball, lightSwitch.gameObject);
        // A second leave finds the road off and must not move the ramp again.
        Host.Leave(ball, end.gameObject);
        Host.Leave(ball, end.gameObject);
        Assert.False(road.IsOn || managerObject.activeSelf || star.activeSelf || lightSwitch.IsActive());
        // Turned off while its steps were still lighting, the road stays off.
        Host.Run(0.3f);
        Assert.All(steps, s => Assert.Equal(road.OffColor, s.color));
        // The ramp is back at y 0 by 1.1 s after the exit.
        Host.Run(0.8f);
        Assert.Equal(0f, ramp.transform.position.y, 3);

        // A ramp with no road still moves on its own: 1.1 s after it is created it sits at -2, the
        // negative of MoveDistanceOnEnable.
        var bare = Scenes.Go("RampWithoutRoad").AddComponent<RainbowRoadRamp>();
        bare.MoveDistanceOnEnable = ramp.MoveDistanceOnEnable;
        bare.RampStarsRoot = Scenes.Go("BareStars");
        Host.Run(1.1f);
        Assert.Equal(-2f, bare.transform.position.y, 3);
    }
}
