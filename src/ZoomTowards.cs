/*
 * Zooms the main camera in on a target. SetZooming stores the zoom speed, adds the target to
 * ProCamera2D's followed targets, sets the zoom flag and tightens vertical follow smoothing. While
 * the flag is set, LateUpdate shrinks the orthographic size toward ZoomedInSize. The main camera
 * must carry a ProCamera2D component because Awake fetches it, and zoomTarget must not be null.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class ZoomTowards : TrickBehaviour2D
{
    public float SmoothCameraZoomSpeed = 50f;
    public float Distance = 10f;
    public float Height = 5f;
    public float ZoomedInSize;

    private Vector3 _originalPosition;
    private float _originalZoom;
    private bool _zoomIn = false;

    private GameObject _zoomTarget;
    private ProCamera2D _proCamera2D;

    public override void Awake()
    {
        base.Awake();
        _proCamera2D = Camera.main.GetComponent<ProCamera2D>();
    }

    void Start () {
        _originalPosition = GetComponent<Camera>().transform.position;
        _originalZoom = GetComponent<Camera>().orthographicSize;
    }

    void LateUpdate ()
    {
        if (_zoomIn && Camera.main.orthographicSize > ZoomedInSize)
        {
            // Unscaled time keeps the zoom rate in real time when the game is slowed or paused.
            Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, ZoomedInSize, SmoothCameraZoomSpeed * Time.unscaledDeltaTime);
        }
    }


    public void SetZooming(bool zoomIn, GameObject zoomTarget, float cameraSpeed)
    {
        SmoothCameraZoomSpeed = cameraSpeed;
        _zoomTarget = zoomTarget;
		// Each call adds the target again, and passing false only stops further shrinking without
		// restoring the size.
		_proCamera2D.AddCameraTarget(_zoomTarget.transform, 1f, 1f, 0f);
		_zoomIn = zoomIn;
		_proCamera2D.VerticalFollowSmoothness = 0.1f;
	}
}
