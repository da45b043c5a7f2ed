using UnityEngine;

public class CanvasCameraLocator : TrickBehaviour2D
{
    public override void Awake()
    {
        base.Awake();

        Canvas _canvas = GetComponent<Canvas>();
        // Taken from Camera.main at Awake, so the canvas renders with the main camera.
        _canvas.worldCamera = Camera.main;
    }
}
