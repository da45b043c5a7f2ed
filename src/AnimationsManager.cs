using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

/// <summary>
/// Shared board animations: camera shakes, the HUD coins icon punch and the saver ball's entrance.
/// </summary>
public class AnimationsManager : TrickBehaviour2D
{
    public static AnimationsManager Instance;

    public const float CameraShakeDuration = 0.3f;

    #region public properties

    [Tooltip("Where balls enter the board; the camera falls back to it when no ball is in play")]
    public GameObject BallEntrance;
    public GameObject CoinsIcon;

    #endregion

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    /// <summary>
    /// Punches the main camera's position by strength world units.
    /// </summary>
    public static void CameraShake(float strength)
    {
        Camera.main.transform.DOPunchPosition(new Vector3(strength, strength, 0f), CameraShakeDuration);
    }

    /// <summary>
    /// Punches the coins icon after delay, as a coin collected at from reaches it.
    /// </summary>
    public void AnimateCoinsIcon(float delay, Vector3 from)
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_PunchCoinsIconIn(delay)));
    }

    /// <summary>
    /// Turns the saver ball on after delay, in real time as SaverBall.FastDisable waits.
    /// </summary>
    public void PlaySaverBallAnimation(float delay)
    {
        StartCoroutine(ShowSaverBallIn(delay));
    }

    private IEnumerator<float> _PunchCoinsIconIn(float delay)
    {
        yield return Timing.WaitForSeconds(delay);
        CoinsIcon.transform.DOKill();
        CoinsIcon.transform.localScale = Vector3.one;
        CoinsIcon.transform.DOPunchScale(Vector3.one * 0.3f, 0.3f);
    }

    private IEnumerator ShowSaverBallIn(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        PowerPanelController.SaverBallRoot.SetActive(true);
        PowerPanelController.SaverBall.SetActive(true);
    }
}
