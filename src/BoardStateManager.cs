using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Board-wide state: the flippers, the second floor that fades out on the entrance zoom, the neon
/// paths and the base's colour.
/// </summary>
public class BoardStateManager : TrickBehaviour2D
{
    public static BoardStateManager Instance;

    #region public properties

    public List<Flipper2d> Flippers = new List<Flipper2d>();

    public GameObject SecondFloor;
    public List<AudioSource> FirstFloorSounds = new List<AudioSource>();

    public GlobalDeclarations.EnemyColor BaseState;

    [HideInInspector]
    public List<LineRenderer> NeonPath = new List<LineRenderer>();

    #endregion

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    #region flippers

    /// <summary>
    /// Left flippers follow the left half of the screen, right flippers the right half.
    /// </summary>
    public void MoveFlippers()
    {
        foreach (var flipper in Flippers)
        {
            bool pressed = flipper.IsRightFlipper ? TapInput.Instance.IsRightScreenPressed : TapInput.Instance.IsLeftScreenPressed;

            if (pressed)
                flipper.MoveUp();
            else
                flipper.MoveDown();
        }
    }

    #endregion

    #region second floor

    /// <summary>
    /// Fades every sprite of the second floor to clear; then it can be turned off and the first
    /// floor's sounds played.
    /// </summary>
    public void FadeOutSecondFloor(float duration, bool disableWhenDone, bool playSounds)
    {
        if (SecondFloor == null)
            return;

        foreach (var sprite in SecondFloor.GetComponentsInChildren<SpriteRenderer>())
        {
            Color clear = sprite.color;
            clear.a = 0;
            sprite.DOColor(clear, duration);
        }

        StartCoroutine(FinishSecondFloorFade(duration, disableWhenDone, playSounds));
    }

    private IEnumerator FinishSecondFloorFade(float delay, bool disableWhenDone, bool playSounds)
    {
        yield return new WaitForSeconds(delay);

        if (disableWhenDone)
            SecondFloor.SetActive(false);

        if (playSounds)
        {
            foreach (var sound in FirstFloorSounds)
                sound.Play();
        }
    }

    #endregion

    public GlobalDeclarations.EnemyColor GetBaseState()
    {
        return BaseState;
    }
}
