/*
 * Initialization is lazy, so SetGlowEnabled works even if called before Awake, and it saves the
 * image's material so re-enabling the glow can restore it. While the object is active, the Glow
 * coroutine starts a new colour tween every GlowDuration seconds. The enabled flag decides whether
 * that tween runs or the image is held at GlowMax with no material. OnEnable restarts the
 * coroutine because deactivating the object stops it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulses an Image's colour between GlowMax and GlowMin while enabled; disabling shows the plain
/// colour without the glow material and hides the related indicator.
/// </summary>
public class ShaderBasedGlow : TrickBehaviour2D
{
    public Color GlowMax;
    public Color GlowMin;
    public float GlowDuration;
    public GameObject RelatedIndicator;

    private Color _currentColor;
    private Image _image;

    private Material _originalMaterial;

    private bool _enabled;
    /// <summary>
    /// Makes Initialize run once, so the material is captured before SetGlowEnabled(false) can set
    /// it to null.
    /// </summary>
    private bool _initialized;


    public override void Awake()
    {
        base.Awake();

        if (!_initialized)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        _enabled = true;
        _currentColor = GlowMax;
        _image = GetComponent<Image>();
        _originalMaterial = _image.material;
        _initialized = true;
    }

    public void SetGlowEnabled(bool enable)
    {
        if (!_initialized)
        {
            Initialize();
        }

        _enabled = enable;
        RelatedIndicator.SetActive(enable);

        if (!_enabled)
        {
            _image.color = GlowMax;
            _image.material = null;
            _enabled = enable;

            // Pauses, rather than kills, the image's tweens, so DOPlay can resume them later.
            _image.DOPause();
        }
        else
        {
            _image.material = _originalMaterial;
            _enabled = enable;
            
            _image.DOPlay();
        }
    }

    private IEnumerator Glow()
    {
        while (true)
        {
            RelatedIndicator.SetActive(_enabled);

            if (_enabled)
            {
                // Alternates between GlowMax and GlowMin, one tween per cycle.
                _image.DOColor(_currentColor, GlowDuration);
                // Flips the target for the next loop: the first tween goes to GlowMax, the next to
                // GlowMin, and so on.
                _currentColor = _currentColor == GlowMax ? GlowMin : GlowMax;
            }
            else
            {
                _image.color = GlowMax;
                _image.material = null;
            }

            yield return new WaitForSeconds(GlowDuration);
        }
    }

    private void OnEnable()
    {
        if (_image == null)
        {
            return;
        }

        StartCoroutine(Glow());

        if (_enabled)
        {
            _image.DOPlay();
        }
        else
        {
            _image.DOPause();
        }
    }
}
