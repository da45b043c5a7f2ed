/*
 * Static helpers shared across the game. They cover camera and physics timing setup, coroutines
 * that tween a transform, 2D explosion impulses and score multiplier maths. They also cover
 * flipper setting lookup and force conversion, renderer sorting, particle colours and emission,
 * saved integers and opening links. Several methods read tuning constants from GlobalDeclarations,
 * and the flipper helpers chain: CalculateFlipperSetting finds or blends entries of the
 * FlipperSettings table through CalculateInterpolatedSettings. The class has no fields, so each
 * call works only on its arguments, the Unity objects passed in and the global settings it reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityToolbag;
using Random = UnityEngine.Random;

public static class HelperMethods
{
	/// <summary>
	/// Subtracting the world point of the screen origin turns a screen-space offset into a
	/// world-space offset, so the result does not depend on where the camera sits.
	/// </summary>
	public static Vector3 ScreenToWorldLength (this Camera camera, Vector3 position) {
		return camera.ScreenToWorldPoint(position) - camera.ScreenToWorldPoint(Vector3.zero);
	}

	/// <summary>
	/// Sets a physics step of 0.02 s (50 steps per second) and caps the time one frame may report
	/// at 0.33 s, so a long stall is not replayed as one huge step.
	/// </summary>
	public static void SetTargetFramerate()
	{
        Time.fixedDeltaTime = 0.02f;
        Time.maximumDeltaTime = 0.33f;
    }


	/// <summary>
	/// Unity coroutine: each frame sets the lerp at t / totalTime, yields, then adds that frame's
	/// deltaTime, so the last loop pass usually stops just short of end.
	/// </summary>
	public static IEnumerator CR_DoScale(Vector3 start, Vector3 end, float totalTime, GameObject target, FinishCallback finishHandler)
    {
        var t = 0f;
        while (t < totalTime)
        {
            target.transform.localScale = Vector3.Lerp(start, end, t / totalTime);
            yield return null;
            t += Time.deltaTime;
        }
        // Snapping to end covers that shortfall; with totalTime of zero or less the loop never
        // runs and the target jumps straight to end before the callback fires.
        target.transform.localScale = end;

        if (finishHandler != null)
            finishHandler();
    }

    /// <summary>
    /// Same timing and final snap as CR_DoScale, applied to world position instead of local scale.
    /// </summary>
    public static IEnumerator CR_DoMove(Vector3 start, Vector3 end, float totalTime, GameObject target, FinishCallback finishHandler)
    {
        var t = 0f;
        while (t < totalTime)
        {
            target.transform.position = Vector3.Lerp(start, end, t / totalTime);
            yield return null;
            t += Time.deltaTime;
        }
        target.transform.position = end;

        if (finishHandler != null)
            finishHandler();
    }


    /// <summary>
    /// Emulates old unity AddExplosionForce method
    /// </summary>

    public static void AddExplosionForce(
        Rigidbody2D body,
        float explosionForce,
        Vector3 explosionPosition,
        float explosionRadius)
    {
        // Linear falloff: the factor is 1 at the explosion centre and 0 at explosionRadius and
        // beyond. For example, radius 5 at distance 2 gives 1 - 0.4 = 0.6.
        Vector3 dir = (body.transform.position - explosionPosition);
        float wearoff = Mathf.Clamp01(1 - (dir.magnitude / explosionRadius));

        // When the body sits exactly on the explosion point, dir.normalized is the zero vector, so
        // no force is applied.
        body.AddForce(dir.normalized * explosionForce * wearoff);
    }


    /// <summary>
    /// Emulates old unity AddExplosionForce method
    /// </summary>
    public static void AddExplosionForce(
        Rigidbody2D body,
        float explosionForce,
        Vector3 explosionPosition,
        float explosionRadius,
        float upliftForce)
    {

        Vector3 dir = (body.transform.position - explosionPosition);
        float wearoff = Mathf.Clamp01(1 - (dir.magnitude / explosionRadius));
        Vector3 baseForce = dir.normalized * explosionForce * wearoff;
        body.AddForce(baseForce);

        // The uplift uses the same falloff as the push but always points along world up, whatever
        // side of the explosion the body is on.
        Vector3 upliftVector = Vector2.up * upliftForce * wearoff;
        body.AddForce(upliftVector);
    }

    /// <summary>
    /// Returns a score multiplier for a nuymber of enemies
    /// </summary>
    /// <param name="enemiesKilled"></param>
    /// <returns></returns>
    public static int GetMultiplierFromEnemies(int enemiesKilled)
    {
        // Below four kills the multiplier stays at 1; from four upward it is the floor of the kill
        // count's logarithm in the configured base.
        if (enemiesKilled < 4)
        {
            return 1;
        }

        //Show a Logaritmic score multiplication
        return (Mathf.FloorToInt(Mathf.Log(enemiesKilled, GlobalDeclarations.ScoreMultiplierLogarithmicBase)));
    }

    /// <summary>
    /// returns a number of enemies to defeat before the specified multiplier
    /// starts to take effect
    /// </summary>
    /// <param name="multiplier"></param>
    /// <returns></returns>
    public static int GetEnemiesForMultiplier(int multiplier)
    {
        // Inverse of GetMultiplierFromEnemies: base raised to the multiplier, truncated to int,
        // gives the kill count at which that multiplier begins.
        return (int)System.Math.Pow(GlobalDeclarations.ScoreMultiplierLogarithmicBase, multiplier);
    }

    public static Vector2 GetRandomOutOfBoardPosition(int sign)
    {
        // sign mirrors the horizontal offset to the other side of the board; the vertical offset
        // is drawn on its own.
        return new Vector2(Random.Range(-10, -15) * sign, Random.Range(-5, 20));
    }

    /// <summary>
    /// Only the x axis is used: progress is the distance of current from `from` divided by the span
    /// to `to`, capped at 1. With from.x 0 and to.x 10, current.x 4 gives 0.4, 12 gives 1, and -3
    /// gives 0.3, because the distance is absolute.
    /// </summary>
    public static float GetInterpolatedPercentage(Vector3 from, Vector3 to, Vector3 current)
    {
        double totalDistance = System.Math.Abs(to.x - from.x);
        double currentDistance = System.Math.Abs(current.x - from.x);
        float percentage = (float)(currentDistance / totalDistance);
        percentage = Mathf.Abs(percentage);
        percentage = percentage > 1 ? 1 : percentage;

        return percentage;
    }

    /// <summary>
    /// Same ratio for plain floats, clamped to the 0 to 1 range.
    /// </summary>
    public static float GetInterpolatedPercentage(float from, float to, float current)
    {
        double totalDistance = System.Math.Abs(to - from);
        double currentDistance = System.Math.Abs(current - from);
        float percentage = (float)(currentDistance / totalDistance);
        percentage = System.Math.Abs(percentage);
        percentage = percentage > 1 ? 1 : percentage;
        percentage = percentage < 0 ? 0 : percentage;

        return percentage;
    }

    public static FlipperSetting CalculateFlipperSetting(float flipperPercentage)
    {
        var exactSetting = new FlipperSetting();
        // An exact key match returns the stored setting without any blending.
        var settingAvailable = GlobalDeclarations.FlipperSettings.TryGetValue(flipperPercentage,
                                                                        out exactSetting);
        if (settingAvailable)
            return exactSetting;

        FlipperSetting lowerThresholdSetting = null;
        FlipperSetting higherThresholdSetting = null;
        // The walk treats the table's enumeration order as ascending key order and stops at the
        // first key above the requested percentage.
        for (int i = 0; i < GlobalDeclarations.FlipperSettings.Count; i++)
        {
            var flipperPair = GlobalDeclarations.FlipperSettings.ElementAt(i);
            var key = flipperPair.Key;
            higherThresholdSetting = flipperPair.Value;
            if (key > flipperPercentage)
            {
                if (i > 0)
                {
                    lowerThresholdSetting = GlobalDeclarations.FlipperSettings.ElementAt(i - 1).Value;

                    break; //Found higher and lower thershold settings, break the loop
                }

                // The first key is already above the request, so the request lies below the whole
                // table and the lowest entry is returned unblended.
                return higherThresholdSetting;
            }
        }

        // A null lower bound here means no key was above the request, so higherThresholdSetting
        // holds the last entry and that entry is returned; an empty table returns null.
        if (lowerThresholdSetting == null)
        {
            return higherThresholdSetting;
        }

        // Example: keys 0 and 0.5 with a request of 0.2 blend those two entries at a fraction of
        // 0.4.
        return CalculateInterpolatedSettings(lowerThresholdSetting, higherThresholdSetting, flipperPercentage);
    }

    public static FlipperSetting CalculateInterpolatedSettings(FlipperSetting prev, FlipperSetting next,
                                                                float flipperPercentage)
    {
        // Fraction of the way from prev to next. With prev at 0.2 and angle 10 and next at 0.6 and
        // angle 30, a request of 0.3 gives 0.25 and an angle of 15. Power is blended the same way
        // per component.
        float percentage =
            (flipperPercentage - prev.Percentage) / (next.Percentage - prev.Percentage);

        float angle = (next.Angle - prev.Angle) * percentage + prev.Angle;
        Vector2 power = (next.Power - prev.Power) * (percentage) + prev.Power;
        return new FlipperSetting
        {
            Percentage = flipperPercentage,
            Angle = angle,
            Power = power
        };
    }

    public static float CalculateInterpolationAngle(float interpolationPercentage)
    {
        // Maps 0 to AngleAtTop and 1 to AngleAtTip linearly; values outside 0 to 1 are not clamped
        // and extrapolate.
        return (GlobalDeclarations.AngleAtTip - GlobalDeclarations.AngleAtTop) * interpolationPercentage +
               GlobalDeclarations.AngleAtTop;
    }

    public static Vector3 ConvertAngleIntoForceVector(float angle, float percentage)
    {
        // Share of the force that goes sideways: the angle scaled by
        // MaxHorizontalFlipperForceFactor over the angle span; the vertical part gets the
        // remainder.
        float horizontalShare = angle * GlobalDeclarations.MaxHorizontalFlipperForceFactor /
                                          (GlobalDeclarations.AngleAtTip - GlobalDeclarations.AngleAtTop);

        Vector2 forceVector = Vector2.one;

        // The vertical force is weakest at percentage 0 and undamped at 1. With
        // ForceDampeningAtTop.y of 0.4, percentage 0.5 gives 1 - 0.4 * 0.5 = 0.8.
        var dumpenFactor = 1 - GlobalDeclarations.ForceDampeningAtTop.y * (1 - percentage);

        forceVector.x *= GlobalDeclarations.FlipperDefaultForce.x * (horizontalShare);
        forceVector.y *= GlobalDeclarations.FlipperDefaultForce.y * (1 - horizontalShare) * dumpenFactor;

        // The Vector2 result widens to a Vector3 with z set to 0.
        return forceVector;
    }

    public static float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        // Vector2.Angle is unsigned (0 to 180), so the sign comes from whether vec2 lies below
        // vec1; a straight drop from (0,0) to (0,-1) gives -90.
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }

    public static float ConvertForceMagnitudeToScale(float forceMagnitude)
    {
        // The ratio of force to BallVelocityAtMaxForce is clamped to the range MinBallForceScale
        // to 1, with the upper cap tested first.
        float magnitude = forceMagnitude / GlobalDeclarations.BallVelocityAtMaxForce;


        if (magnitude > 1)
        {
            return 1;
        }
        else if (magnitude < GlobalDeclarations.MinBallForceScale)
        {
            return GlobalDeclarations.MinBallForceScale;
        }
        else
        {
            return magnitude;
        }
    }

    public static void ChangeParticleRendererSortOrder(GameObject particleRenderer, int newSortOrder)
    {
        // A null object is ignored here, unlike in the colour and emission helpers below.
        if (particleRenderer == null)
            return;

        //Grab all the particle renderers and change their sorting order
        //prevents particles being shown behind other stuff
        Renderer[] particleRenderers = particleRenderer.GetComponentsInChildren<Renderer>();

        foreach (var particleRend in particleRenderers)
        {
            // Every Renderer on the object and its active children is changed, not only particle
            // renderers.
            particleRend.sortingOrder = newSortOrder;
        }
    }

    public static void ChangeParticleRendererSortingLayer(GameObject particleRenderer, int newLayer)
    {
        if (particleRenderer == null)
            return;

        //Grab all the particle renderers and change their sorting layer
        //prevents particles being shown behind other stuff
        Renderer[] particleRenderers = particleRenderer.GetComponentsInChildren<Renderer>();

        foreach (var particleRend in particleRenderers)
        {
            // newLayer is a sorting layer ID, not an index or a name.
            particleRend.sortingLayerID = newLayer;
        }
    }

    /// <summary>
    /// Every Renderer found, or the root one when rootOnly is set, must sit on an object with a
    /// ParticleSystem, because its main module is read without a check.
    /// </summary>
    public static void ChangeParticleRendererColor(GameObject particleRenderer, Color newColor, 
        bool rootOnly = false, bool preserveAlpha = false)
    {
        //Grab all the particle renderers and change their start color
        Renderer[] particleRenderers = particleRenderer.GetComponentsInChildren<Renderer>();
        
        if (rootOnly)
        {
            //just change the emitter
            var rootRenderer = particleRenderer.GetComponent<Renderer>();
            var rootParticleSystem = rootRenderer.GetComponent<ParticleSystem>();
            var rootMain = rootParticleSystem.main;

            // newColor is a local copy, so when alpha is kept each system gets the new RGB with
            // its own current start alpha.
            if (preserveAlpha)
                newColor.a = rootMain.startColor.color.a;

            // Assigning through the main module struct writes straight into the particle system.
            rootMain.startColor = newColor;

            return;
        }


        foreach (var particleRend in particleRenderers)
        {
            var particleSystem = particleRend.GetComponent<ParticleSystem>();
            var particleMain = particleSystem.main;
            //Keep alpha value
            if (preserveAlpha)
                newColor.a = particleMain.startColor.color.a;

            particleMain.startColor = newColor;
        }
    }

    public static void SetParticleRendererEmission(GameObject particleRenderer, bool shouldEmit)
    {
        //Grab all the particle renderers and switch their emission
        Renderer[] particleRenderers = particleRenderer.GetComponentsInChildren<Renderer>();

        foreach (var particleRend in particleRenderers)
        {
            var particleSystem = particleRend.GetComponent<ParticleSystem>();
            // Switches emission on every particle system whose renderer is found under the object.
            particleSystem.enableEmission = shouldEmit;
        }
    }

    public static void AdjustChildrenSortOrder(int addToSortOrder, GameObject parent, int minSortOrder = 0, string sortingLayerOnRamp = "Default")
    {
        //Loop sorting layers and set up their correct sorting order and sorting layer
        //This is required so the board sprites are correctly sorted for the ramps.
        var spriteRenderers = parent.GetComponentsInChildren(typeof(SpriteRenderer));
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            // Renderers below minSortOrder keep both their order and their layer. With
            // minSortOrder 0 and addToSortOrder 10, order 3 becomes 13 on the given layer and
            // order -1 is left alone.
            if (spriteRenderer.sortingOrder < minSortOrder)
            {
                continue;
            }
            spriteRenderer.sortingOrder = spriteRenderer.sortingOrder + addToSortOrder;
            spriteRenderer.sortingLayerName = sortingLayerOnRamp;
        }
    }

    public static void SetChildrenSortOrder(int newSortOrder, GameObject parent)
    {
        //Loop sprite renderers and set their sorting order
        var spriteRenderers = parent.GetComponentsInChildren(typeof(SpriteRenderer));
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            // Every child gets the same order, so any relative ordering among them is lost.
            spriteRenderer.sortingOrder = newSortOrder;
        }
    }

    /// <summary>
    ///     Save int value to device
    /// </summary>
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    ///     Get int value saved to device
    /// </summary>
    public static int GetInt(string key)
    {
        // A key that has never been saved reads as 0.
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    ///     Open a generic URL on a browser.
    /// </summary>
    public static void OpenUrl(string url)
    {
        try
        {
            // Any exception from opening the link is swallowed.
            Application.OpenURL(url);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    ///     Tries to open a URL that will lead to facebook app, alternatively it is
    ///     launched within a browser.
    /// </summary>
    /// <param name="pageId"></param>
    public static void OpenFbUrl(string pageId)
    {
        // The web page is tried only when opening through the app scheme throws; a call that
        // returns without throwing counts as success.
        var openedPage = true;

        //Tries to open the facebook app profile
        try
        {
            Application.OpenURL(string.Format("fb://profile/{0}", pageId));
        }
        catch (Exception)
        {
            openedPage = false;
        }

        //Opens on a browser
        if (!openedPage)
            try
            {
                Application.OpenURL(string.Format("https://www.facebook.com/{0}", pageId));
            }
            catch (Exception)
            {
            }
    }
}
