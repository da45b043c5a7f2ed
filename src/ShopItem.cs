/// <summary>
/// One article of the shop. ItemPrice is the text shown on its buy button.
/// </summary>
[System.Serializable]
public class ShopItem
{
    public string ItemId;
    public string ItemName;
    public string ItemPrice;
    public int ItemIconIndex;
    public GlobalDeclarations.PurchaseType ItemType;
    public GlobalDeclarations.PowerUps PowerUpType;
    public int UnlocksAtLevel = 1;
}
