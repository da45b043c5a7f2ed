using UnityEngine;

/// <summary>
/// A pinball: its sort order on the ramps, its trails, its rolling sound, and its loss in a
/// DEADZONE.
/// </summary>
public class Ball2d : TrickBehaviour2D
{
    #region public properties

    /// <summary>
    /// Every score the ball earns is multiplied by this.
    /// </summary>
    public static int GlobalScoreMultiplier = 1;

    /// <summary>
    /// The sort order added by the ramps since the ball last left one.
    /// </summary>
    [HideInInspector]
    public int AccumulatedSortOrder;

    public AudioSource RollingSound;

    #endregion

    #region private properties

    private bool _isRolling;
    private bool _soundOnlyRolling;

    #endregion

    #region mono behaviours

    void Update()
    {
        // A full roll sounds louder the faster the ball goes; a sound-only roll keeps its volume.
        if (_isRolling && !_soundOnlyRolling && RollingSound != null)
        {
            RollingSound.volume = Mathf.Clamp01(rigidbody2D.velocity.magnitude / GlobalDeclarations.BallVelocityAtMaxForce);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider != null && collider.CompareTag("DEADZONE"))
        {
            BallGenerator2d.Instance.LoseBall(this);
        }
    }

    #endregion

    #region collider

    public void RestoreCollider()
    {
        collider2D.enabled = true;
    }

    #endregion

    #region rolling

    public void SetIsRolling(bool soundOnly)
    {
        _isRolling = true;
        _soundOnlyRolling = soundOnly;

        if (RollingSound != null && !RollingSound.isPlaying)
        {
            RollingSound.Play();
        }
    }

    public void StopRolling()
    {
        _isRolling = false;

        if (RollingSound != null)
        {
            RollingSound.Stop();
        }
    }

    #endregion

    #region trails & sort order

    public void SetTrailRenderersEnabled(bool value)
    {
        foreach (var trail in GetComponentsInChildren<TrailRenderer>())
        {
            trail.enabled = value;
        }
    }

    public void AdjustSpriteRenderersSortOrder(int addToSortOrder, string sortingLayer, int minSortOrder)
    {
        HelperMethods.AdjustChildrenSortOrder(addToSortOrder, gameObject, minSortOrder, sortingLayer);
    }

    #endregion
}
