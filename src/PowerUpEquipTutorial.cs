using UnityEngine;

/// <summary>
/// The power-up equip tutorial: while it shows, the shop list tells it when a power-up is
/// equipped, which completes it.
/// </summary>
public class PowerUpEquipTutorial : TrickBehaviour2D
{
    private void OnEnable()
    {
        ConfigurePowerUpList.PowerUpEquipTutorial = this;
    }

    private void OnDisable()
    {
        if (ConfigurePowerUpList.PowerUpEquipTutorial == this)
        {
            ConfigurePowerUpList.PowerUpEquipTutorial = null;
        }
    }

    public void OnEquipSaverBallPressed()
    {
        PlayerPrefs.SetInt(GlobalDeclarations.Tutorial6_PowerUpEquip, 1);
        gameObject.SetActive(false);
    }
}
