/*
 * Copies MapHudController.TimeToNextCredit into NextCreditLabel every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateTimeToNextCreditLabel : TrickBehaviour2D
{
    public Text NextCreditLabel;

    private void Update()
    {
        NextCreditLabel.text = MapHudController.TimeToNextCredit;
    }
}
