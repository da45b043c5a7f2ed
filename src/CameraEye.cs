/*
 * Opens and closes a camera eye by playing Animator clips at random intervals. Starting closed, it
 * waits a random close time, plays the open clip, waits a random open time, plays the close clip,
 * and repeats forever.
 */
using System.Collections;
using UnityEngine;

public class CameraEye : TrickBehaviour2D
{

    public float MinCloseDuration;
    public float MaxCloseDuration;
    public float MinOpenDuration;
    public float MaxOpenDuration;

    private bool _isOpen;


    private Animator _animator;

    public override void Awake()
    {
        base.Awake();
        _animator = GetComponent<Animator>();
    }

	private void Start () 
	{
	    StartCoroutine(ChangeStateIn(Random.Range(MinCloseDuration, MaxCloseDuration)));
	}

    private IEnumerator ChangeStateIn(float delay)
    {
        yield return new WaitForSeconds(delay);

        _animator.enabled = true;
        string animationName = _isOpen ? "CameraEyeClose" : "CameraEyeOpen";
        _animator.Play(animationName, 0, 0);

        // The delay is picked before _isOpen flips, so right after opening it uses the open
        // bounds.
        float nextDelay = _isOpen ? Random.Range(MinCloseDuration, MaxCloseDuration) : Random.Range(MinOpenDuration, MaxOpenDuration);

        _isOpen = !_isOpen;

        StartCoroutine(ChangeStateIn(nextDelay));
    }
}
