/*
 * When enabled, alternates the SpriteRenderer between 60% of its original alpha and the original
 * color TimesToBlink times. It then clears the global invincibility flag and deactivates its own
 * object. Each cycle takes 0.6 seconds of scaled time, so the default 10 blinks last 6 seconds.
 */
using System.Collections;
using UnityEngine;

public class BlinkAndGoAway : TrickBehaviour2D
{
    public int TimesToBlink = 10;

    private SpriteRenderer _spriteRenderer;
    private Color _originalColor;

    public override void Awake()
    {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        if (_spriteRenderer != null)
        {
            _originalColor = _spriteRenderer.color;
        }
    }

    public IEnumerator DoBlink()
    {
        if (_spriteRenderer != null)
        {
            Color newColor = _spriteRenderer.color;

            newColor.a = _originalColor.a * 0.6f;

            for (int i = 0; i < TimesToBlink; i++)
            {
                _spriteRenderer.color = newColor;
                yield return new WaitForSeconds(.3f);
                _spriteRenderer.color = _originalColor;
                yield return new WaitForSeconds(.3f);
            }
        }

        // Without a SpriteRenderer the blinking is skipped and these steps run at once.
        GameLogic2d.InvincibilityActivated = false;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        StartCoroutine(DoBlink());
    }
}
