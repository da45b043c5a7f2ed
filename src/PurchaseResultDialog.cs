using TMPro;

/// <summary>
/// The purchase-status pop-up's text, set from the result it reports.
/// </summary>
public class PurchaseResultDialog : TrickBehaviour2D
{
    public TextMeshProUGUI StatusText;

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
