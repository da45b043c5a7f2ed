/*
 * Sets the look of one booster slot button. A locked slot hides its icon, quantity and remove
 * button. An unlocked slot asks InventoryManager what is equipped at SlotNumber and shows either
 * the item icon with a remove button or the empty-slot icon. A slot holding NormalBall counts as
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseBoosterButton : TrickBehaviour2D
{
    public int SlotNumber;
    public GameObject RemoveButton;
    public Text ItemQuantity;
    public GameObject UnlockedBox;
    public GameObject LockedBox;
    public GameObject ItemIcon;
    public GameObject UnequippedIcon;

    public void SetButtonState(bool isLocked)
    {
        if (isLocked)
        {
            UnlockedBox.SetActive(false);
            LockedBox.SetActive(true);
            RemoveButton.SetActive(false);

            ItemIcon.SetActive(false);
            ItemQuantity.text = string.Empty;

            UnequippedIcon.SetActive(false);
        }
        else
        {
            UnlockedBox.SetActive(true);
            LockedBox.SetActive(false);

            bool hasPowerUpOn = !InventoryManager.GetEquipmentForSlot(SlotNumber)
                .Equals(GlobalDeclarations.PowerUps.NormalBall);

            // The equipped branch leaves ItemQuantity untouched, so callers such as
            // BoosterButton.AssignPowerUp set the quantity text after calling this.
            if (hasPowerUpOn)
            {
                RemoveButton.SetActive(true);

                ItemIcon.SetActive(true);
                UnequippedIcon.SetActive(false);
            }
            else
            {
                RemoveButton.SetActive(false);

                ItemIcon.SetActive(false);
                UnequippedIcon.SetActive(true);
                ItemQuantity.text = string.Empty;
            }
        }
    }
}
