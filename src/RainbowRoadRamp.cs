/*
 * A ramp that slides by MoveDistanceOnEnable over 1 s when enabled and back when disabled,
 * switching its RainbowRoad on and off with it. Disabling also resets SwitchGroup and hides each
 * child under RampStarsRoot. A ball entering the trigger is lifted to the HigherFloor layer, loses
 * its trails, sorts higher and grows to 1.3× BallScale.
 */
using UnityEngine;
using DG.Tweening;

public class RainbowRoadRamp : TrickBehaviour2D
{
    #region public properties

    public Vector3 MoveDistanceOnEnable;
    public bool StartEnabled;

    public int SortOrderVariation = 200;

    public string SortingLayerOnRamp = "Default";

    public RainbowRoad RainbowRoad;
    public SwitchGroup SwitchGroup;
    public GameObject RampStarsRoot;
    
    #endregion

    #region Start

    private void Start()
    {
        // With a RainbowRoad whose IsOn is false, the guard in DisableRamp returns early, so the
        // ramp keeps its scene position.
        if (!StartEnabled)
        {
            DisableRamp();
        }
    }

    #endregion

    #region enable / disable

    public void EnableRamp()
    {
        // Moves are relative to the current position, so the ramp only returns to the same place
        // if enables and disables alternate.
        transform.DOMove(transform.position + MoveDistanceOnEnable, 1);
        if (RainbowRoad != null)
        {
            RainbowRoad.TurnOn();
        }
    }

    public void DisableRamp()
    {
        // IsOn acts as the guard against a double disable that would move the ramp twice.
        if (RainbowRoad != null && !RainbowRoad.IsOn)
            return;

        transform.DOMove(transform.position - MoveDistanceOnEnable, 1);
        if (RainbowRoad != null)
        {
            RainbowRoad.TurnOff();
        }

        if (SwitchGroup != null)
        {
            SwitchGroup.ResetGroup();
        }

        foreach (Transform child in RampStarsRoot.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    #endregion

    #region ball on ramp handling
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Any exception from the ball handling is discarded. E.g. a BALL-tagged object without
        // Ball2d would otherwise throw on the null component.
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
            // HigherFloor is the raised layer; RampExit sets the ball back to the Ball layer.
            ballCollider.gameObject.layer = UnityConstants.Layers.HigherFloor;

            var ball = ballCollider.gameObject.GetComponent<Ball2d>();
            ball.SetTrailRenderersEnabled(false);
            ball.AdjustSpriteRenderersSortOrder(SortOrderVariation, SortingLayerOnRamp, 150);

            // The running total lets RampExit undo every added sort offset in one step.
            ball.AccumulatedSortOrder += SortOrderVariation;

            ballCollider.transform.DOScale(GlobalDeclarations.BallScale * 1.3f, 0.1f);
        }
    }
    #endregion
}
