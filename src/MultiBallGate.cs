/*
 * A gate that, while open, captures whatever enters its trigger and starts multiball. It pauses
 * all balls, pulls the main ball to GateCenter while shrinking it, then runs a timed coroutine.
 * The coroutine plays the close animation, enables the multiball objects, zooms the camera out
 * onto MultiBallCameraCenter, restores and resumes the main ball, spawns two balls from the gate,
 * reports completion to the mission manager and closes. Start registers the gate as
 * PinballCadetMissionManager.MultiBallGate.
 */
using System.ComponentModel.Design;
using System.Security.AccessControl;
using DG.Tweening;
using MovementEffects;
using UnityEngine;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

public class MultiBallGate : TrickBehaviour2D
{
    #region private properties

    private bool _isOpen;
    private string _openAnimationClipName;
    private string _closeAnimationClipName;
    private ProCamera2D _mainCamera;

    #endregion

    #region public properties

    public GameObject GateCenter;
    public GameObject MultiBallCameraCenter;


    #endregion

    #region start

    public override void Awake()
    {
        base.Awake();

        // Clips are chosen by position in the controller's clip list (3 for open, 0 for close), so
        // reordering clips there changes which animation plays.
        _openAnimationClipName = animator.runtimeAnimatorController.animationClips[3].name;
        _closeAnimationClipName = animator.runtimeAnimatorController.animationClips[0].name;
        _isOpen = false;
    }
    private void Start()
    {
        PinballCadetMissionManager.MultiBallGate = this;
        _mainCamera = Camera.main.GetComponent<ProCamera2D>();
    }

    #endregion

    #region open & close

    public void OpenGate()
    {
        _isOpen = true;
        // Layer 0 at normalized time 0 restarts the clip from its beginning even if it is already
        // playing.
        animator.Play(_openAnimationClipName, 0, 0);
    }

    public void CloseGate()
    {
        _isOpen = false;
        animator.Play(_closeAnimationClipName, 0, 0);
    }
    #endregion

    #region trigger

    private void OnTriggerEnter2D(Collider2D collision)
	{
	    // Clearing _isOpen right away means a second collider entering during the sequence cannot
	    // start another one.
	    if (!_isOpen)
	        return;

	    _isOpen = false;

	    var mainBall = BallGenerator2d.Instance.GetMainBall();
	    BallGenerator2d.Instance.PauseAllBalls();
	    // Velocity is zeroed so the ball carries no speed into the tweens; it is zeroed again
	    // before the balls resume.
	    mainBall.GetComponent<Ball2d>().rigidbody2D.velocity = Vector3.zero;
	    mainBall.transform.DOMove(GateCenter.transform.position, 0.3f).SetEase(Ease.Linear);
	    mainBall.transform.DOScale(0, 0.5f).SetEase(Ease.Linear);

        _coroutineHandles.Add(Timing.RunCoroutine(_ActivateMultiball()));
	}
    #endregion

    #region activate multiball

    public IEnumerator<float> _ActivateMultiball()
    {
        // Waits out the 0.5 s shrink. The whole sequence takes 0.5 + 1 + 0.4 + 0.6 + 0.8 = 3.3 s.
        yield return Timing.WaitForSeconds(0.5f);

        animator.Play(_closeAnimationClipName, 0, 0);
        EnableForMultiball.Instance.EnableObjects();
        BallGenerator2d.Instance.IsMultiBall = true;
        Camera.main.DOOrthoSize(GlobalDeclarations.MultiBallOrthoSize, 1.5f).SetEase(Ease.Linear);
        _mainCamera.RemoveAllCameraTargets();
        _mainCamera.AddCameraTarget(MultiBallCameraCenter.transform);

        yield return Timing.WaitForSeconds(1f);

        animator.Play(_openAnimationClipName, 0, 0);
        var mainBall = BallGenerator2d.Instance.GetMainBall();
        mainBall.transform.DOScale(GlobalDeclarations.BallScale, 0.2f).SetEase(Ease.Linear);
        mainBall.GetComponent<Ball2d>().rigidbody2D.velocity = Vector3.zero;
        BallGenerator2d.Instance.ResumeAllBalls();

        yield return Timing.WaitForSeconds(0.4f);
        // The two extra balls appear 0.6 s apart, first heading right, then left.
        BallGenerator2d.Instance.SpawnBallAtPosition(GateCenter.transform.position, Vector3.right);
        yield return Timing.WaitForSeconds(0.6f);

        BallGenerator2d.Instance.SpawnBallAtPosition(GateCenter.transform.position, Vector3.left);
        yield return Timing.WaitForSeconds(0.8f);

        PinballCadetMissionManager.Instance.CompleteMultiBall();
        CloseGate();
    }

    #endregion
}
