/*
 * Hands its animator to the mission manager's MultiBallGateLights list at Start and disables it so
 * it does not play until re-enabled.
 */
using UnityEngine;

public class MultiBallGateLight : TrickBehaviour2D
{
    #region start
    private void Start()
    {
        PinballCadetMissionManager.Instance.MultiBallGateLights.Add(animator);
        animator.enabled = false;
    }
    #endregion
}
