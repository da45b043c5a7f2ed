/*
 * Builds and runs the power-up equip dialog. Each time it is enabled, it snapshots the three
 * equipped slots from InventoryManager and fills a three-per-row grid with the shop's power-up
 * refill items the player has unlocked. Each entry whose type matches a snapshot is attached to
 * that booster slot. Pressing an entry's equip button puts it in the first empty unlocked slot, or
 * replaces the last unlocked one. Closing plays the exit clip, then destroys the generated rows so
 * the next enable starts empty.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConfigurePowerUpList : StoreTabBase
{
    public GameObject BoosterSlot1;
    public GameObject BoosterSlot2;
    public GameObject BoosterSlot3;
    public GameObject ContentListRoot;
    public GameObject EquipEffect;

    /// <summary>
    /// Per-slot snapshots of InventoryManager equipment, read by AssignSlots. They are refreshed in
    /// ShowEquipPopUp and again in GetFirstAvailableSlot.
    /// </summary>
    private GlobalDeclarations.PowerUps _equippedPowerSlot1;
    private GlobalDeclarations.PowerUps _equippedPowerSlot2;
    private GlobalDeclarations.PowerUps _equippedPowerSlot3;

    /// <summary>
    /// Static, so a tutorial can register itself from anywhere. The first successful equip notifies
    /// it once and then clears it.
    /// </summary>
    public static PowerUpEquipTutorial PowerUpEquipTutorial;

    public override void Awake()
    {
        base.Awake();
    }

    private void OnEnable()
    {
        ShowEquipPopUp();
    }

    private void OpenDialog()
    {
        // Relies on the order of clips in the animator controller: index 2 is played to open and
        // index 1 to close.
        animator.Play(animator.runtimeAnimatorController.animationClips[2].name, 0, 0);
    }

    public void CloseDialog()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
        // Deactivation waits for the closing clip's full length so the exit animation is not cut
        // off.
        StartCoroutine(DisablePopUp(animator.runtimeAnimatorController.animationClips[1].length));
    }

    public void ShowEquipPopUp()
    {
        const int itemsPerRow = 3;

        // Starts at itemsPerRow so the very first shown item creates a row. For example, with five
        // unlocked items, items 1 and 4 each start a new row, giving rows of 3 and 2.
        int currentItemCount = itemsPerRow;
        GameObject currentRow = null;
        int maxUnlockedLevel = LevelsMap.GetMaxUnlockedLevel();

        PrepareSlots();

        _equippedPowerSlot1 = InventoryManager.GetEquipmentForSlot(1);
        _equippedPowerSlot2 = InventoryManager.GetEquipmentForSlot(2);
        _equippedPowerSlot3 = InventoryManager.GetEquipmentForSlot(3);

        var powerUpsInShop = ShopConfig.RedeemTabItems
            .Where(item => item.ItemType.Equals(GlobalDeclarations.PurchaseType.PowerUpRefill))
            .ToList();

        for (int j = 0; j < powerUpsInShop.Count; j++)
        {
            ShopItem item = powerUpsInShop[j];

            // Locked items are skipped before the counter moves, so they leave no gaps in the
            // grid.
            if (maxUnlockedLevel < item.UnlocksAtLevel)
            {
                continue;
            }

            if (currentItemCount == itemsPerRow)
            {
                currentRow = Instantiate(RowPrefab);
                currentRow.transform.SetParent(ContentListRoot.transform);
                currentItemCount = 0;
            }

            GameObject newItem = Instantiate(ItemPrefab);
            newItem.transform.SetParent(currentRow.transform);
            newItem.SetActive(true);

            var newItemText = newItem.transform.Find("Title").GetComponent<Text>();
            newItemText.text = item.ItemName;

            var newItemIcon = newItem.transform.Find("ItemIcon").GetComponent<Image>();
            newItemIcon.sprite = StoreIcons.Instance.StoreIconsSprites[item.ItemIconIndex];

            var newItemBuyText = newItem.transform.Find("BuyButton/BuyText").GetComponent<Text>();
            newItemBuyText.text = item.ItemPrice;

            var newItemBuyButton = newItem.transform.Find("BuyButton").GetComponent<PurchaseItem>();
            newItemBuyButton.ItemCode = item.ItemId;

            var newItemQtyText = newItem.transform.Find("ItemQty").GetComponent<Text>();
            newItemQtyText.text = InventoryManager.GetBallAmount(item.PowerUpType) + "/" +
                                  InventoryManager.GetPowerBallMaxAmount(item.PowerUpType);

            var newItemQty = newItem.transform.Find("ItemQty").GetComponent<UpdateConsumableQuantity>();
            newItemQty.PowerUpType = item.PowerUpType;

            var newItemEquipButton = newItem.transform.Find("EquipButton").GetComponent<EquipButton>();
            newItemEquipButton.PowerUpType = item.PowerUpType;
            newItemEquipButton.ListConfiguration = this;

            // Must run after the entry's EquipButton is set up, because AssignPowerUp reads the
            // entry's ItemIcon sprite and the quantity display.
            bool wasPowerUpEquipped = AssignSlots(newItem, item.PowerUpType);

            newItemEquipButton.SetEquipped(wasPowerUpEquipped);

            Vector3 curPos = newItem.transform.localPosition;
            // Items are offset by their index within the row: 0, 1 or 2 times RowEntryPadding from
            // the prefab's own local x.
            curPos.x += ShopConfig.RowEntryPadding * currentItemCount;
            newItem.transform.localPosition = curPos;

            currentItemCount++;
        }

        OpenDialog();
    }

    private void PrepareSlots()
    {
        int totalSlots = InventoryManager.GetNumSlots();

        // Slot 1 is always unlocked. For example, with GetNumSlots returning 2, slot 2 is unlocked
        // and slot 3 is locked.
        BoosterSlot1.GetComponent<BoosterButton>().SetButtonState(false);
        BoosterSlot2.GetComponent<BoosterButton>().SetButtonState(totalSlots < 2);
        BoosterSlot3.GetComponent<BoosterButton>().SetButtonState(totalSlots < 3);
    }

    private bool AssignSlots(GameObject entry, GlobalDeclarations.PowerUps entryType)
    {
        // Slots are checked in order and the first match wins. If one type were stored in two
        // slots, only the lower-numbered slot is attached to the entry here.
        if (entryType.Equals(_equippedPowerSlot1))
        {
            BoosterSlot1.GetComponent<BoosterButton>().AssignPowerUp(entry, entryType);
            return true;
        }

        if (entryType.Equals(_equippedPowerSlot2))
        {
            BoosterSlot2.GetComponent<BoosterButton>().AssignPowerUp(entry, entryType);
            return true;
        }

        if (entryType.Equals(_equippedPowerSlot3))
        {
            BoosterSlot3.GetComponent<BoosterButton>().AssignPowerUp(entry, entryType);
            return true;
        }

        return false;
    }

    public void EquipPowerUp(EquipButton pressedButton)
    {
        // A null result plays the not-allowed sound and changes nothing.
        GameObject availableSlot = GetFirstAvailableSlot();

        if (availableSlot == null)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return;
        }

        BoosterButton slot = availableSlot.GetComponent<BoosterButton>();

        // When the chosen slot is already full, the entry it held has its equip button reset
        // before the new power-up overwrites the slot.
        if (slot.CurrentlyEquippedEntry != null) {
             var unequipButton = slot.CurrentlyEquippedEntry.transform.Find("EquipButton").GetComponent<EquipButton>();
            unequipButton.SetEquipped(false);
        }

        availableSlot.GetComponent<BoosterButton>().AssignPowerUp(pressedButton.EntryRoot, pressedButton.PowerUpType);

        // The effect is parented to this dialog, so it is destroyed along with the dialog, and it
        // is placed at the chosen slot.
        GameObject equipEffect = Instantiate(EquipEffect, transform);
        equipEffect.transform.position = availableSlot.transform.position;

        MusicManager.Instance.PlayEquipItemSound();

        pressedButton.EquipButtonText.SetActive(false);
        pressedButton.EquippedButtonText.SetActive(true);
        pressedButton.gameObject.GetComponent<Button>().interactable = false;

        // The tutorial is notified on the first successful equip and then cleared, so it fires
        // only once.
        if(PowerUpEquipTutorial != null)
        {
            PowerUpEquipTutorial.OnEquipSaverBallPressed();
            PowerUpEquipTutorial = null;
        }
    }

    /// <summary>
    /// Prefers the lowest-numbered unlocked slot that holds NormalBall. Slots beyond GetNumSlots
    /// are ignored even if they are empty.
    /// </summary>
    private GameObject GetFirstAvailableSlot()
    {
        _equippedPowerSlot1 = InventoryManager.GetEquipmentForSlot(1);
        _equippedPowerSlot2 = InventoryManager.GetEquipmentForSlot(2);
        _equippedPowerSlot3 = InventoryManager.GetEquipmentForSlot(3);
        int totalSlots = InventoryManager.GetNumSlots();

        if (_equippedPowerSlot1.Equals(GlobalDeclarations.PowerUps.NormalBall))
        {
            return BoosterSlot1;
        }

        if (totalSlots > 1 && _equippedPowerSlot2.Equals(GlobalDeclarations.PowerUps.NormalBall))
        {
            return BoosterSlot2;
        }

        if (totalSlots > 2 && _equippedPowerSlot3.Equals(GlobalDeclarations.PowerUps.NormalBall))
        {
            return BoosterSlot3;
        }

        // When every unlocked slot is full, the highest unlocked slot is returned and will be
        // overwritten. For example, with 2 slots both filled, this returns BoosterSlot2.
        if (totalSlots > 2)
        {
            return BoosterSlot3;
        }

        return totalSlots > 1 ? BoosterSlot2 : BoosterSlot1;
    }

    private IEnumerator DisablePopUp(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Clears the generated rows so the next ShowEquipPopUp does not add a second copy of the
        // grid.
        foreach (Transform child in ContentListRoot.transform)
        {
            Destroy(child.gameObject);
        }

        gameObject.SetActive(false);
    }
}
