using UnityEngine;

/// <summary>
/// Lights that are switched off together when their ramp goes back.
/// </summary>
public class SwitchGroup : TrickBehaviour2D
{
    public InteractableLight[] Switches;

    public void ResetGroup()
    {
        foreach (InteractableLight switchLight in Switches)
        {
            switchLight.SetActive(false);
        }
    }
}
