/// <summary>
/// A shop entry's buy button: it carries the code of the article it stands for.
/// </summary>
public class PurchaseItem : TrickBehaviour2D
{
    public string ItemCode;
}
