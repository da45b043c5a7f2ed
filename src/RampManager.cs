/*
 * Ties a RainbowRoadRamp and a coin group to this object's active state. Enabling raises the ramp
 * and shows the coins, and Disable lowers the ramp and deactivates this object.
 */
using ChobiAssets.KTP;
using DG.Tweening;
using UnityEngine;

public class RampManager : MonoBehaviour
{
    #region public properties

    public RainbowRoadRamp ManagedRamp;

    public GameObject CoinGroup;

    #endregion

    #region enable / disable

    private void OnEnable()
    {
        // Because of this, reactivating the object after Disable raises the ramp again.
        Enable();
    }

    public void Enable()
    {
        ManagedRamp.EnableRamp();

        CoinGroup.SetActive(true);
    }

    public void Disable()
    {
        ManagedRamp.DisableRamp();
        
        gameObject.SetActive(false);
    }

    #endregion
}
