/*
 * A ramp entry trigger. A ball entering optionally moves to the HigherFloor layer, loses its
 * trails, has SortOrderVariation added to its sort order and to AccumulatedSortOrder, and scales
 * to BallScale × BallScaleOnRamp over 0.2 s. Exceptions from this are discarded.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Ramp : TrickBehaviour2D
{
    #region public properties

    public bool UseBaseSortOrder; 
    public int BaseSortOrder;
    public int SortOrderVariation = 200;
    public float BallScaleOnRamp = 1.15f;

    public string SortingLayerOnRamp = "DefaultPlus1";

    public bool ChangeLayer = true;
    #endregion

    #region ball on ramp handling
    private void OnTriggerEnter2D(Collider2D collider)
    {
        try
        {
            MoveBallToHigherFloor(collider);
        }
        catch (System.Exception)
        {
        }
    }

    private void MoveBallToHigherFloor(Collider2D ballCollider)
    {
        if (ballCollider.gameObject.tag.Equals("BALL"))
        {
            if(ChangeLayer)
                ballCollider.gameObject.layer = UnityConstants.Layers.HigherFloor;

            var ball = ballCollider.gameObject.GetComponent<Ball2d>();
            ball.SetTrailRenderersEnabled(false);
            // Offsets stack across ramps. E.g. entering two ramps of 200 gives 400, which RampExit
            // removes in one call.
            ball.AccumulatedSortOrder += SortOrderVariation;
            ball.AdjustSpriteRenderersSortOrder(SortOrderVariation, SortingLayerOnRamp, 150);

            ballCollider.transform.DOScale(GlobalDeclarations.BallScale*BallScaleOnRamp, 0.2f);
        }
    }
    #endregion
}
