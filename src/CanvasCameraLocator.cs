/*
 * Points this object's Canvas at the main camera when it awakes.
 */
using UnityEngine;

public class CanvasCameraLocator : TrickBehaviour2D
{
    public override void Awake()
    {
        base.Awake();

        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
