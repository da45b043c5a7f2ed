/*
 * While the static FreezeCameraMovement flag is set, each LateUpdate puts the transform back where
 * it was last frame, cancelling movement.
 */
using UnityEngine;

public class CameraSmoothness : TrickBehaviour2D
{
    public static bool FreezeCameraMovement;
    private Vector3 _lastRecordedPosition;

    void Start()
    {
        _lastRecordedPosition = transform.position;
    }

    void LateUpdate()
    {
        if (FreezeCameraMovement)
        {
            transform.position = _lastRecordedPosition;
        }

        _lastRecordedPosition = transform.position;
    }
}
