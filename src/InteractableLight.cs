using UnityEngine;

/// <summary>
/// One light of an InteractableLightGroup: the ball lights it, then the group checks for a payout.
/// </summary>
public class InteractableLight : TrickBehaviour2D
{
    [HideInInspector]
    public InteractableLightGroup MyManager;

    [Tooltip("Shown while the light is lit")]
    public SpriteRenderer LitSprite;

    public bool IsActive()
    {
        return LitSprite.enabled;
    }

    public void SetActive(bool isActive)
    {
        LitSprite.enabled = isActive;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("BALL"))
        {
            SetActive(true);
            if (MyManager != null) MyManager.RaiseInteractionEvent();
        }
    }
}
