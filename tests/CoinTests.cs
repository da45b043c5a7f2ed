/*
 * Checks collectables on the board: coins that appear in turn, pay into the HUD and complete the
 * mission through their group; energy orbs that add energy and coins; the gate that energy opens
 * to turn one ball into three; and lights that flipper presses rotate. Levels come from
 * LevelTests.Play, and Ball takes balls from the BallGenerator2d pool. Orbs builds an orb prefab
 * and an energy group, then waits 7 s until the orbs can be taken. All finds every live component
 * of a type, so its counts include anything an earlier step of the same test created.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinTests : HostTest
{
    static T[] All<T>() where T : Component { return (T[])Object.FindObjectsOfType(typeof(T)); }

    static GameObject Ball() { return BallGenerator2d.Instance.SpawnBallAtPosition(Vector3.zero, Vector2.zero); }

    /// <summary>An energy group of count spawn points, with the orb prefab in the pool; run until the orbs can be taken.</summary>
    static EnergyBall[] Orbs(int count)
    {
        var orb = Host.MarkAsset(Scenes.Go("EnergyBall", null, "CURRENCY"));
        orb.AddComponent<Collider2D>();
        Scenes.Animator(Scenes.Go("Atom", orb), 1f, 1f, 1f);
        foreach (string part in new[] { "AtomExplode", "AtomAppear", "Electricity" }) Scenes.Go(part, orb);
        orb.AddComponent<EnergyBall>();
        TrickPoolManager.Instance.EnergyBallPrefab = orb;

        var block = Scenes.Go("EnergyGroup");
        // Each spawn point gets a SpriteRenderer and an EnergySpawnPoint. The EnergyBlock is added
        // only after every point exists under the group, and count points give count orbs; the
        // tests use 2.
        for (int i = 0; i < count; i++)
        {
            var point = Scenes.Go("EnergySpawnPoint" + i, block);
            point.AddComponent<SpriteRenderer>();
            point.AddComponent<EnergySpawnPoint>();
        }
        block.AddComponent<EnergyBlock>();
        Host.Run(7f);
        return All<EnergyBall>();
    }

    [Fact]
    public void CoinsAppearInTurnAddCurrencyAndTheirGroupTellsTheMission()
    {
        // A level with three coins. One coin's sprite is showing after the first frame and all
        // three within 0.2 s, so they appear one after another.
        LevelTests.Play(3);
        var coins = All<Coin2d>();
        Assert.Equal(3, coins.Length);
        Host.Frame();
        Assert.Equal(1, coins.Count(c => c.spriteRenderer.enabled));
        Host.Run(0.2f);
        Assert.Equal(3, coins.Count(c => c.spriteRenderer.enabled));

        // The extra 2 s lets the coins settle before they are touched. Touching each with a ball
        // puts 3 on the coin label and hides every coin. Because the group is then finished, the
        // mission completes.
        Host.Run(2f);
        var ball = Ball();
        foreach (var coin in coins) Host.Touch(ball, coin.gameObject);
        Host.Run(1f);
        Assert.Equal("3", GameHudController.Instance.CoinsLabel.text);
        Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));
        Assert.True(MissionSystem.IsMissionAccomplished());
    }

    [Fact]
    public void ACoinCountsOnceForTheBallAtItsValueAndItsGroupWaitsForTheLastCoin()
    {
        // Two coins, with the first spawn point made red. Ordering by name puts the plain coin at
        // [0] and the red clone, RedCoin(Clone), at [1].
        LevelTests.Play(2, board: b => b.GetComponentsInChildren<CoinSpawnPoint>()[0].IsRedCoin = true);
        var coins = All<Coin2d>().OrderBy(c => c.name).ToArray();
        Host.Run(2f);
        var wall = Scenes.Go("Wall");
        wall.AddComponent<Collider2D>();
        var ball = Ball();

        // A wall touching a coin collects nothing. The red coin touched twice by the ball counts
        // once, so the total is exactly RedCoinValue, not double. The mission still waits because
        // coin [0] is not collected.
        Host.Touch(wall, coins[0].gameObject);
        Host.Touch(ball, coins[1].gameObject);
        Host.Touch(ball, coins[1].gameObject);
        Host.Run(1f);
        Assert.Equal("RedCoin(Clone)", coins[1].name);
        Assert.Equal(GlobalDeclarations.RedCoinValue, GameHudController.Instance.GetCoinAmmount());
        Assert.False(MissionSystem.IsMissionAccomplished());
        // Collecting the last coin completes the group, and the mission with it.
        Host.Touch(ball, coins[0].gameObject);
        Host.Run(1f);
        Assert.True(MissionSystem.IsMissionAccomplished());
    }

    [Fact]
    public void EnergyOrbsAddEnergyAndCoinsOnceAndTheirGroupEnds()
    {
        LevelTests.Play(0);
        var orbs = Orbs(2);
        Assert.Equal(2, orbs.Length);
        var ball = Ball();
        // Touching the same orb twice adds energy and a coin only once. After 2.5 s both read 1,
        // and the EnergyBlock still exists.
        Host.Touch(ball, orbs[0].gameObject);
        Host.Touch(ball, orbs[0].gameObject);
        Host.Run(2.5f);
        Assert.Equal(1, PinballCadetMissionManager.GetTotalEnergy());
        Assert.Equal(1, GameHudController.Instance.GetCoinAmmount());
        Assert.Single(All<EnergyBlock>());
        // The second and last orb brings both totals to 2 and removes the EnergyBlock, leaving
        // objective 0 at 0.5 completion.
        Host.Touch(ball, orbs[1].gameObject);
        Host.Run(2.5f);
        Assert.Equal(2, PinballCadetMissionManager.GetTotalEnergy());
        Assert.Equal(2, GameHudController.Instance.GetCoinAmmount());
        Assert.Empty(All<EnergyBlock>());
        Assert.Equal(0.5f, MissionSystem.ObjectiveCompletion(0));
    }

    [Fact]
    public void AllEnergyOpensTheGateThatTurnsTheBallIntoThree()
    {
        LevelTests.Play(0);
        var gate = Scenes.Go("MultiBallGate");
        var gateAnimator = Scenes.Animator(gate, 1f, 1f, 1f, 1f);
        var center = Scenes.Go("GateCenter", gate);
        center.transform.position = new Vector3(0f, 5f, 0f);
        var script = gate.AddComponent<MultiBallGate>();
        script.GateCenter = center;
        script.MultiBallCameraCenter = Scenes.Go("CameraCenter");
        var light = Scenes.Animator(Scenes.Go("GateLight"), 1f);
        light.gameObject.AddComponent<MultiBallGateLight>();
        var extra = Scenes.Go("MultiballOnly");
        extra.SetActive(false);
        Scenes.Go("EnableForMultiball").AddComponent<EnableForMultiball>().Objects = new[] { extra };
        var orbs = Orbs(2);
        var ball = Ball();

        // With one of the two orbs taken, touching the gate does nothing: no animator state plays
        // and the light stays off. The second orb switches the gate to MultiBallGate_3 and turns
        // the light on.
        Host.Touch(ball, orbs[0].gameObject);
        Host.Run(0.5f);
        Host.Touch(ball, gate);
        Assert.Null(Host.PlayedState(gateAnimator));
        Assert.False(light.enabled);
        Host.Touch(ball, orbs[1].gameObject);
        Host.Run(0.5f);
        Assert.Equal("MultiBallGate_3", Host.PlayedState(gateAnimator));
        Assert.True(light.enabled);

        // The ball is given velocity (3, 4) before it enters, which shows the gate takes it over:
        // within 0.4 s the ball sits at the gate centre, and by 1.6 s its horizontal velocity is
        // 0.
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(3f, 4f);
        Host.Touch(ball, gate);
        Host.Run(0.4f);
        Assert.Equal(center.transform.position, ball.transform.position);
        Host.Run(1.2f);
        Assert.Equal(0f, ball.GetComponent<Rigidbody2D>().velocity.x);
        // By 3.5 s in all there are three balls and multiball is on. The extra object is enabled,
        // the camera uses MultiBallOrthoSize and one activation is counted. The gate is back on
        // MultiBallGate_0 with its light off.
        Host.Run(1.9f);
        Assert.Equal(3, All<Ball2d>().Length);
        Assert.True(BallGenerator2d.Instance.IsMultiBall && extra.activeSelf);
        Assert.Equal(GlobalDeclarations.MultiBallOrthoSize, Camera.main.orthographicSize);
        Assert.Equal(1, PinballCadetMissionManager.GetActivateMultiball());
        Assert.False(light.enabled);
        Assert.Equal("MultiBallGate_0", Host.PlayedState(gateAnimator));
    }

    [Fact]
    public void LitLightsRotateOnPressesAndAllThreePayAndClear()
    {
        LevelTests.Play(0);
        var group = Scenes.Go("LightGroup");
        var lights = new[] { "Left", "Center", "Right" }.Select(name =>
        {
            var go = Scenes.Go(name, group);
            go.AddComponent<Collider2D>();
            var light = go.AddComponent<InteractableLight>();
            light.LitSprite = Scenes.Go("Lit", go).AddComponent<SpriteRenderer>();
            light.SetActive(false);
            return light;
        }).ToArray();
        var script = group.AddComponent<InteractableLightGroup>();
        script.LightLeft = lights[0];
        script.LightCenter = lights[1];
        script.LightRight = lights[2];
        Host.Frame();
        var ball = Ball();
        // Encodes the lights left, centre and right as 1 for lit and 0 for unlit, for example 110.
        System.Func<string> lit = () => string.Concat(lights.Select(l => l.IsActive() ? "1" : "0"));

        Host.Touch(ball, lights[0].gameObject);
        Host.Touch(ball, lights[1].gameObject);
        Assert.Equal("110", lit());
        // A right press moves the lit lights one place right with wrap-around, so 110 becomes 011.
        // Each left press moves them left, so 011 becomes 110 and then 101, and none of this
        // scores.
        TapInput.Instance.RightFlipperPressed();
        Assert.Equal("011", lit());
        TapInput.Instance.LeftFlipperPressed();
        TapInput.Instance.LeftFlipperPressed();
        Assert.Equal("101", lit());
        Assert.Equal(0, ScoreManager.Instance.GetCurrentScore());

        // Lighting the centre makes all three lit. That pays InteractableGroupScore once, shows a
        // single Score object and clears the lights to 000.
        Host.Touch(ball, lights[1].gameObject);
        Assert.Equal("000", lit());
        Assert.Equal(GlobalDeclarations.InteractableGroupScore, ScoreManager.Instance.GetCurrentScore());
        Assert.Single(All<Score>());
    }
}
