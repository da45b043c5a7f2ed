/*
 * A pooled score popup. Each enable resets the digit sprites and the animation object, starts the
 * animator after AnimationDelay, and returns the object to TrickPoolManager after lifeTime
 * seconds. Callers fill in the digits with ResetScore and SetSprite.
 */
using UnityEngine;

public class Score : TrickBehaviour2D
{
    public SpriteRenderer[] ScoreSprites;

    public GameObject ScoreAnimation;
    public float AnimationDelay;

    private Animator _scoreAnimator;

    // This is for the lifetime of the animation (not best style but works):
    public float lifeTime = 1f;

    public override void Awake()
    {
        base.Awake();

        _scoreAnimator = ScoreAnimation.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        _scoreAnimator.enabled = false;
        // Clears coroutines and invokes from the previous time this pooled object was used, so a
        // reused popup does not run an old timer.
        StopAllCoroutines();
        CancelInvoke();

        ScoreAnimation.transform.localScale = Vector3.one;
        ScoreAnimation.transform.localPosition = Vector3.zero;

        for (int i = 0; i < ScoreSprites.Length; i++)
        {
            ScoreSprites[i].color = Color.white;
        }

        StartCoroutine(EnableAnimationIn(AnimationDelay));

        Invoke("RecycleIn", lifeTime);
    }

    private void OnDisable()
    {
        // Drops the pending despawn when the object is turned off before lifeTime has passed.
        CancelInvoke("RecycleIn");
    }

    private System.Collections.IEnumerator EnableAnimationIn(float delay)
    {
        yield return new WaitForSeconds(delay);
        _scoreAnimator.enabled = true;
        _scoreAnimator.Play(_scoreAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
    }

    private void RecycleIn()
    {
        _scoreAnimator.enabled = false;
        TrickPoolManager.Instance.DespawnPooledObject(this.transform, 0f);
    }

    public void ResetScore()
    {
        for (int i = 0; i < ScoreSprites.Length; i++)
        {
            ScoreSprites[i].enabled = false;
        }
    }

    /// <summary>
    /// index must fall inside ScoreSprites; the slot is made visible again after ResetScore hid it.
    /// </summary>
    public void SetSprite(int index, Sprite sprite)
    {
        ScoreSprites[index].enabled = true;
        ScoreSprites[index].sprite = sprite;
    }
}
