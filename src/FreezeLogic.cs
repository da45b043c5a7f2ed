/*
 * Freezes every registered IFreezeable object at once, unfreezes them after FreezeDuration, and
 * blocks another freeze until FreezeCountdown passes. Awake sets the static Instance, derives the
 * duration from the IceBall upgrade level, and creates a new static registry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FreezeLogic : TrickBehaviour2D {

    public static FreezeLogic Instance;
    [HideInInspector]
    public float FreezeDuration;
    public static List<GameObject> FreezableElementsInScene;

    bool _cantFreeze = false;

    public override void Awake() {
        base.Awake();

        Instance = this;
        // Upgrade level 1 gives BaseFreezeDuration; each level above it adds
        // FreezeBallDurationUpgradePerLevel.
        FreezeDuration = GlobalDeclarations.BaseFreezeDuration + GlobalDeclarations.FreezeBallDurationUpgradePerLevel * (InventoryManager.GetDurationUpgradeLevel(GlobalDeclarations.PowerUps.IceBall) - 1);
        // Because the list is static and replaced here, registrations made before this Awake are
        // dropped.
        FreezableElementsInScene = new List<GameObject>();
    }


    #region Console Methods and logic

    public void RegisterWithFreezeManager(GameObject freezableElement) {
        FreezableElementsInScene.Add(freezableElement);
    }

    public void FreezeEverything() {
        if (_cantFreeze) {
            return;
        }
        _cantFreeze = true;

        // Cancelling first keeps stale Invokes from ending the new freeze or cooldown early.
        CancelInvoke("UnfreezeEverything");
        CancelInvoke("ReenableFreeze");
        Invoke("UnfreezeEverything", FreezeDuration);
        Invoke("ReenableFreeze", GlobalDeclarations.FreezeCountdown);

        RemoveInvalidFreezableElements();
        FreezableElementsInScene.ForEach(f => f.GetComponent<IFreezeable>().Freeze());
    }


    public void UnfreezeEverything() {
        RemoveInvalidFreezableElements();
        FreezableElementsInScene.ForEach(f => f.GetComponent<IFreezeable>().Unfreeze());
    }

    void ReenableFreeze() {
        _cantFreeze = false;
    }

    void RemoveInvalidFreezableElements() {
        // Drops destroyed objects and objects without IFreezeable, so the Freeze and Unfreeze
        // calls that follow have a component to act on.
        FreezableElementsInScene = FreezableElementsInScene.Where(f => f != null && f.GetComponent<IFreezeable>() != null).ToList();
    }

    #endregion
}
