using UnityEngine.UI;

/// <summary>
/// Shows a power-up's amount against its maximum, e.g. "2/5", refreshed every frame.
/// </summary>
public class UpdateConsumableQuantity : TrickBehaviour2D
{
    public GlobalDeclarations.PowerUps PowerUpType;

    private Text _quantityLabel;

    public override void Awake()
    {
        base.Awake();

        _quantityLabel = GetComponent<Text>();
    }

    private void Update()
    {
        _quantityLabel.text = InventoryManager.GetBallAmount(PowerUpType) + "/" +
                              InventoryManager.GetPowerBallMaxAmount(PowerUpType);
    }
}
