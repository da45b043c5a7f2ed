/*
 * Keeps three lights as a ring that the player rotates left or right. Rotating moves which lights
 * are lit without changing how many are lit. When all three are lit, RaiseInteractionEvent plays a
 * sound, awards score scaled by the global multiplier, shows a pooled particle effect at each
 * light and turns all three off. Start registers the group in TapInput.InteractableObjects, makes
 * itself the manager of each light, and fetches the three effects, so it must run before either
 * interface method uses them.
 */
using System.ComponentModel.Design;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class InteractableLightGroup : TrickBehaviour2D, IInteractable
{
    #region private properties

    private GameObject LeftCollectedEffect;
    private GameObject CenterCollectedEffect;
    private GameObject RightCollectedEffect;

    #endregion

    #region public properties

    public InteractableLight LightLeft;

    public InteractableLight LightCenter;

    public InteractableLight LightRight;

    public int SortingOrder = 100;

    #endregion

    #region start

    private void Start()
    {
        TapInput.InteractableObjects.Add(this);

        LightRight.MyManager = this;
        LightCenter.MyManager = this;
        LightLeft.MyManager = this;

        // Each light gets its own pooled effect, given the group's SortingOrder, placed at that
        // light and hidden until a completion turns it on.
        var lightsCollectedEffect = TrickPoolManager.Instance.GetInteractiveLightsCollectedEffect();
        HelperMethods.ChangeParticleRendererSortOrder(lightsCollectedEffect, SortingOrder);

        lightsCollectedEffect.transform.position = LightLeft.transform.position;
        lightsCollectedEffect.SetActive(false);
        LeftCollectedEffect = lightsCollectedEffect;

        lightsCollectedEffect = TrickPoolManager.Instance.GetInteractiveLightsCollectedEffect();
        HelperMethods.ChangeParticleRendererSortOrder(lightsCollectedEffect, SortingOrder);
        lightsCollectedEffect.transform.position = LightCenter.transform.position;
        lightsCollectedEffect.SetActive(false);
        CenterCollectedEffect = lightsCollectedEffect;

        lightsCollectedEffect = TrickPoolManager.Instance.GetInteractiveLightsCollectedEffect();
        HelperMethods.ChangeParticleRendererSortOrder(lightsCollectedEffect, SortingOrder);
        lightsCollectedEffect.transform.position = LightRight.transform.position;
        lightsCollectedEffect.SetActive(false);
        RightCollectedEffect = lightsCollectedEffect;
    }

    #endregion

    #region interfaces

    public void Interact(bool GoRight)
    {
        if (GoRight)
        {
            // Left is written first, so its old state is saved. New left = old right, new right =
            // old center, new center = old left. E.g. only left lit (L1,C0,R0) becomes (L0,C1,R0).
            var leftWasLit = LightLeft.IsActive();
            LightLeft.SetActive(LightRight.IsActive());
            LightRight.SetActive(LightCenter.IsActive());
            LightCenter.SetActive(leftWasLit);
            return;
        }

        // The mirror rotation: new right = old left, new left = old center, new center = old
        // right, so only left lit (L1,C0,R0) becomes (L0,C0,R1).
        var rightWasLit = LightRight.IsActive();
        LightRight.SetActive(LightLeft.IsActive());
        LightLeft.SetActive(LightCenter.IsActive());
        LightCenter.SetActive(rightWasLit);
    }

    public void RaiseInteractionEvent()
    {
        // Does nothing unless all three are lit at the same moment.
        if (LightCenter.IsActive() && LightLeft.IsActive() && LightRight.IsActive())
        {
            MusicManager.Instance.PlayStarRamp();

            // The same product is added and shown. E.g. with a multiplier of 2, twice
            // InteractableGroupScore is added.
            var score = GlobalDeclarations.InteractableGroupScore;
            ScoreManager.Instance.AddScore(score*Ball2d.GlobalScoreMultiplier);
            ScoreManager.Instance.ShowScore(score*Ball2d.GlobalScoreMultiplier, LightCenter.transform.position);
            LeftCollectedEffect.SetActive(true);
            RightCollectedEffect.SetActive(true);
            CenterCollectedEffect.SetActive(true);
            // Clearing all three means the next reward needs every light lit again.
            LightCenter.SetActive(false);
            LightRight.SetActive(false);
            LightLeft.SetActive(false);
        }
    }

    #endregion
}
