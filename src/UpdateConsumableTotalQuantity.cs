using UnityEngine.UI;

/// <summary>
/// Shows the amount of the power-up in a booster slot, e.g. "x2", refreshed every frame; an empty
/// slot (NormalBall) shows nothing.
/// </summary>
public class UpdateConsumableTotalQuantity : TrickBehaviour2D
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
        if (PowerUpType == GlobalDeclarations.PowerUps.NormalBall)
        {
            _quantityLabel.text = string.Empty;
            return;
        }

        _quantityLabel.text = "x" + InventoryManager.GetBallAmount(PowerUpType);
    }
}
