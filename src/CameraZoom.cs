/*
 * Runs the scene entrance and the kill-cam for the main orthographic camera. Awake saves the
 * starting size and starts fully zoomed out, and Initialize schedules a tweened zoom in,
 * optionally followed by a pan. SetZooming starts a slow-motion zoom onto a target. LateUpdate
 * then eases size, pitch and time scale each frame through the _zoomIn and _zoomOut flags, which
 * _SetZoomIn and _IndicateCollisionHappened switch. Finally RestoreInitialSettings resets
 * everything and disables the component. Instance holds the last component to run Awake.
 */
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class CameraZoom : TrickBehaviour2D
{
    public static CameraZoom Instance;
    public GameObject CameraCenter;

    public float ZoomedOutSize;
    public float ZoomedInSize;
    public float SmoothCameraZoomSpeed = 50f;

    public float Distance = 10.0f;
    public float Height = 5.0f;

    /// <summary>
    /// Read only by SetOriginalZoom after the entrance tween; the pan fields below are used by
    /// CameraPan.
    /// </summary>
    [HideInInspector]
    public bool DoCameraPan;

    [HideInInspector]
    public float CameraPanDelay;

    [HideInInspector]
    public float CameraPanDuration;

    [HideInInspector]
    public float CameraPanReturnDelay;

    [HideInInspector]
    public Vector3 CameraPanAmount;

    private Vector3 _originalPosition;
    /// <summary>
    /// Size captured before Awake forces ZoomedOutSize; every return zoom eases back to it.
    /// </summary>
    private float _originalZoom;
    private Vector3 _velocity = Vector3.zero;

    private bool _zoomIn;
    private GameObject _zoomTarget;
    private float _currentPitch;
    /// <summary>
    /// Enemy whose dying state switches the zoom target and starts the collision sequence.
    /// </summary>
    private CoreEnemy _followAfterImpact;
    private bool _hitSomething;
    private bool _zoomOut;
    /// <summary>
    /// Handle of the running _SetZoomIn; _IndicateCollisionHappened kills it and clears it, so a
    /// second call in the same zoom skips the sequence.
    /// </summary>
    private CoroutineHandle ZoomInCoroutine;

    private ProCamera2D _proCamera2D;
    private ProCamera2DNumericBoundaries _cameraBoundaries;

    /// <summary>
    /// Inspector smoothness saved in Awake, set to 1 during the entrance and restored in
    /// SetOriginalZoom.
    /// </summary>
    private float _verticalSmoothness;
    private Vector3 _originalCameraPosition;

    public override void Awake()
    {
        base.Awake();

        _proCamera2D = Camera.main.GetComponent<ProCamera2D>();
        _cameraBoundaries = _proCamera2D.GetComponent<ProCamera2DNumericBoundaries>();

        _originalPosition = GetComponent<Camera>().transform.position;
        // Read before the size is forced below, so it keeps the scene's own size.
        _originalZoom = GetComponent<Camera>().orthographicSize;

        _verticalSmoothness = _proCamera2D.VerticalFollowSmoothness;
        _proCamera2D.VerticalFollowSmoothness = 1;

        GetComponent<Camera>().orthographicSize = ZoomedOutSize;

        Instance = this;
    }

    public void Initialize()
    {
        // Invoke follows scaled time, so this 1.5 second delay stretches under slow motion.
        Invoke("SceneEntranceZoomIn", 1.5f);
    }

    void LateUpdate()
    {
        if (_zoomIn)
        {
            // Speeds are divided by timeScale so zooming runs at a real-time rate. At speed 50 and
            // timeScale 0.25, deltaTime is a quarter of the real frame time, so the step works out
            // to 50 units per real second.
            float pitch = 0.6f;

            // Once a hit registers, the camera eases back to _originalZoom at pitch 0.7 instead of
            // holding the close-up.
            if (_hitSomething)
            {
                pitch = 0.7f;
                Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, _originalZoom, SmoothCameraZoomSpeed * Time.deltaTime / Time.timeScale);
            }
            else
            {
                if (Camera.main.orthographicSize > ZoomedInSize)
                {
                    Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, ZoomedInSize, SmoothCameraZoomSpeed * Time.deltaTime / Time.timeScale);
                }

                // Switch the target to the enemy once it is dying
                if (_followAfterImpact != null && _followAfterImpact.Dying() && _zoomTarget != _followAfterImpact.gameObject)
                {
                    _zoomTarget = _followAfterImpact.gameObject;
                    // Runs once per enemy, since the target now equals its object and the
                    // condition above fails on later frames.
                    _coroutineHandles.Add(Timing.RunCoroutine(_IndicateCollisionHappened()));
                }
            }

            SetAllPitches(pitch);

            // Disable boundaries
            _cameraBoundaries.enabled = false;

            // The target can vanish mid-zoom; fall back to the main ball or the entrance ball.
            if (_zoomTarget == null)
            {
                SetSafeZoomTarget();
            }

            // Targets are reset every frame so the camera follows only _zoomTarget.
            _proCamera2D.RemoveAllCameraTargets(0);
            _proCamera2D.AddCameraTarget(_zoomTarget.transform);

        }
        else if (_zoomOut)
        {
            // Pitch, time scale and size all move toward normal at the same rate. When timeScale
            // reaches 1, every setting is restored in one step.
            SetAllPitches(Mathf.MoveTowards(_currentPitch, 1, SmoothCameraZoomSpeed * Time.deltaTime / Time.timeScale));
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 1, SmoothCameraZoomSpeed * Time.deltaTime / Time.timeScale);
            Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, _originalZoom, SmoothCameraZoomSpeed * Time.deltaTime / Time.timeScale);

            // _SetZoomIn clears _zoomTarget when zoom-out begins, so the first zoom-out frame
            // picks a fallback target with 0.75 weights.
            if (_zoomTarget == null)
            {
                _proCamera2D.RemoveAllCameraTargets(0);
                SetSafeZoomTarget();
                _proCamera2D.AddCameraTarget(_zoomTarget.transform, 0.75f, 0.75f);
            }

            if (Time.timeScale >= 1)
            {
                RestoreInitialSettings();
            }
        }
    }

    /// <summary>
    /// Fades out the second floor over 2.5 seconds while tweening the size to _originalZoom in 2
    /// seconds. SetUpdate(true) makes the tween ignore timeScale, and SetOriginalZoom runs on
    /// completion.
    /// </summary>
    private void SceneEntranceZoomIn()
    {
        Camera.main.orthographicSize = ZoomedOutSize;
        bool playFirstFloorSounds = false;

        BoardStateManager.Instance.FadeOutSecondFloor(2.5f, false, playFirstFloorSounds);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(Camera.main.DOOrthoSize(_originalZoom, 2f).OnComplete(SetOriginalZoom).SetUpdate(true)).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Started when the followed enemy begins dying. It cancels the pending end of _SetZoomIn,
    /// shakes the camera and waits half the kill-cam duration. It then marks the hit, doubles the
    /// kill-cam time scale, and after the ease-out hands over to the zoom-out branch.
    /// </summary>
    private IEnumerator<float> _IndicateCollisionHappened()
    {
        if (ZoomInCoroutine != null)
        {
            Timing.KillCoroutines(ZoomInCoroutine);
            ZoomInCoroutine = null;

            AnimationsManager.CameraShake(GlobalDeclarations.KillCamShake);
            yield return Timing.WaitForSeconds(GlobalDeclarations.KillCameraDuration / 2);

            _hitSomething = true;

            Time.timeScale = GlobalDeclarations.KillCameraTimeScale * 2;
            yield return Timing.WaitForSeconds(GlobalDeclarations.KillCameraEaseOutDuration);

            _zoomIn = false;
            _zoomOut = true;
        }
    }

    private void SetSafeZoomTarget()
    {
        // Prefers the main ball and falls back to the entrance ball when there is none.
        _zoomTarget = BallGenerator2d.Instance.GetMainBall();

        if (_zoomTarget == null)
        {
            _zoomTarget = AnimationsManager.Instance.BallEntrance;
        }
    }

    /// <summary>
    /// Ends a kill-cam. It resets zoom, time scale and pitch at once, resumes balls and leaves
    /// kill-cam mode. It plays the star sound only if an enemy was hit, retargets the ball at 0.5
    /// weights and re-enables boundaries. Disabling the component stops LateUpdate until it is
    /// enabled again.
    /// </summary>
    private void RestoreInitialSettings()
    {
        StopAllCoroutines();
        _zoomTarget = null;

        _zoomIn = false;
        _zoomOut = false;

        Camera.main.orthographicSize = _originalZoom;
        Time.timeScale = 1f;

        BallGenerator2d.Instance.ResumeAllBalls();
        BallGenerator2d.Instance.SetSlowMotionBalls(false);
        MenuLogic2d.Instance.SetKillCamEnabled(false);

        SetAllPitches(1);

        if (_hitSomething)
        {
            MusicManager.Instance.PlayStarCollect();
        }

        _proCamera2D.RemoveAllCameraTargets(0);
        SetSafeZoomTarget();
        _proCamera2D.AddCameraTarget(_zoomTarget.transform, 0.5f, 0.5f);

        // Enable boundaries
        _cameraBoundaries.enabled = true;
        

        enabled = false;
    }

    public bool IsActivated()
    {
        // A zoom counts as in progress only while this object is active.
        return gameObject.activeSelf && (_zoomIn || _zoomOut);
    }

    /// <summary>
    /// Entry point for the kill-cam: stores the enemy to watch and keeps the coroutine handle so a
    /// hit can cut the zoom short.
    /// </summary>
    public void SetZooming(bool value, GameObject zoomTarget, float duration, CoreEnemy FollowAfterImpact)
    {
        StopAllCoroutines();
        _followAfterImpact = FollowAfterImpact;
        ZoomInCoroutine=Timing.RunCoroutine(_SetZoomIn(value, zoomTarget, duration));
    }

    /// <summary>
    /// Slow motion starts even when value is false or zoomTarget is null. In that case _zoomIn
    /// stays false and nothing moves until duration ends and zoom-out eases everything back.
    /// </summary>
    private IEnumerator<float> _SetZoomIn(bool value, GameObject zoomTarget, float duration)
    {
        Time.timeScale = GlobalDeclarations.KillCameraTimeScale;
        SetAllPitches(0.7f);

        BallGenerator2d.Instance.SetSlowMotionBalls(true);
        MenuLogic2d.Instance.SetKillCamEnabled(true);

        _zoomTarget = zoomTarget;
        _zoomIn = value && zoomTarget != null;
        _hitSomething = false;
        _zoomOut = false;

        yield return Timing.WaitForSeconds(duration);

        // Reached only if no hit killed this coroutine; zoom-out then picks a fresh fallback
        // target.
        _zoomTarget = null;
        _zoomIn = false;
        _zoomOut = true;
    }

    private void SetAllPitches(float pitch)
    {
        // LateUpdate calls this every frame, so an unchanged pitch skips the scene-wide
        // AudioSource search. For example, repeated 0.6 calls cost nothing after the first.
        if (_currentPitch.Equals(pitch))
        {
            return;
        }

        _currentPitch = pitch;
        AudioSource[] audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.pitch = pitch;
        }
    }

    /// <summary>
    /// Runs when the entrance tween completes. It locks in the exact size, restores the saved
    /// smoothness, then either pans or disables this component.
    /// </summary>
    private void SetOriginalZoom()
    {
        Camera.main.orthographicSize = _originalZoom;
        _proCamera2D.VerticalFollowSmoothness = _verticalSmoothness;

        if (DoCameraPan)
        {
            StartCoroutine(CameraPan());
        }
        else
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Waits CameraPanDelay in scaled time, then moves the camera to x 0, y -5 at this object's z
    /// over CameraPanDuration. It then targets CameraCenter and freezes camera movement through
    /// CameraSmoothness.
    /// </summary>
    private IEnumerator CameraPan()
    {
        _originalCameraPosition = Camera.main.transform.position;

        yield return new WaitForSeconds(CameraPanDelay);

        Vector3 moveTo = Vector3.zero;
        moveTo.y -= 5;
        moveTo.z = transform.position.z;

        Camera.main.transform.DOMove(moveTo, CameraPanDuration).SetEase(Ease.Linear).SetUpdate(true);

        // A real-time wait matches the tween's SetUpdate(true), so the next step begins as the
        // move ends.
        yield return new WaitForSecondsRealtime(CameraPanDuration);

        _proCamera2D.RemoveAllCameraTargets(0);
        _proCamera2D.AddCameraTarget(CameraCenter.transform);
        CameraSmoothness.FreezeCameraMovement = true;

        enabled = false;
    }
}
