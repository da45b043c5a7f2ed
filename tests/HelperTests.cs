/*
 * Runs the static helpers against the engine host and checks their results: camera and time
 * settings, scale and move coroutines, 2D explosion forces, board and flipper math, particle and
 * sprite renderer settings, stored ints, opened links, string and e-mail checks, the spline and a
 * real-time wait. The single broad fact calls many helpers in sequence and shares one scene, while
 * the theories pin edge cases of single calculations. Each case starts from the host reset done by
 * the base class, so objects never carry over between cases.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests : HostTest
{
    /// <summary>
    /// Both colours are fully opaque, so a colour change can be checked for keeping or replacing
    /// the old alpha.
    /// </summary>
    static readonly Color Red = new Color(1f, 0f, 0f, 1f), Blue = new Color(0f, 0f, 1f, 1f);

    /// <summary>
    /// Empty behaviour, used here only to start the coroutines under test.
    /// </summary>
    class Runner : MonoBehaviour
    {
    }

    /// <summary>
    /// Gives each system a half-transparent green start colour, so later checks can tell which
    /// systems a colour change touched and whether their alpha survived.
    /// </summary>
    static ParticleSystem Particles(string name, GameObject parent = null)
    {
        var system = Scenes.Go(name, parent).AddComponent<ParticleSystem>();
        var main = system.main;
        main.startColor = new Color(0f, 1f, 0f, 0.5f);
        return system;
    }

    [Fact]
    public void EachHelperCallReturnsItsResult()
    {
        var camera = Scenes.Camera();
        camera.transform.position = new Vector3(3f, 4f, -10f);
        // 540 by 960 screen units are expected to span 5.625 by 10 world units, the same 0.5625
        // ratio, with z coming back as 0.
        Assert.Equal(new Vector3(5.625f, 10f, 0f), camera.ScreenToWorldLength(new Vector3(540f, 960f, 0f)));
        HelperMethods.SetTargetFramerate();
        Assert.Equal(new[] { 0.02f, 0.33f }, new[] { Time.fixedDeltaTime, Time.maximumDeltaTime });

        var runner = Scenes.Go("Runner").AddComponent<Runner>();
        var scaled = Scenes.Go("Scaled");
        var moved = Scenes.Go("Moved");
        int finished = 0;
        // Scales from 1 to 3 over 0.1 s; finished counts callback calls, so the later check proves
        // the callback runs exactly once.
        runner.StartCoroutine(HelperMethods.CR_DoScale(Vector3.one, Vector3.one * 3f, 0.1f, scaled, () => finished++));
        // Zero duration with a null callback: the move must land at once, since the position is
        // checked before any time passes.
        runner.StartCoroutine(HelperMethods.CR_DoMove(Vector3.zero, Vector3.right, 0f, moved, null));
        Assert.Equal(Vector3.right, moved.transform.position);
        // At 0.04 s the scale must lie strictly between the ends; at 0.12 s in all it must sit
        // exactly on the target.
        Host.Run(0.04f);
        Assert.InRange(scaled.transform.localScale.x, 1.1f, 2.9f);
        Host.Run(0.08f);
        Assert.Equal(Vector3.one * 3f, scaled.transform.localScale);
        Assert.Equal(1, finished);

        var body = Scenes.Go("Body").AddComponent<Rigidbody2D>();
        body.transform.position = new Vector3(2f, 0f, 0f);
        // Both calls push the body at (2, 0) away from the origin within radius 5, the second with
        // an extra 5f; the sum is expected to be the velocity (12, 3) scaled by one fixed step.
        HelperMethods.AddExplosionForce(body, 10f, Vector3.zero, 5f);
        HelperMethods.AddExplosionForce(body, 10f, Vector3.zero, 5f, 5f);
        Assert.Equal(new Vector2(12f, 3f) * Time.fixedDeltaTime, body.velocity);

        // sign takes -1 then 1; multiplying x by -sign means -1 expects x in 10..15 and 1 expects
        // x in -15..-10, opposite the sign.
        for (int sign = -1; sign <= 1; sign += 2)
        {
            Vector2 outside = HelperMethods.GetRandomOutOfBoardPosition(sign);
            Assert.InRange(outside.x * -sign, 10f, 15f);
            Assert.InRange(outside.y, -5f, 19f);
        }

        Assert.Equal(22.5f, HelperMethods.CalculateInterpolationAngle(0.5f));
        Assert.Equal(new Vector3(3f, 13.5f, 0f), HelperMethods.ConvertAngleIntoForceVector(22.5f, 0.5f));

        var effect = Particles("Effect");
        var inner = Particles("Inner", effect.gameObject);
        // The order, layer and emission calls target the root but are checked on the nested
        // system, so they must reach children; a null object must be tolerated.
        HelperMethods.ChangeParticleRendererSortOrder(effect.gameObject, 7);
        HelperMethods.ChangeParticleRendererSortOrder(null, 8);
        HelperMethods.ChangeParticleRendererSortingLayer(effect.gameObject, 3);
        HelperMethods.SetParticleRendererEmission(effect.gameObject, false);
        var innerRenderer = inner.GetComponent<Renderer>();
        Assert.True(innerRenderer.sortingOrder == 7 && innerRenderer.sortingLayerID == 3 && !inner.enableEmission);
        // With both flags true only the root's start colour changes and its 0.5 alpha is kept; the
        // plain call then sets the child to Blue, alpha included.
        HelperMethods.ChangeParticleRendererColor(effect.gameObject, Red, true, true);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), effect.main.startColor.color);
        Assert.Equal(new Color(0f, 1f, 0f, 0.5f), inner.main.startColor.color);
        HelperMethods.ChangeParticleRendererColor(effect.gameObject, Blue);
        Assert.Equal(Blue, inner.main.startColor.color);
        var sprite = Scenes.Go("Sprite", scaled).AddComponent<SpriteRenderer>();
        HelperMethods.SetChildrenSortOrder(9, scaled);
        Assert.Equal(9, sprite.sortingOrder);

        HelperMethods.SetInt("Key", 5);
        // A missing key reads as 0.
        Assert.Equal(new[] { 5, 0 }, new[] { HelperMethods.GetInt("Key"), HelperMethods.GetInt("Missing") });
        HelperMethods.OpenUrl("https://example.org");
        HelperMethods.OpenFbUrl("page");
        Assert.Equal(new[] { "https://example.org", "fb://profile/page" }, Host.OpenedUrls);

        Assert.Equal("a+b-c", "a-b-c".ReplaceFirst("-", "+"));
        Assert.Equal("a-b+c", "a-b-c".ReplaceLast("-", "+"));
        Assert.Throws<ArgumentNullException>(() => RegexUtils.IsValidEmail(null));

        var curve = new SplineCurve();
        // Four evenly spaced points on the x axis: at t = 0.5 the curve sits midway between the
        // second and third, at x = 1.5.
        curve.ApplyPoints(Vector2.zero, Vector2.right, Vector2.right * 2f, Vector2.right * 3f);
        Assert.Equal(new Vector2(1.5f, 0f), curve.GetPoint(0.5f));

        // Time scale 0 freezes scaled time, yet the wait still ends: 0.08 s of real time keeps it
        // going and 0.02 s more reaches the 0.1 s limit.
        IEnumerator wait = CoroutineUtil._WaitForRealSeconds(0.1f);
        Time.timeScale = 0f;
        Assert.True(wait.MoveNext());
        Host.Run(0.08f);
        Assert.True(wait.MoveNext());
        Host.Run(0.02f);
        Assert.False(wait.MoveNext());
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(8, 3)]
    public void ScoreMultiplierIsOneBelowFourKillsThenTheLogOfTheKills(int kills, int multiplier)
    {
        // Also checks the round trip: the kill count given for a multiplier maps back to it; 1
        // kill gives 1 and 8 give 3.
        Assert.Equal(multiplier, HelperMethods.GetMultiplierFromEnemies(kills));
        Assert.Equal(multiplier, HelperMethods.GetMultiplierFromEnemies(HelperMethods.GetEnemiesForMultiplier(multiplier)));
    }

    [Theory]
    [InlineData(4f, 0f, 3f, 0.25f)]
    [InlineData(0f, 4f, 6f, 1f)]
    public void InterpolatedPercentageIsTheUnsignedShareCappedAtOne(float from, float to, float current, float expected)
    {
        // From 4 towards 0 with 3 reached, 1 of 4 units is covered, giving 0.25; reaching 6 on the
        // way from 0 to 4 overshoots and caps at 1. The vector overload gets disagreeing y values
        // yet must give the same share.
        Assert.Equal(expected, HelperMethods.GetInterpolatedPercentage(from, to, current));
        Assert.Equal(expected, HelperMethods.GetInterpolatedPercentage(new Vector3(from, 9f, 0f), new Vector3(to, -9f, 0f), new Vector3(current, 5f, 0f)));
    }

    [Theory]
    [InlineData(60f, 1f)]
    [InlineData(15f, 0.5f)]
    [InlineData(3f, 0.3f)]
    public void ForceMagnitudeScaleIsClampedBetweenTheMinimumAndOne(float force, float scale)
    {
        // 60 caps at 1, 3 is raised to the 0.3 floor, and 15 lies between, giving 0.5.
        Assert.Equal(scale, HelperMethods.ConvertForceMagnitudeToScale(force));
    }

    [Theory]
    [InlineData(1f, 1f, 45f)]
    [InlineData(1f, -1f, -45f)]
    public void AngleBetweenVectorsIsNegativeWhenTheSecondLiesBelow(float x, float y, float angle)
    {
        // The offset from the first point to the second is (x, y); 45 and -45 match its direction,
        // since (1, 1) and (2, 2) are parallel yet give 45. Compared to three decimals.
        Assert.Equal(angle, HelperMethods.AngleBetweenVector2(new Vector2(1f, 1f), new Vector2(1f + x, 1f + y)), 3);
    }

    [Theory]
    [InlineData(0.5f, 20f, 0.5f, 0.9f)]
    [InlineData(0.75f, 32.5f, 0.65f, 0.8f)]
    [InlineData(-1f, 0f, 0.2f, 1f)]
    [InlineData(2f, 45f, 0.8f, 0.7f)]
    public void FlipperSettingIsTheStoredOneInterpolatedOrTheNearestEnd(float hit, float angle, float powerX, float powerY)
    {
        // Hits 2 and -1 give the end settings; 0.75 gives the mean of the 0.5 setting and the
        // upper end (20 and 45 average to 32.5, 0.5 and 0.8 to 0.65, 0.9 and 0.7 to 0.8).
        FlipperSetting setting = HelperMethods.CalculateFlipperSetting(hit);
        Assert.Equal(new[] { angle, powerX, powerY }, new[] { setting.Angle, setting.Power.x, setting.Power.y }, (a, b) => Math.Abs(a - b) < 1e-4f);
    }

    [Fact]
    public void AdjustChildrenSortOrderSkipsSpritesBelowTheMinimumAndInactiveChildren()
    {
        var parent = Scenes.Go("Board");
        // Board, Below, Above and Hidden get orders 0, -1, 3 and 5 in that order; Hidden is then
        // deactivated.
        var sprites = new[] { parent, Scenes.Go("Below", parent), Scenes.Go("Above", parent), Scenes.Go("Hidden", parent) }
            .Select((go, i) => { var s = go.AddComponent<SpriteRenderer>(); s.sortingOrder = new[] { 0, -1, 3, 5 }[i]; return s; }).ToArray();
        sprites[3].gameObject.SetActive(false);
        // Adding 10 with layer Ramp reaches orders 0 (the minimum is inclusive) and 3; -1 is below
        // the minimum and Hidden is inactive, so both keep their order and the Default layer.
        HelperMethods.AdjustChildrenSortOrder(10, parent, 0, "Ramp");
        Assert.Equal(new[] { "10 Ramp", "-1 Default", "13 Ramp", "5 Default" }, sprites.Select(s => s.sortingOrder + " " + s.sortingLayerName));
    }

    [Theory]
    [InlineData(null, "-", "+", "", "")]
    [InlineData("abc", "", "+", "abc", "abc")]
    [InlineData("abc", "x", "+", "abc", "abc")]
    [InlineData("a-b", "-", null, "ab", "ab")]
    public void ReplaceFirstAndLastTreatNullAsEmptyAndKeepTextWithoutAMatch(string text, string oldText, string newText, string first, string last)
    {
        // Null text gives an empty string, an empty or absent search returns the text unchanged,
        // and a null replacement deletes the match.
        Assert.Equal(first, text.ReplaceFirst(oldText, newText));
        Assert.Equal(last, text.ReplaceLast(oldText, newText));
    }

    [Theory]
    [InlineData("see HTTPS://x.org", true)]
    [InlineData("ftp://x.org", false)]
    [InlineData(null, false)]
    public void IsUrlLooksForAnHttpSchemeAnywhere(string text, bool isUrl)
    {
        // Case is ignored and the scheme may follow other words; other schemes and null give
        // false.
        Assert.Equal(isUrl, StringHelper.IsUrl(text));
    }

    [Theory]
    [InlineData("a.b_c-d@mail.co.uk", true)]
    [InlineData("a@b.museum", false)]
    public void EmailNeedsANameADomainAndAShortLastLabel(string email, bool valid)
    {
        // Dots, underscore, hyphen and several domain labels pass, while a six-letter last label
        // fails.
        Assert.Equal(valid, RegexUtils.IsValidEmail(email));
    }

    [Fact]
    public void SplineRunsFromTheSecondPointToTheThird()
    {
        Vector2 a = new Vector2(-2f, 5f), b = new Vector2(0f, 1f), c = new Vector2(3f, 2f), d = new Vector2(7f, -4f);
        // At t = 0 the curve starts exactly at b; at t = 1 it reaches c within 1e-5.
        Assert.Equal(b, SplineCurve.GetPoint(a, b, c, d, 0f));
        Assert.True((SplineCurve.GetPoint(a, b, c, d, 1f) - c).magnitude < 1e-5f);
    }
}
