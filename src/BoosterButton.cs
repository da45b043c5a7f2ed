/*
 * A booster slot that remembers which list entry and power-up type it holds. Each equip or unequip
 * is written through to InventoryManager, then the slot refreshes its look through SetButtonState
 * and points its quantity updater at the new type.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterButton : BaseBoosterButton
{
    public ConfigurePowerUpList ListConfiguration;

    [HideInInspector]
    public GameObject CurrentlyEquippedEntry;
    [HideInInspector]
    public GlobalDeclarations.PowerUps PowerUpType;

    public void AssignPowerUp(GameObject equippedEntry, GlobalDeclarations.PowerUps powerUpType)
    {
        CurrentlyEquippedEntry = equippedEntry;
        PowerUpType = powerUpType;

        // Inventory is written before SetButtonState because that method reads this slot's
        // equipment back to decide between the item icon and the empty icon.
        InventoryManager.SetEquipmentForSlot(SlotNumber, powerUpType);

        SetButtonState(false);

        ItemQuantity.text = "x" + InventoryManager.GetBallAmount(powerUpType);

        // The slot copies its sprite from the list entry's ItemIcon child, so every entry passed
        // in needs that child with an Image.
        var itemSprite = equippedEntry.transform.Find("ItemIcon").GetComponent<Image>().sprite;

        ItemIcon.GetComponent<Image>().sprite = itemSprite;

        ItemQuantity.gameObject.GetComponent<UpdateConsumableTotalQuantity>().PowerUpType = powerUpType;
    }

    public void UnequipPowerBallTap()
    {
        // The EquipButton is fetched before the reference is cleared. CurrentlyEquippedEntry must
        // be set when this is called. NormalBall is stored afterwards, so SetButtonState then
        // shows the empty icon and blanks the quantity.
        var equipButton = CurrentlyEquippedEntry.transform.Find("EquipButton").GetComponent<EquipButton>();

        CurrentlyEquippedEntry = null;

        equipButton.SetEquipped(false);

        PowerUpType = GlobalDeclarations.PowerUps.NormalBall;
        ItemQuantity.gameObject.GetComponent<UpdateConsumableTotalQuantity>().PowerUpType = GlobalDeclarations.PowerUps.NormalBall;
        InventoryManager.SetEquipmentForSlot(SlotNumber, PowerUpType);

        MusicManager.Instance.PlayUnequipItemSound();

        SetButtonState(false);
    }
}
