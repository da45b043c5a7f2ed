/*
 * Sets the main texture offset of this object's renderer material to InitialOffset on Awake and
 * again on every enable, and lets callers shift or replace that offset. Writes go to
 * sharedMaterial, so every renderer using that material sees the change.
 */
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class MaskedSpriteOffset : TrickBehaviour2D
{
    #region private properties

    private SpriteRenderer _spriteRenderer;

    #endregion

    #region public properties

    public Vector2 InitialOffset = Vector2.zero;

    #endregion

    #region start
    public override void Awake()
    {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        SetOffset(InitialOffset.x, InitialOffset.y);
    }

    public void OnEnable()
    {
        SetOffset(InitialOffset.x, InitialOffset.y);
    }

    #endregion

    #region offset methods

    public void AddOffset(float xOffset, float yOffset)
    {
        // Adds the deltas to the current offset. E.g. a current offset of (0.2, 0) plus (0.1,
        // 0.05) gives (0.3, 0.05).
        var currentOffset = _spriteRenderer.materials[0].GetTextureOffset("_MainTex");
        var newOffset = new Vector2(currentOffset.x + xOffset, currentOffset.y + yOffset);
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", newOffset);

    }

    public void SetOffset(float xOffset, float yOffset)
    {
        var currentOffset = _spriteRenderer.sharedMaterial.GetTextureOffset("_MainTex");
        // Replaces the offset outright, ignoring whatever was there before.
        var newOffset = new Vector2(xOffset, yOffset);
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", newOffset);
    }

    #endregion
}
