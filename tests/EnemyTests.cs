/*
 * Checks enemy formations in a level won by kill count: entering, moving, turning at walls,
 * speeding up as members die, shooting, replacing the fallen, following paths, enemy shots meeting
 * surfaces, the freeze power and the slow-motion kill camera on the winning hit. Level edits the
 * Level10000_1 resource into a kill-amount level, builds the play scene, adds FreezeLogic and puts
 * a laser shot in the pool. Group builds a formation whose slots spawn BaseEnemy clones, and
 * Alive, Kill, Shots and Wall read or act on them. Most tests first run 2.1 to 2.2 s so every
 * enemy has finished entering before anything is checked.
 */
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;

public class EnemyTests : HostTest
{
    const GlobalDeclarations.EnemyProjectileType Laser = GlobalDeclarations.EnemyProjectileType.Laser;

    /// <summary>The play scene on a level won by killing totalEnemies, with the freeze manager and enemy shots.</summary>
    static void Level(int totalEnemies, Action<LevelController> set = null)
    {
        Scenes.AddLevelResources(0);
        // The loaded level resource is changed before BuildPlay, so the built scene sees the new
        // missions, victory type and enemy total. LevelNumber 10000 matches the Level10000_1
        // resource.
        var level = ((GameObject)Resources.Load(GlobalDeclarations.LevelResourcesFolder + "/Level10000_1")).GetComponent<LevelController>();
        level.Missions = new[] { GlobalDeclarations.MissionType.Default };
        level.VictoryType = GlobalDeclarations.VictoryType.KillAmmount;
        level.TotalEnemies = totalEnemies;
        if (set != null) set(level);
        PlayerPrefs.SetInt("LevelNumber", 10000);
        Scenes.BuildPlay();
        MissionSystem.Instance.gameObject.AddComponent<FreezeLogic>();
        var shot = Host.MarkAsset(Scenes.Go("Shot"));
        shot.AddComponent<Rigidbody2D>().gravityScale = 0f;
        shot.AddComponent<Collider2D>();
        Scenes.Animator(shot, 1f, 1f);
        shot.AddComponent<EnemyProjectile>().ProjectileType = Laser;
        // Both prefab entries are the same laser shot, so whichever entry the pool uses, shots are
        // this object's clones.
        TrickPoolManager.Instance.EnemyProjectilePrefabs = new[] { shot, shot };
    }

    /// <summary>A formation at y 5 with slots two apart, its enemies entering from (0, 20) in half a second.</summary>
    static EnemyGroupController Group(int slots, Action<EnemyGroupController> wire = null)
    {
        var invader = Host.MarkAsset(Scenes.Go("Invader", null, "TARGET"));
        invader.AddComponent<Collider2D>();
        invader.AddComponent<SpriteRenderer>();
        var enemy = invader.AddComponent<BaseEnemy>();
        enemy.EntrySpeedFactor = 2f;
        enemy.ProjectileType = Laser;
        var go = Scenes.Go("Group");
        go.transform.position = new Vector3(0f, 5f, 0f);
        return Scenes.Wired<EnemyGroupController>(go, group =>
        {
            // The −1 in y is the drop taken on each turn, seen later as the row moving from 5 down
            // to 4 after a wall touch.
            group.MovementPadding = new Vector2(0f, -1f);
            for (int i = 0; i < slots; i++)
            {
                var slot = Scenes.Go("Slot" + i, go).AddComponent<SpawnPointSettings>();
                // Slot x is 2i − slots + 1, which centres the row on x 0; three slots give −2, 0
                // and 2.
                slot.transform.position = new Vector3(2 * i - slots + 1, 5f, 0f);
                slot.EnemyPrefab = invader;
                slot.InitialPosition = new Vector3(0f, 20f, 0f);
            }
            if (wire != null) wire(group);
        });
    }

    static BaseEnemy[] Alive(Component group)
    {
        // Dying enemies are left out and the rest are ordered by initial x, so index 0 is always
        // the leftmost slot, wherever the enemies currently are.
        return group.GetComponentsInChildren<BaseEnemy>().Where(e => !e.Dying()).OrderBy(e => e.GetInitialPosition().x).ToArray();
    }

    static void Kill(BaseEnemy enemy)
    {
        // Every kill uses a newly made BALL-tagged object as the hitter.
        Host.Hit(Scenes.Go("Ball", null, "BALL"), enemy.gameObject, Vector2.up, Vector2.zero);
    }

    static int Shots()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(EnemyProjectile)).Length;
    }

    static GameObject Wall()
    {
        var wall = Scenes.Go("Wall", null, "BOUNDARY");
        wall.AddComponent<Collider2D>();
        return wall;
    }

    static CameraZoom KillCamera()
    {
        // The camera also gets an AudioSource, whose pitch the first test expects to find back at
        // 1 afterwards.
        var camera = Camera.main.gameObject;
        camera.AddComponent<ProCamera2DNumericBoundaries>();
        camera.AddComponent<AudioSource>();
        var zoom = Scenes.Wired<CameraZoom>(camera, z => { z.ZoomedOutSize = 10f; z.ZoomedInSize = 5f; });
        // After the entrance zoom the kill camera rests disabled.
        zoom.enabled = false;
        return zoom;
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Vectors count as equal within 0.05 units, and both values appear in the failure message.
        Assert.True((expected - actual).magnitude < 0.05f, expected + " != " + actual);
    }

    [Fact]
    public void WinningHitSlowsTimeZoomsOnTheEnemyAndRestoresEverything()
    {
        Level(2);
        var zoom = KillCamera();
        var group = Group(2);
        Host.Run(2.1f);
        var enemies = Alive(group);
        // Only the kill that reaches TotalEnemies 2 switches the zoom on, slows time to
        // KillCameraTimeScale and shows the overlay.
        Kill(enemies[0]);
        Assert.False(zoom.enabled);
        Kill(enemies[1]);
        Assert.True(zoom.enabled);
        Assert.Equal(GlobalDeclarations.KillCameraTimeScale, Time.timeScale);
        Assert.True(MenuLogic2d.Instance.KillCamOverlay.activeSelf);

        // Two frames let the camera reach the enemy's x. The loop then runs until the zoom turns
        // itself off, capped at 1000 frames, and records the smallest size and whether time ever
        // ran at twice the kill scale while easing out.
        Host.Frame();
        Host.Frame();
        Assert.Equal(enemies[1].transform.position.x, Camera.main.transform.position.x, 3);
        float smallest = 10f;
        bool easedOut = false;
        for (int i = 0; i < 1000 && zoom.enabled; i++)
        {
            Host.Frame();
            smallest = Math.Min(smallest, Camera.main.orthographicSize);
            easedOut |= Time.timeScale == GlobalDeclarations.KillCameraTimeScale * 2;
        }
        Assert.True(smallest < 9f);
        Assert.True(easedOut);
        Assert.False(zoom.enabled);
        // Afterwards everything is back: time scale 1, size 10, audio pitch 1, overlay hidden and
        // the zoom no longer activated.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10f, Camera.main.orthographicSize);
        Assert.Equal(1f, Camera.main.GetComponent<AudioSource>().pitch);
        Assert.False(MenuLogic2d.Instance.KillCamOverlay.activeSelf || zoom.IsActivated());
    }

    [Fact]
    public void SweepWinStartsTheKillCameraAndTheWonPanelWaitsForItWithTheBallsHeld()
    {
        // A points mission with DefeatRemainingEnemies and zero TotalEnemies. Scoring one point
        // leaves the level waiting for the remaining enemies, and killing both then wins it and
        // starts the kill camera.
        Level(0, l =>
        {
            l.Missions = new[] { GlobalDeclarations.MissionType.MakeXPoints };
            l.DefeatRemainingEnemies = true;
        });
        var zoom = KillCamera();
        var group = Group(2);
        Host.Run(2.1f);
        var ball = BallGenerator2d.Instance.SpawnBallAtPosition(Vector3.zero, Vector2.zero);
        ScoreManager.Instance.AddScore(1);
        Assert.True(MissionSystem.WaitingForRemainingEnemiesToBeDefeated());
        var enemies = Alive(group);
        Kill(enemies[0]);
        Kill(enemies[1]);
        Assert.True(zoom.enabled && MissionSystem.IsMissionAccomplished());

        var panel = MenuLogic2d.Instance.LevelWonPopUp;
        // The won panel stays hidden on every frame while the zoom runs and shows one frame after
        // it ends. The ball then does not move for 0.5 s.
        for (int i = 0; i < 1000 && zoom.enabled; i++)
        {
            Assert.False(panel.activeSelf);
            Host.Frame();
        }
        Host.Frame();
        Assert.True(panel.activeSelf);
        Vector3 held = ball.transform.position;
        Host.Run(0.5f);
        Assert.Equal(held, ball.transform.position);
    }

    [Fact]
    public void KillCameraOnlyForACountingWinningKillOnceALevel()
    {
        Level(1);
        var zoom = KillCamera();
        // The first group does not count towards winning, so killing its enemy does not start the
        // kill camera.
        var bystander = Group(1, g => g.CountsTowardsWinning = false);
        var last = Group(1);
        Host.Run(2.1f);
        Kill(Alive(bystander)[0]);
        Assert.False(zoom.enabled);
        // With KillCamShown already set, the counting winning kill skips the camera and leaves
        // time at 1. A new level clears the flag within a frame.
        MissionSystem.KillCamShown = true;
        Kill(Alive(last)[0]);
        Assert.True(MissionSystem.IsMissionAccomplished());
        Assert.False(zoom.enabled);
        Assert.Equal(1f, Time.timeScale);

        Host.Reset();
        Level(1);
        Host.Frame();
        Assert.False(MissionSystem.KillCamShown);
    }

    [Fact]
    public void FormationEntersMovesTurnsSpeedsUpBombsAndDies()
    {
        Level(3);
        // Three shooting slots with no wait before the first shot. After entry the enemies are 2
        // apart at their initial positions, the group moves right at 2, and one shot is out.
        var group = Group(3, g => { g.Shoots = true; g.TimeToFirstShot = 0f; });
        Host.Run(2.2f);
        var enemies = Alive(group);
        Assert.Equal(3, MissionSystem.KillAllAmmount);
        Assert.Equal(new[] { 0.0, 2.0, 4.0 }, enemies.Select(e => Math.Round(e.transform.position.x - enemies[0].transform.position.x, 3)));
        Assert.All(enemies, e => AssertNear(e.GetInitialPosition(), e.transform.position));
        Assert.Equal(2f, group.CurrentGroupVelocity.x);
        Assert.Equal(1, Shots());

        // One wall touch turns the group. 0.3 s later it has dropped from 5 to 4 and moves left at
        // −2.
        Host.Touch(enemies[2].gameObject, Wall());
        Host.Run(0.3f);
        Assert.Equal(4f, enemies[0].transform.position.y, 3);
        Assert.Equal(-2f, group.CurrentGroupVelocity.x);

        Kill(enemies[1]);
        // Each death speeds the group up: with one of three dead the speed is −(2 + 4/3) ≈ −3.333,
        // still leftward.
        Assert.Equal(-(2f + 4f / 3f), group.CurrentGroupVelocity.x, 3);
        Kill(enemies[0]);
        Kill(enemies[2]);
        Assert.True(MissionSystem.IsMissionAccomplished());
        Assert.Equal(GlobalDeclarations.STATE.MissionComplete, GameLogic2d.Instance.State);
        // After the last kill the mission is complete, and within 0.6 s the group object has been
        // destroyed.
        Host.Run(0.6f);
        Assert.True(group == null);

        // A new one-enemy group is disabled and re-enabled, and the count of live shots does not
        // change over the next 2 s.
        var quiet = Group(1);
        Host.Run(2.2f);
        int shots = Shots();
        quiet.gameObject.SetActive(false);
        quiet.gameObject.SetActive(true);
        Host.Run(2f);
        Assert.Equal(shots, Shots());
    }

    [Fact]
    public void ReplacementsFollowTheQuantityTheEndlessGroupAndTheLevelEnd()
    {
        Level(3);
        // The first group replaces only one fallen member (ReplacementQuantity 1). The second does
        // not count towards winning, replaces its fallen and is then made infinite.
        var group = Group(2, g => { g.ReplaceFallenChild = true; g.ReplacementQuantity = 1; });
        var endless = Group(2, g => { g.ReplaceFallenChild = true; g.CountsTowardsWinning = false; });
        Host.Run(2.2f);
        endless.SetInfiniteGroup();

        // The first kill is replaced, so two stay alive, the kill target stays 3 and the speed
        // stays 2. The second kill is not replaced, leaving one enemy and raising the speed to 4.
        Kill(Alive(group)[0]);
        Assert.Equal(2, Alive(group).Length);
        Assert.Equal(3, MissionSystem.KillAllAmmount);
        Assert.Equal(2f, group.CurrentGroupVelocity.x);
        Host.Run(1f);
        Kill(Alive(group)[0]);
        Assert.Single(Alive(group));
        Assert.Equal(4f, group.CurrentGroupVelocity.x);

        // The endless group replaces its dead while the level runs. Once the counting group's last
        // kill wins the level, an endless kill is no longer replaced and one member remains.
        Kill(Alive(endless)[0]);
        Assert.Equal(2, Alive(endless).Length);
        Kill(Alive(group)[0]);
        Assert.True(MissionSystem.IsMissionAccomplished());
        Kill(Alive(endless)[0]);
        Assert.Single(Alive(endless));
    }

    [Fact]
    public void DoubleBombsOnlyBelowAnIntegerQuarterOfTheFormation()
    {
        Level(10);
        // Ten shooting slots with double bombs when dying. Eight kills leave two, which is not
        // below the integer quarter of ten (2), so by 5 s in all there is a single shot. One more
        // kill leaves one, below 2, and the next volley adds two shots for a total of 3.
        var group = Group(10, g => { g.Shoots = true; g.EnableDoubleBombsWhenDying = true; g.TimeToFirstShot = 2f; g.TimeBetweenShots = 10f; });
        Host.Run(2.1f);
        foreach (var enemy in Alive(group).Take(8)) Kill(enemy);
        Host.Run(2.9f);
        Assert.Equal(1, Shots());
        Kill(Alive(group)[0]);
        Host.Run(10f);
        Assert.Equal(3, Shots());
    }

    [Fact]
    public void BlockTurnsOnceACooldownOnlyForSettledEnemiesAndStopsAtMinimumY()
    {
        // MinimumYPosition 4.5 stops the drop: a turn from 5 would lower the row to 4, but it
        // halts at 4.5 and stays there on later turns.
        Level(3);
        var group = Group(3, g => g.MinimumYPosition = 4.5f);
        var wall = Wall();
        Host.Run(1.2f);
        var enemies = Alive(group);
        // At 1.2 s the enemies are still entering, so a wall touch does not turn the group and its
        // speed stays 2.
        Host.Touch(enemies[0].gameObject, wall);
        Host.Run(1f);
        Assert.Equal(2f, group.CurrentGroupVelocity.x);

        // Two touches at the same moment turn the group only once, to −2. A touch 0.6 s later
        // turns it back to 2, with y still held at 4.5.
        Host.Touch(enemies[0].gameObject, wall);
        Host.Touch(enemies[2].gameObject, wall);
        Host.Run(0.3f);
        Assert.Equal(-2f, group.CurrentGroupVelocity.x);
        Assert.Equal(4.5f, group.transform.position.y, 3);
        Host.Run(0.3f);
        Host.Touch(enemies[0].gameObject, wall);
        Host.Run(0.3f);
        Assert.Equal(2f, group.CurrentGroupVelocity.x);
        Assert.Equal(4.5f, group.transform.position.y, 3);
    }

    [Fact]
    public void PathsPinEnemiesShowUnitsOneByOneAndDrawLines()
    {
        Level(0);
        // The template's three points sit 3 units from its centre at 0°, 120° and 240°, turning at
        // 90° per second. In 0.5 s each point sweeps 45°, a chord of 2 × 3 × sin 22.5° ≈ 2.3. Each
        // enemy must move more than 1 and still sit on a path point, so the enemies are pinned to
        // the turning points.
        var template = Host.MarkAsset(Scenes.Go("CircularPath"));
        var path = template.AddComponent<CircularPath>();
        path.CenterPoint = Scenes.Go("Center", template);
        path.RotationSpeed = 90f;
        path.PathPoints = Enumerable.Range(0, 3).Select(i => Scenes.Go("Point" + i, template).transform).ToArray();
        for (int i = 0; i < 3; i++) path.PathPoints[i].localPosition = Quaternion.Euler(0f, 0f, 120f * i) * new Vector3(3f, 0f, 0f);
        var group = Group(3, g => { g.EnemyMovementPathTemplate = template; g.ActivateBlockLevelMovement = false; });
        Host.Run(2.2f);
        var enemies = Alive(group);
        var points = group.GetComponentsInChildren<CircularPath>()[0].PathPoints;
        var before = enemies.Select(e => e.transform.position).ToArray();
        Host.Run(0.5f);
        for (int i = 0; i < 3; i++)
        {
            Assert.True((before[i] - enemies[i].transform.position).magnitude > 1f);
            Assert.Contains(points, p => (p.position - enemies[i].transform.position).magnitude < 0.01f);
        }

        // The TARGET units show one at a time: one right after InitializePathControl, a second
        // after the 0.5 s delay, and the third after another 0.5 s.
        var control = Scenes.Go("Units").AddComponent<GroupPathControl>();
        control.EnemyUnityActivationDelay = 0.5f;
        var units = Enumerable.Range(0, 3).Select(i => Scenes.Go("Unit" + i, control.gameObject, "TARGET")).ToArray();
        control.InitializePathControl();
        Assert.Equal(1, units.Count(u => u.activeSelf));
        Host.Run(0.52f);
        Assert.Equal(2, units.Count(u => u.activeSelf));
        Host.Run(0.5f);
        Assert.Equal(3, units.Count(u => u.activeSelf));

        var line = Scenes.Go("Line").AddComponent<LineRenderer>();
        // The corners under the line sit at (0,0), (1,1) and (2,4). After a frame PathLineRenderer
        // has filled the line with 44 positions, and the LaserPath line has added itself to the
        // board's NeonPath.
        for (int i = 0; i < 3; i++) Scenes.Go("Corner" + i, line.gameObject).transform.position = new Vector3(i, i * i, 0f);
        line.gameObject.AddComponent<PathLineRenderer>();
        var laser = Scenes.Go("Laser").AddComponent<LineRenderer>();
        laser.gameObject.AddComponent<LaserPath>();
        Host.Frame();
        Assert.Equal(44, line.positionCount);
        Assert.Contains(laser, BoardStateManager.Instance.NeonPath);
    }

    [Fact]
    public void CircularPathFillsSlotsInOrderThenTheFirstFreedOne()
    {
        Scenes.Go("Freeze").AddComponent<FreezeLogic>();
        var go = Scenes.Go("Path");
        IFollowPath path = Scenes.Wired<CircularPath>(go, p =>
        {
            p.CenterPoint = go;
            p.PathPoints = Enumerable.Range(0, 3).Select(i => Scenes.Go("Point" + i, go).transform).ToArray();
            for (int i = 0; i < 3; i++) p.PathPoints[i].position = new Vector3(i, 1f, 0f);
        });
        var walkers = Enumerable.Range(0, 5).Select(i => Scenes.Go("Walker" + i).AddComponent<BaseEnemy>()).ToArray();
        // Four walkers on three points: the first three take the points in order, and the fourth
        // gets no slot, so its initial position stays zero.
        foreach (var walker in walkers.Take(4)) path.PutOnPath(walker.gameObject, false);
        Assert.Equal(path.GetPathPointsAsVector(), walkers.Take(3).Select(w => w.GetInitialPosition()));
        Assert.Equal(Vector3.zero, walkers[3].GetInitialPosition());

        // Destroy takes effect at the end of the frame, so a frame runs before checking. Freeing
        // slots 1 and 2 makes the first freed one, at (1, 1, 0), the next initial position, and
        // the fifth walker takes it.
        UnityEngine.Object.Destroy(walkers[1].gameObject);
        UnityEngine.Object.Destroy(walkers[2].gameObject);
        Host.Frame();
        Assert.Equal(new Vector3(1f, 1f, 0f), path.GetPathInitialPosition());
        path.PutOnPath(walkers[4].gameObject, false);
        Assert.Equal(new Vector3(1f, 1f, 0f), walkers[4].GetInitialPosition());
    }

    [Fact]
    public void PathSectionPicksAnyOfItsPaths()
    {
        var section = Scenes.Go("Section");
        for (int i = 0; i < 3; i++) Scenes.Wired<CircularPath>(Scenes.Go("Path" + i, section), p => p.PathPoints = new Transform[0]);
        var paths = section.AddComponent<PathSection>();
        // Sixty random picks among three paths turn up all three. The chance of missing one is
        // about 3 × (2/3)^60, negligibly small.
        Assert.Equal(3, Enumerable.Range(0, 60).Select(i => paths.GetRandomPath()).Distinct().Count());
    }

    [Fact]
    public void ShotBouncesAndSplattersOnTheBoardAndScoresOnTheShadow()
    {
        Level(0);
        var shot = TrickPoolManager.Instance.GetEnemyProjectile(Laser);
        var board = Scenes.Go("Board", null, "BOARD");
        // Hitting a BOARD-tagged object makes the laser bounce: it stays active, switches to
        // gravity 1, moves upward, plays Shot_1 and leaves one child on the board.
        Host.Hit(shot, board, Vector2.up, Vector2.zero);
        Host.Frame();
        Assert.True(shot.activeSelf);
        Assert.Equal(1f, shot.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.y > 0f);
        Assert.Equal("Shot_1", Host.PlayedState(shot.GetComponent<Animator>()));
        Assert.Equal(1, board.transform.childCount);

        var shadow = Scenes.Go("Shadow", null, "SHADOW");
        shadow.AddComponent<Collider2D>();
        // Touching the shadow pops the shot, scoring SpitScore times the global multiplier, and
        // returns it to the pool. The next request hands back the same object with its gravity
        // reset to 0.
        Host.Touch(shot, shadow);
        Assert.False(shot.activeSelf);
        Assert.Equal(GlobalDeclarations.SpitScore * Ball2d.GlobalScoreMultiplier, ScoreManager.Instance.GetCurrentScore());
        Assert.Same(shot, TrickPoolManager.Instance.GetEnemyProjectile(Laser));
        Assert.Equal(0f, shot.GetComponent<Rigidbody2D>().gravityScale);

        // Turned into a bomb, the same shot survives a hit on a DESTRUCTIBLE object.
        shot.GetComponent<EnemyProjectile>().ProjectileType = GlobalDeclarations.EnemyProjectileType.Bomb;
        Host.Hit(shot, Scenes.Go("Destructible", null, "DESTRUCTIBLE"), Vector2.up, Vector2.zero);
        Host.Frame();
        Assert.True(shot.activeSelf);
    }

    [Theory]
    [InlineData("BOARD", 3)]
    [InlineData("BUMPER", 3)]
    [InlineData("BOUNDARY", 3)]
    [InlineData("Untagged", 1)]
    [InlineData("FLIPPER", 1)]
    [InlineData("DESTRUCTIBLE", 0)]
    public void ShotBurstsOnTheHitThatReachesItsSurfaceLimit(string tag, int burstHit)
    {
        // For each tag the shot bursts on the burstHit-th hit: 3 for board, bumper and boundary,
        // and 1 for untagged and flipper. DESTRUCTIBLE never bursts it, so the loop stops at the
        // cap of 5 with the shot still active. The second round takes a shot from the pool again
        // and expects the same count.
        Level(0);
        var surface = Scenes.Go("Surface", null, tag);
        for (int round = 0; round < 2; round++)
        {
            var shot = TrickPoolManager.Instance.GetEnemyProjectile(Laser);
            int hits = 0;
            while (shot.activeSelf && hits < 5)
            {
                Host.Hit(shot, surface, Vector2.up, Vector2.zero);
                hits++;
                Host.Frame();
            }
            Assert.Equal(burstHit == 0 ? 5 : burstHit, hits);
            Assert.Equal(burstHit == 0, shot.activeSelf);
        }
    }

    [Fact]
    public void FreezeStopsEveryEnemyForItsDurationAndWaitsOutTheCooldown()
    {
        Level(3);
        // A shooting group with 0.5 s between shots. Freezing for just under FreezeDuration keeps
        // the enemy still and clears the one shot out. 0.2 s later, once the freeze is over, the
        // enemy moves again.
        var group = Group(3, g => { g.Shoots = true; g.TimeToFirstShot = 0f; g.TimeBetweenShots = 0.5f; });
        Host.Run(2.2f);
        var enemy = Alive(group)[0].transform;
        Assert.Equal(1, Shots());
        Assert.True(StillAfterFreeze(enemy, FreezeLogic.Instance.FreezeDuration - 0.1f));
        Assert.Equal(0, Shots());
        float x = enemy.position.x;
        Host.Run(0.2f);
        Assert.NotEqual(x, enemy.position.x);

        // A freeze started straight away does not hold the enemy. After the rest of
        // FreezeCountdown beyond the freeze duration has been waited out, a new freeze holds it
        // again.
        Assert.False(StillAfterFreeze(enemy, 0.5f));
        Host.Run(GlobalDeclarations.FreezeCountdown - FreezeLogic.Instance.FreezeDuration);
        Assert.True(StillAfterFreeze(enemy, 0.5f));
    }

    /// <summary>
    /// Starts a freeze and reports whether the enemy's x stayed exactly the same over the given
    /// seconds.
    /// </summary>
    static bool StillAfterFreeze(Transform enemy, float seconds)
    {
        FreezeLogic.Instance.FreezeEverything();
        float x = enemy.position.x;
        Host.Run(seconds);
        return x == enemy.position.x;
    }

    [Fact]
    public void FreezeLastsLongerPerUpgradeLevelAboveTheFirst()
    {
        // Upgrade level 3 adds two steps to the base duration, since each level above the first
        // adds FreezeBallDurationUpgradePerLevel.
        PlayerPrefs.SetInt("DurationUpgrade_IceBall", 3);
        Scenes.Go("Freeze").AddComponent<FreezeLogic>();
        Assert.Equal(GlobalDeclarations.BaseFreezeDuration + 2 * GlobalDeclarations.FreezeBallDurationUpgradePerLevel, FreezeLogic.Instance.FreezeDuration);
    }
}
