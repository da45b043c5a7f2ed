/*
 * Trigger zone that retargets the main ProCamera2D when an object tagged BALL enters, except
 * during multi-ball play. Existing targets are removed, then the ball and/or CameraCenter are
 * added according to the two flags.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class CameraTargetSetter : TrickBehaviour2D
{
    public bool FollowBall;
    public bool FollowCamera;
    public GameObject CameraCenter;

    private ProCamera2D _mainCamera;

	private void Start () 
	{
        _mainCamera = Camera.main.GetComponent<ProCamera2D>();
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("BALL") && !BallGenerator2d.Instance.IsMultiBall)
        {
            // With both flags false, the camera is left with no target.
            _mainCamera.RemoveAllCameraTargets(0);

            if (FollowBall)
            {
                _mainCamera.AddCameraTarget(collider.transform);
            }

            if (FollowCamera)
            {
                _mainCamera.AddCameraTarget(CameraCenter.transform);
            }
        }
    }
}
