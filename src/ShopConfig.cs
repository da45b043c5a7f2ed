/*
 * The shop's fixed catalogue as static data: the spacing used to lay out rows, and the redeem
 * tab's articles with their price text, icon index, power-up and unlock level.
 */
using System.Collections.Generic;

/// <summary>
/// The shop's articles and layout.
/// </summary>
public static class ShopConfig
{
    /// <summary>
    /// Horizontal distance between the entries of a row.
    /// </summary>
    public const float RowEntryPadding = 250f;

    /// <summary>
    /// Built once, when the class is first used. Readonly fixes only the reference; the list and
    /// its items can still be changed at run time.
    /// </summary>
    public static readonly List<ShopItem> RedeemTabItems = new List<ShopItem>
    {
        new ShopItem
        {
            ItemId = "powerup_refill_saverball",
            ItemName = "SAVER BALL",
            ItemPrice = "$0.99",
            ItemIconIndex = 0,
            ItemType = GlobalDeclarations.PurchaseType.PowerUpRefill,
            PowerUpType = GlobalDeclarations.PowerUps.SaverBall,
            UnlocksAtLevel = 1
        },
        new ShopItem
        {
            ItemId = "powerup_refill_iceball",
            ItemName = "ICE BALL",
            ItemPrice = "$0.99",
            ItemIconIndex = 1,
            ItemType = GlobalDeclarations.PurchaseType.PowerUpRefill,
            PowerUpType = GlobalDeclarations.PowerUps.IceBall,
            UnlocksAtLevel = 3
        }
    };
}
