/*
 * Returns a ball from a ramp to the ground. On trigger exit (the default), enter, or both, the
 * ball moves to the Ball layer, gets its trails back, has its accumulated sort offset removed and
 * scales back to BallScale.
 */
using DG.Tweening;
using UnityEngine;

public class RampExit : TrickBehaviour2D
{
    #region public properties

    public bool IgnoreLayer;
    public bool OnEnter;
    public string SortOrderLayerAfterRamp = "Default";

    public bool OnExit = true;
    #endregion

    #region exit ramp

    private void OnTriggerExit2D(Collider2D collider)
	{
	    // If both OnExit and OnEnter are set, the layer check below makes the second call skip a
	    // ball already reset.
	    if (OnExit)
	    {
	        ChangeOrderAndLayer(collider);
	    }
	}
    #endregion
    #region enter ramp exit

    private void OnTriggerEnter2D(Collider2D collider)
     {
         if (OnEnter)
         {
             ChangeOrderAndLayer(collider);
         }
     }
    #endregion

    #region reset order & change layer
    private void ChangeOrderAndLayer(Collider2D collider)
    {
        if (collider.gameObject.tag.Equals("BALL"))
        {
            // A ball already on the Ball layer is skipped unless IgnoreLayer is set, so ground balls are
            // not reset twice.
            if (!IgnoreLayer && collider.gameObject.layer == UnityConstants.Layers.Ball) return;

            var ball = collider.gameObject.GetComponent<Ball2d>();
            collider.gameObject.layer = UnityConstants.Layers.Ball;
            ball.SetTrailRenderersEnabled(true);

            // E.g. an accumulated 400 is passed as −400, undoing what the ramps added. Resetting
            // to 0 keeps a later exit from subtracting it again.
            ball.AdjustSpriteRenderersSortOrder(-ball.AccumulatedSortOrder, SortOrderLayerAfterRamp, 150);
            ball.AccumulatedSortOrder = 0;
            collider.transform.DOScale(GlobalDeclarations.BallScale, 0.2f);
        }
    }
    #endregion
}
