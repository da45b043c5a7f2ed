/*
 * Scrolls the texture on this object's own material copy every frame. Awake applies Tiling and
 * zeroes the offset, then Update adds Speed × deltaTime to the offset.
 */
using UnityEngine;

public class PlanetOffset : TrickBehaviour2D
{
    #region private properties

    private SpriteRenderer _spriteRenderer;
    private Material _material;

    #endregion

    #region public propeties

    public Vector3 Speed;
    public Vector2 Tiling;
    #endregion

    #region start
    public override void Awake()
    {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // material makes a per-renderer copy, so the tiling and scrolling here do not affect other
        // objects.
        _material = GetComponent<Renderer>().material;
        _material.mainTextureScale = Tiling;
        SetOffset(0, 0);
    }

    #endregion

    #region update
    private void Update()
    {
        // Scaling by deltaTime keeps speed per second. E.g. Speed.x = 0.1 at 60 fps adds about
        // 0.00167 per frame and 0.1 per second.
        var yAxisMovement = Speed.y * Time.deltaTime;
        var xAxisMovement = Speed.x * Time.deltaTime;

        AddOffset(xAxisMovement, yAxisMovement);

    }

    #endregion

    #region offset methods

    public void AddOffset(float xOffset, float yOffset)
    {
        var currentOffset = _spriteRenderer.materials[0].GetTextureOffset("_MainTex");
        // The offset keeps accumulating; it is never wrapped back into 0–1 here.
        var newOffset = new Vector2(currentOffset.x + xOffset, currentOffset.y + yOffset);
        _material.SetTextureOffset("_MainTex", newOffset);

    }

    public void SetOffset(float xOffset, float yOffset)
    {
        var currentOffset = _spriteRenderer.sharedMaterial.GetTextureOffset("_MainTex");
        var newOffset = new Vector2(xOffset, yOffset);
        // Replaces the offset instead of adding to it; Awake uses this to start at (0, 0).
        _material.SetTextureOffset("_MainTex", newOffset);
    }

    #endregion
}
