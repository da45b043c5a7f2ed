/*
 * Shows the current credit count in this object's TextMeshPro label every frame; if reading it
 * throws, the label keeps its last text.
 */
using TMPro;

public class UpdateCreditsLabel : TrickBehaviour2D
{
    private TextMeshProUGUI _creditsLabel;

    public override void Awake()
    {
        base.Awake();

        _creditsLabel = GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        try
        {
            _creditsLabel.text = InventoryManager.Instance.GetCreditsAmount().ToString();
        }
        catch (System.Exception)
        {
        }
    }
}
