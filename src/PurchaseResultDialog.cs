using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The purchase-status pop-up's text, set from the result it reports.
/// </summary>
public class PurchaseResultDialog : TrickBehaviour2D
{
    public TextMeshProUGUI StatusText;

    /// <summary>
    /// Opens popUp, a purchase-status pop-up, showing result, as the main menu does; callback runs
    /// when it is closed.
    /// </summary>
    public static void Open(GameObject popUp, GlobalDeclarations.PurchaseResult result, Action<string> callback)
    {
        LevelPanelManager lpm = popUp.GetComponent<LevelPanelManager>();
        lpm.CloseDialogCallback = callback;
        popUp.GetComponent<PurchaseResultDialog>().SetStatus(result);

        popUp.SetActive(true);
        lpm.OpenPanel();
    }

    public void SetStatus(GlobalDeclarations.PurchaseResult result)
    {
        switch (result)
        {
            case GlobalDeclarations.PurchaseResult.RewardDuplicated:
                StatusText.text = GlobalStrings.CoinsDoubledText;
                break;
            case GlobalDeclarations.PurchaseResult.ExtraBallAwarded:
                StatusText.text = GlobalStrings.ExtraBallAwardedText;
                break;
            case GlobalDeclarations.PurchaseResult.CreditsRefillVideo:
            case GlobalDeclarations.PurchaseResult.CreditsRefillSocial:
                StatusText.text = GlobalStrings.CreditsRefilledText;
                break;
        }
    }
}
