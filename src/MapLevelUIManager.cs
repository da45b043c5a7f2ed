using System;
using UnityEngine;

/// <summary>
/// The map's pop-ups: the out-of-credits and purchase-status pop-ups, opened and closed through
/// their LevelPanelManager as the main menu does.
/// </summary>
public class MapLevelUIManager : TrickBehaviour2D
{
    public static MapLevelUIManager Instance;

    public GameObject OutOfCreditsPopUp;
    public GameObject PurchaseStatusPopUp;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback)
    {
        PurchaseResultDialog.Open(PurchaseStatusPopUp, result, callback);
    }

    public void CloseOutOfCreditsPopUp()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        OutOfCreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }
}
