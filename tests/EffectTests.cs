/*
 * Checks the visual effect components one at a time: tweens and blinkers that change alpha, scale,
 * position, colour or texture offsets over time; enablers that switch things on after a delay; a
 * pop-up's sounds; and particle trails, shooting stars, projectile sprites and particle-system
 * helpers. Each theory case builds a fresh object and target, adds the component, and samples its
 * output at chosen moments. Until measures those moments on Time.realtimeSinceStartup, so each is
 * an absolute time rather than an offset from the previous sample. Live lists every live object of
 * a type.
 */
using System;
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : HostTest
{
    static readonly Color Clear = new Color(0f, 0f, 0f, 0f), Red = new Color(1f, 0f, 0f, 1f), Blue = new Color(0f, 0f, 1f, 1f);

    /// <summary>
    /// The 1e-4 margin means a clock landing a hair below the target, such as 0.49999 for 0.5,
    /// already counts as reached instead of costing one more frame.
    /// </summary>
    static void Until(float seconds)
    {
        while (Time.realtimeSinceStartup < seconds - 1e-4f) Host.Frame();
    }

    static T[] Live<T>()
    {
        // Cast<T> lets T be any type, not only a Component subclass.
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    [Theory]
    [InlineData("AlphaLerp")]
    [InlineData("AppearWithPunch")]
    [InlineData("Blink")]
    [InlineData("BlinkAndGoAway")]
    [InlineData("BlinkAsymmetric")]
    [InlineData("LerpUIImageAlpha")]
    [InlineData("PositionLerp")]
    [InlineData("ScaleLerp")]
    [InlineData("ShaderBasedGlow")]
    [InlineData("MaskedSpriteOffset")]
    [InlineData("PlanetOffset")]
    [InlineData("AnimatorEnabler")]
    [InlineData("GameObjectEnabler")]
    [InlineData("PopUpAnimation")]
    public void EachTweenAndBlinkerChangesItsTargetOverTime(string script)
    {
        var go = Scenes.Go(script);
        var target = Scenes.Go("Target");
        switch (script)
        {
            // With a 0.5 s lerp between clear and white, alpha is 0 at 0.5 s and 1 at 1 s, one
            // full duration apart.
            case "AlphaLerp":
                var sprite = go.AddComponent<SpriteRenderer>();
                var alpha = go.AddComponent<AlphaLerp>();
                alpha.LerpDuration = 0.5f;
                alpha.MinColor = Clear;
                alpha.MaxColor = Color.white;
                Until(0.5f);
                Assert.Equal(0f, sprite.color.a, 3);
                Until(1f);
                Assert.Equal(1f, sprite.color.a, 3);
                break;
            // Scale stays 1 through the 0.2 s delay and, with punch 1, overshoots above 1.5 a
            // tenth of a second later. It settles back to 1 by 0.8 s, which is past the delay plus
            // the 0.5 s lerp (0.7 s).
            case "AppearWithPunch":
                var punch = go.AddComponent<AppearWithPunch>();
                punch.PunchAmount = 1f;
                punch.LerpDuration = 0.5f;
                punch.DelayStartSeconds = 0.2f;
                Until(0.2f);
                Assert.Equal(1f, go.transform.localScale.x);
                Until(0.3f);
                Assert.True(go.transform.localScale.x > 1.5f);
                Until(0.8f);
                Assert.Equal(1f, go.transform.localScale.x, 3);
                break;
            case "Blink":
                // With 0.1 s per phase, samples at 0.06, 0.16 and 0.26 s each land mid-phase,
                // giving on, off, on.
                Scenes.Wired<Blink>(go, b => { b.BlinkingObject = target; b.BlinkDuration = 0.1f; });
                Assert.Equal(new[] { true, false, true }, new[] { 0.06f, 0.16f, 0.26f }.Select(t => { Until(t); return target.activeSelf; }));
                break;
            case "BlinkAndGoAway":
                var blinking = go.AddComponent<SpriteRenderer>();
                // InvincibilityActivated is set first so the case can see BlinkAndGoAway clear it
                // when it finishes.
                GameLogic2d.InvincibilityActivated = true;
                Scenes.Wired<BlinkAndGoAway>(go, b => b.TimesToBlink = 2);
                // Alpha starts at 0.6 and is back at 1 by 0.4 s. After two blinks, by 1.26 s, the
                // object has deactivated itself and cleared invincibility.
                Assert.Equal(0.6f, blinking.color.a, 3);
                Until(0.4f);
                Assert.Equal(1f, blinking.color.a);
                Until(1.26f);
                Assert.False(go.activeSelf || GameLogic2d.InvincibilityActivated);
                break;
            case "BlinkAsymmetric":
                // Unlike Blink, this starts off, so the same mid-phase samples read off, on, off.
                // Re-enabling the component's object sets the target back to off, even though the
                // target was forced on just before.
                Scenes.Wired<BlinkAsymmetric>(go, b => { b.BlinkingObject = target; b.BlinkDurationOn = b.BlinkDurationOff = 0.1f; });
                Assert.Equal(new[] { false, true, false }, new[] { 0.06f, 0.16f, 0.26f }.Select(t => { Until(t); return target.activeSelf; }));
                go.SetActive(false);
                target.SetActive(true);
                go.SetActive(true);
                Assert.False(target.activeSelf);
                break;
            case "LerpUIImageAlpha":
                var image = go.AddComponent<Image>();
                // DisableAtEnd deactivates the object once the 1 s fade to clear ends. Sampling at
                // 1.04 s leaves a little room for frame timing.
                Scenes.Wired<LerpUIImageAlpha>(go, l => { l.LerpDuration = 1f; l.FromColor = new Color(1f, 1f, 1f, 0.4f); l.ToColor = Clear; l.DisableAtEnd = true; });
                Assert.Equal(0.8f, image.color.a, 3);
                Until(1.04f);
                Assert.False(go.activeSelf);
                Assert.Equal(0f, image.color.a);
                break;
            case "PositionLerp":
                var move = go.AddComponent<PositionLerp>();
                // With variations of +1 and −1 in y and a 1 s duration, y swings between the two
                // ends: 1 at 0.52 s, −1 at 1.02 s, then again 1 and −1. Each sample is rounded to
                // three places.
                move.StartVariation = Vector3.up;
                move.EndVariation = new Vector3(0f, -1f, 0f);
                move.LerpDuration = 1f;
                Assert.Equal(new[] { 1f, -1f, 1f, -1f }, new[] { 0.52f, 1.02f, 1.52f, 2.02f }.Select(t => { Until(t); return (float)System.Math.Round(go.transform.position.y, 3); }));
                break;
            case "ScaleLerp":
                // Looping with 0.5 s per pass, the rounded x scale reads 0, 1, 0, 1 at 0.04, 0.5,
                // 0.56 and 1 s. At 0.56 s it reads 0, since 0.06 s into a restarted pass is only
                // 0.12 of the way. A ping-pong would still round to 1 there, so the loop restarts
                // from 0.
                var scale = go.AddComponent<ScaleLerp>();
                scale.LerpDuration = 0.5f;
                scale.Loop = true;
                Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { 0.04f, 0.5f, 0.56f, 1f }.Select(t => { Until(t); return (int)System.Math.Round(go.transform.localScale.x); }));
                break;
            case "ShaderBasedGlow":
                var glowing = go.AddComponent<Image>();
                // The image gets its own material copy, so the case can check by reference that
                // disabling the glow swaps the material out and enabling it puts it back.
                var glowMaterial = glowing.material = new Material(glowing.material);
                target.SetActive(false);
                var glow = Scenes.Wired<ShaderBasedGlow>(go, g => { g.GlowMax = Red; g.GlowMin = Blue; g.GlowDuration = 0.2f; g.RelatedIndicator = target; });
                // With a 0.2 s glow, the colour is at GlowMin (blue) at 0.38 s and at GlowMax
                // (red) at 0.58 s. By then the related indicator has come on.
                Until(0.38f);
                Assert.Equal(Blue, glowing.color);
                Until(0.58f);
                Assert.Equal(Red, glowing.color);
                Assert.True(target.activeSelf);
                glow.SetGlowEnabled(false);
                Assert.False(target.activeSelf || glowing.material == glowMaterial);
                glow.SetGlowEnabled(true);
                Assert.True(target.activeSelf && glowing.material == glowMaterial);
                break;
            case "MaskedSpriteOffset":
                var masked = go.AddComponent<SpriteRenderer>();
                // AddOffset adds to the initial offset: (0.5, 0) + (0.25, 0.1) = (0.75, 0.1).
                // Re-enabling the object resets the offset to the initial (0.5, 0).
                var offset = Scenes.Wired<MaskedSpriteOffset>(go, m => m.InitialOffset = new Vector2(0.5f, 0f));
                offset.AddOffset(0.25f, 0.1f);
                Assert.Equal(new Vector2(0.75f, 0.1f), masked.sharedMaterial.GetTextureOffset("_MainTex"));
                go.SetActive(false);
                go.SetActive(true);
                Assert.Equal(new Vector2(0.5f, 0f), masked.sharedMaterial.GetTextureOffset("_MainTex"));
                break;
            case "PlanetOffset":
                var planet = go.AddComponent<SpriteRenderer>();
                // The offset grows by Speed per second. After 0.5 s it is (1 × 0.5, 0.5 × 0.5) =
                // (0.5, 0.25), and Tiling becomes the texture scale.
                Scenes.Wired<PlanetOffset>(go, p => { p.Speed = new Vector3(1f, 0.5f, 0f); p.Tiling = new Vector2(2f, 2f); });
                Until(0.5f);
                Vector2 scrolled = planet.material.GetTextureOffset("_MainTex");
                Assert.Equal(0.5f, scrolled.x, 3);
                Assert.Equal(0.25f, scrolled.y, 3);
                Assert.Equal(new Vector2(2f, 2f), planet.material.mainTextureScale);
                break;
            case "AnimatorEnabler":
                var shown = go.AddComponent<Image>();
                var animator = Scenes.Animator(go, 0.3f);
                // At time scale 0 the delay still runs out, so it counts unscaled time. The image
                // and animator are off at 0.1 s and on by 0.24 s, past the 0.2 s delay, playing
                // AnimatorEnabler_0. By 0.6 s the animator has switched itself off again.
                Time.timeScale = 0f;
                Scenes.Wired<AnimatorEnabler>(go, a => a.Delay = 0.2f);
                Until(0.1f);
                Assert.False(shown.enabled || animator.enabled);
                Until(0.24f);
                Assert.True(shown.enabled && animator.enabled);
                Assert.Equal("AnimatorEnabler_0", Host.PlayedState(animator));
                Until(0.6f);
                Assert.False(animator.enabled);
                break;
            case "GameObjectEnabler":
                target.SetActive(false);
                // The targets are switched on as soon as the component is set up, without a frame
                // being run.
                Scenes.Wired<GameObjectEnabler>(go, e => e.ToEnable = new[] { target });
                Assert.True(target.activeSelf);
                break;
            case "PopUpAnimation":
                Scenes.Music(go);
                var popUp = go.AddComponent<WonGamePopUpAnimation>();
                // With PlaySounds false, entering the menu adds no AudioSource. With it true,
                // exiting plays exactly one source, whose clip is swoosh.
                popUp.PlaySounds = false;
                popUp.EnterMenu();
                Assert.Empty(go.GetComponentsInChildren<AudioSource>());
                popUp.PlaySounds = true;
                popUp.ExitMenu();
                Assert.Equal("swoosh", go.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying).clip.name);
                break;
        }
    }

    [Theory]
    [InlineData("Trail")]
    [InlineData("ShootingStars")]
    [InlineData("ProjectileSprite")]
    [InlineData("ParticleSystems")]
    public void ParticlesAndTrailsDropLaunchTintAndEnd(string part)
    {
        var go = Scenes.Go(part);
        switch (part)
        {
            case "Trail":
                var particle = Scenes.Go("TrailParticle");
                particle.SetActive(false);
                Host.MarkAsset(particle);
                particle.AddComponent<SpriteRenderer>();
                Scenes.Animator(particle, 0.2f);
                particle.AddComponent<AnimatedTrailParticle>();
                go.AddComponent<SpriteRenderer>();
                // A trail three long, sampled every 0.02 s, is moved up one unit per frame to y 5.
                // It keeps only the three newest sprites, at y 3, 4 and 5, all red and turned 90°
                // along the upward motion.
                Scenes.Wired<ParticleBasedTrail>(go, t => { t.trailLength = 3; t.TrailParticle = particle; t.TrailUpdateInterval = 0.02f; t.TrailColor = Red; });
                for (int y = 1; y <= 5; y++)
                {
                    go.transform.position = new Vector3(0f, y, 0f);
                    Host.Frame();
                }
                var sprites = Live<SpriteRenderer>().Where(s => s.name == "Sprite Trail").ToArray();
                Assert.Equal(new[] { 3f, 4f, 5f }, sprites.Select(s => s.transform.position.y).OrderBy(y => y));
                Assert.All(sprites, s => Assert.True(s.color == Red && Math.Abs(s.transform.eulerAngles.z - 90f) < 1e-3f));
                // The older a sprite, the lower it sorts.
                Assert.Equal(3, sprites.Select(s => s.sortingOrder).Distinct().Count());
                Assert.Equal(sprites.OrderBy(s => s.transform.position.y), sprites.OrderBy(s => s.sortingOrder));
                // By 0.5 s no trail particle is active any more. One more move, this time to the
                // right, reuses one of the earlier sprites rather than making a new one, now at 0°
                // for horizontal motion.
                Until(0.5f);
                Assert.Empty(Live<AnimatedTrailParticle>());
                go.transform.position = new Vector3(1f, 5f, 0f);
                Host.Frame();
                var reused = Live<AnimatedTrailParticle>().Single();
                Assert.Contains(reused.GetComponent<SpriteRenderer>(), sprites);
                Assert.Equal(0f, reused.transform.eulerAngles.z);
                break;
            case "ShootingStars":
                var points = new[] { Scenes.Go("Point0", go), Scenes.Go("Point1", go) };
                var stars = go.AddComponent<ShootingStarController>();
                // With delays of 0.1 to 0.2 s, one second launches at least two stars from each
                // point, and the counts differ by at most one, so launches are spread across the
                // points. The first star under each point is active at that point's origin.
                stars.ShootingStarTemplate = Host.MarkAsset(Scenes.Go("Star"));
                stars.MinShootingStarDelay = 0.1f;
                stars.MaxShootingStarDelay = 0.2f;
                Until(1f);
                int[] launched = points.Select(p => p.transform.childCount).ToArray();
                Assert.True(launched.Min() >= 2 && launched.Max() - launched.Min() <= 1);
                Assert.All(points.Select(p => p.transform.GetChild(0)), s => Assert.True(s.gameObject.activeSelf && s.localPosition == Vector3.zero));
                break;
            case "ProjectileSprite":
                var sprite = go.AddComponent<SpriteRenderer>();
                var trail = go.AddComponent<TrailRenderer>();
                var choices = new[] { Scenes.Sprite("red"), Scenes.Sprite("blue") };
                // Each candidate sprite gets its own pixel colour so the chosen one can be told
                // apart. The trail tint is that colour's red and blue times 0.4, with green 0 and
                // alpha 1; red gives (0.4, 0, 0, 1).
                choices[0].texture.SetPixel(0, 0, Red);
                choices[1].texture.SetPixel(0, 0, Blue);
                Scenes.Wired<ProjectileSpriteRandomizer>(go, p => p.ProjectileSprites = choices);
                Assert.Contains(sprite.sprite, choices);
                Color centre = sprite.sprite.texture.GetPixel(0, 0);
                Assert.Equal(new Color(centre.r * 0.4f, 0f, centre.b * 0.4f, 1f), trail.material.GetColor("_TintColor"));
                break;
            case "ParticleSystems":
                var system = go.AddComponent<ParticleSystem>();
                go.AddComponent<TimeIndependantParticleSystem>();
                var parent = Scenes.Go("Parent");
                var burst = Scenes.Go("Burst", parent).AddComponent<ParticleSystem>();
                burst.gameObject.AddComponent<AutoDestroyParticleSystem>().DestroyParent = true;
                var settings = burst.main;
                settings.loop = false;
                settings.duration = 0.1f;
                // At time scale 0 for 0.2 s, the time-independent system's time has moved 0.2 s
                // while it reports not playing. The 0.1 s non-looping burst is still playing and
                // its parent still exists. At scale 1, 0.12 s later the burst has ended and
                // DestroyParent has destroyed the parent. == is used so Unity's destroyed-object
                // null check applies.
                Time.timeScale = 0f;
                Host.Run(0.2f);
                Assert.True(!system.isPlaying && Math.Abs(system.time - 0.2f) < 1e-4f);
                Assert.True(parent != null && burst.isPlaying);
                Time.timeScale = 1f;
                Host.Run(0.12f);
                Assert.True(parent == null);
                break;
        }
    }
}
