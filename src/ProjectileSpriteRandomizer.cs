/*
 * Gives the projectile a random sprite on Awake. If an enabled trail is present, it also tints the
 * trail from a pixel of that sprite's texture.
 */
using UnityEngine;

public class ProjectileSpriteRandomizer : TrickBehaviour2D
{
    #region public properties

    public Sprite[] ProjectileSprites;

    #endregion

    #region private properties

    private SpriteRenderer _spriteRenderer;

    private TrailRenderer _trailRenderer;
    #endregion

    #region start
    public override void Awake()
    {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _trailRenderer = GetComponent<TrailRenderer>();

        if (ProjectileSprites != null && ProjectileSprites.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index is 0 to Length−1. A
            // null or empty array leaves the sprite as it was.
            _spriteRenderer.sprite = ProjectileSprites[Random.Range(0, ProjectileSprites.Length)];

            // Change trail color to represent main sprite color (kind of).
            if (_trailRenderer != null && _trailRenderer.enabled)
            {
                var texture = _spriteRenderer.sprite.texture;
                // Samples the centre pixel of the whole texture. For GetPixel to work, the texture
                // must be readable.
                var color = texture.GetPixel(texture.width / 2, texture.height / 2);
                var trailMaterial = _trailRenderer.material;
                // RGB is cut to 40% and alpha kept, e.g. (1, 0.5, 0) becomes (0.4, 0.2, 0). The
                // trail's material property returns its own instance.
                var tintColor = new Color(color.r * .4f, color.g * .4f, color.b * .4f, color.a);
                trailMaterial.SetColor("_TintColor", tintColor);
            }
        }

    }

    #endregion
}
