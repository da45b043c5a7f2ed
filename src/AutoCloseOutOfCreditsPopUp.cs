/*
 * Checks every frame for infinite credits and, once they are granted, closes the out-of-credits
 * pop-up a single time through whichever scene-level UI manager exists.
 */
using UnityEngine;

public class AutoCloseOutOfCreditsPopUp : TrickBehaviour2D
{
    private bool _isClosing;

    private void OnEnable()
    {
        _isClosing = false;
    }

    // Update is called once per frame
    private void Update ()
    {
        if (_isClosing)
        {
            return;
        }

        if (InventoryManager.IsInfiniteCredits())
        {
            // Set before closing so later frames return early. OnEnable clears it, so a pop-up
            // that is shown again can close again. The map UI manager takes priority, and the menu
            // logic is used only when no map manager instance exists.
            _isClosing = true;
            
            if (MapLevelUIManager.Instance != null) {
                MapLevelUIManager.Instance.CloseOutOfCreditsPopUp();
            }
            else if (MenuLogic2d.Instance != null) {
                MenuLogic2d.Instance.CloseOutOfCreditsPopUp();
            }
        }
    }
}
