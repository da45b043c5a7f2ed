/*
 * Keeps a LineRenderer path whose points are this object's children: Awake falls back to a
 * LineRenderer on the same object, and Start can add that renderer to the board manager's NeonPath
 * list. DrawPath fills the line with the children's world positions. ChangeColor loops a white
 * fade between full and half alpha.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LaserPath : TrickBehaviour2D
{
    public LineRenderer LinePathRenderer;

    // The sorting layer to be overriden.
    public string SortingLayerName = GlobalDeclarations.SortingLayerName.Interactive;
    [HideInInspector] public Color GizmosColor = Color.white;
    public bool RegisterWithBoardManager = true;

    public override void Awake()
    {
        base.Awake();

        if (LinePathRenderer == null) LinePathRenderer = GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Each pass runs for 3 seconds and then calls itself again, so the fade ping-pongs. If the
    /// renderer's start color is exactly opaque white, the pass fades to alpha 0.5; otherwise it
    /// fades from alpha 0.5 back to opaque.
    /// </summary>
    private void ChangeColor()
    {
        Color startColor = Color.white;
        Color endColor = Color.white;

        if (LinePathRenderer.startColor.Equals(startColor)) endColor.a = 0.5f;
        else startColor.a = 0.5f;

        DOTween.To(() => startColor, x => startColor = x,
                endColor, 3)
            .OnUpdate(() => { UpdateColor(startColor); }).OnComplete(ChangeColor);
    }


    private void UpdateColor(Color newColor)
    {
        LinePathRenderer.startColor = newColor;
        LinePathRenderer.endColor = newColor;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Awake has already resolved LinePathRenderer, so the renderer added here is never the
        // unassigned field.
        if (RegisterWithBoardManager && BoardStateManager.Instance != null)
        {
            BoardStateManager.Instance.NeonPath.Add(LinePathRenderer);
        }
    }

    void DrawPath()
    {
        List<Vector3> positions = new List<Vector3>();

        int i; //Generic index
        var count = transform.childCount;
        // Points follow the hierarchy order of the children. With no children, positionCount is 0
        // and nothing is drawn.
        for (i = 0; i < count; i++)
        {
            positions.Add(transform.GetChild(i).transform.position);
        }

        LinePathRenderer.positionCount = positions.Count;
        LinePathRenderer.SetPositions(positions.ToArray());
        LinePathRenderer.sortingLayerName = SortingLayerName;
    }
}
