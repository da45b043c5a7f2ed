using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop entry's equip button: a press equips the entry's power-up through the list; an equipped
/// entry shows its equipped text and cannot be pressed.
/// </summary>
public class EquipButton : TrickBehaviour2D
{
    public GlobalDeclarations.PowerUps PowerUpType;
    public ConfigurePowerUpList ListConfiguration;
    public GameObject EntryRoot;
    public GameObject EquipButtonText;
    public GameObject EquippedButtonText;

    public override void Awake()
    {
        base.Awake();

        GetComponent<Button>().onClick.AddListener(OnEquipPressed);
    }

    private void OnEquipPressed()
    {
        ListConfiguration.EquipPowerUp(this);
    }

    public void SetEquipped(bool isEquipped)
    {
        EquipButtonText.SetActive(!isEquipped);
        EquippedButtonText.SetActive(isEquipped);
        GetComponent<Button>().interactable = !isEquipped;
    }
}
