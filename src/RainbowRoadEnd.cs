/*
 * When a ball leaves this trigger, it tells the assigned RampManager to disable, which lowers its
 * ramp and deactivates the manager. Without a manager it does nothing.
 */
using UnityEngine;

public class RainbowRoadEnd : MonoBehaviour
{
    #region editor properties

    public RampManager RampManager;
    #endregion

    #region physics

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.tag.Equals("BALL"))
        {
            if (RampManager != null)
                RampManager.Disable();
        }
    }
    #endregion
}
