/*
 * Catches a ball that lands on this hole and has not yet been moved to the Ball layer. It moves
 * the ball to that layer, stops it, turns on its trails, plays a sound and shakes the camera, then
 * holds the ball kinematic for 0.1 s. After that it restores physics, undoes the ball's
 * accumulated sort order onto SortOrderLayerAfterRamp, rescales the ball and awards ramp score.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;

public class ExitHole : TrickBehaviour2D
{

    public int SortOrderVariation = -200;
    public string SortOrderLayerAfterRamp = "Default";


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A ball already on the Ball layer is skipped, so each ball is caught only once.
        if (collision.gameObject.tag.Equals("BALL") && collision.gameObject.layer != UnityConstants.Layers.Ball)
        {
            var ball = collision.gameObject.GetComponent<Ball2d>();
            collision.gameObject.layer = UnityConstants.Layers.Ball;
            ball.rigidbody2D.velocity = new Vector3(0, 0, 0);
            ball.SetTrailRenderersEnabled(true);
            MusicManager.Instance.PlayHitMetalSound(1);
			AnimationsManager.CameraShake(GlobalDeclarations.SmallImpactShake);
            ball.rigidbody2D.isKinematic = true;
            StartCoroutine(DisableKinematic(ball));
        }
    }

    private IEnumerator DisableKinematic(Ball2d ballScript)
    {
        yield return new WaitForSeconds(.1f);
        ballScript.rigidbody2D.isKinematic = false;
        // Passes the negative of the accumulated sort order and then zeroes it; an accumulated 300
        // is applied as -300.
        ballScript.AdjustSpriteRenderersSortOrder(-ballScript.AccumulatedSortOrder, SortOrderLayerAfterRamp, 150);
        ballScript.AccumulatedSortOrder = 0;
        ballScript.transform.DOScale(GlobalDeclarations.BallScale, 0.2f);
        // Both calls use RampScore times the global multiplier.
        ScoreManager.Instance.AddScore(GlobalDeclarations.RampScore * Ball2d.GlobalScoreMultiplier);
        ScoreManager.Instance.ShowScore(GlobalDeclarations.RampScore * Ball2d.GlobalScoreMultiplier, ballScript.transform.position);
    }

   
	
}
