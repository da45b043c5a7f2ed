using UnityEngine;

/// <summary>
/// The shop's item icons, indexed by ShopItem.ItemIconIndex.
/// </summary>
public class StoreIcons : TrickBehaviour2D
{
    public static StoreIcons Instance;

    public Sprite[] StoreIconsSprites;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }
}
