/*
 * Keeps the Image and Animator off, and each time the object is enabled waits Delay seconds. It
 * then shows the image, plays the controller's first clip once from its start, and turns the
 * animator off after that clip's length.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnimatorEnabler : TrickBehaviour2D
{
    public float Delay;

    private Animator _animator;
    private Image _image;

    public override void Awake()
    {
        base.Awake();

        _animator = GetComponent<Animator>();
        _animator.enabled = false;

        _image = GetComponent<Image>();
        _image.enabled = false;
    }

    private void OnEnable()
    {
        if (_animator == null)
        {
            return;
        }

        _animator.enabled = false;
        _image.enabled = false;

        StartCoroutine(EnableAnimatorIn(Delay));
    }

    private IEnumerator EnableAnimatorIn(float delay)
    {
        // Real-time waits ignore Time.timeScale, so this sequence still runs while the game is
        // paused.
        yield return new WaitForSecondsRealtime(delay);
        _image.enabled = true;
        _animator.enabled = true;

        AnimationClip animation = _animator.runtimeAnimatorController.animationClips[0];

        _animator.Play(animation.name, 0, 0);

        yield return new WaitForSecondsRealtime(animation.length);

        _animator.enabled = false;
    }
}
