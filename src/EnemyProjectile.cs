/*
 * Drives a pooled enemy shot. A flipper hit, or a trigger with a SHADOW-tagged collider, explodes
 * the shot; the SHADOW case also awards score. Any other collision goes through
 * CommonCollisionCode, which counts the hit, turns gravity on, plays the second clip, shrinks the
 * shot, turns it toward the surface and pushes it away. On BUMPER, BOUNDARY or BOARD the shot
 * keeps bouncing until the hit count reaches EnemyShotLife; DESTRUCTIBLE never explodes it, and
 * any other tag explodes it at once. Explode marks the shot destroyed and returns it to the pool,
 * and OnEnable resets it for the next use.
 */
using System;

using DG.Tweening;
using UnityEngine;

public class EnemyProjectile : TrickBehaviour2D , IFreezeable
{
    public GlobalDeclarations.EnemyProjectileType ProjectileType;
    public float Speed = .01f;
    public int Damage = 1;
    public int TargetProbability = 25;

    /// <summary>
    /// Set on the first collision and not cleared in OnEnable, so the scale reset it guards runs
    /// once per pooled object.
    /// </summary>
    private bool _hadCollision;
    private int _hitCount;
    private GameObject _targetLock;
    private Vector3 _initialScale;
    private float _initialGravityScale;
    /// <summary>
    /// Set by Explode; both collision handlers ignore contacts while it is set, until OnEnable
    /// clears it.
    /// </summary>
    private bool _destroyed;

	public override void Awake () {
        base.Awake();
        _initialScale = transform.localScale;
        // Kept because CommonCollisionCode forces gravity to 1 and OnEnable restores this value.
        _initialGravityScale = rigidbody2D.gravityScale;
        _destroyed = false;
	}

    private void Start()
    {
        // Registration runs in Start, once per instance, not on each reuse.
        RegisterWithFreezeManager();
    }

    private void OnEnable()
    {
        // Pooled shots are reused, so the destroyed flag, the hit count, any tweens, the scale and
        // the gravity are reset each time one is enabled.
        _destroyed = false;
        _hitCount = 0;
        transform.DOKill();
        transform.localScale = _initialScale;
        rigidbody2D.gravityScale = _initialGravityScale;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (_destroyed)
        {
            return;
        }
        // A SHADOW-tagged trigger is treated as a ball hit.
        if (collider.gameObject.tag.Equals("SHADOW"))
        {
            BallCollision(collider.gameObject);
            return;
        } 
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (_destroyed)
        {
            return;
        }
        if (collision.gameObject.CompareTag("FLIPPER"))
        {
            Explode();
        }
        else
        {
            CommonCollisionCode(collision);
        }
	}

    private void BallCollision(GameObject ball)
    {
        // Both calls use SpitScore times the global multiplier; if these were 50 and 2, both would
        // receive 100.
        ScoreManager.Instance.AddScore(GlobalDeclarations.SpitScore * Ball2d.GlobalScoreMultiplier);
        ScoreManager.Instance.ShowScore(GlobalDeclarations.SpitScore * Ball2d.GlobalScoreMultiplier, transform.position);
        Explode();
    }

    private void CommonCollisionCode(Collision2D collision)
    {
        if (!_hadCollision)
        {
            _hadCollision = true;
            transform.localScale = _initialScale;
        }
        _hitCount++;
        GameObject collidingObject = collision.gameObject;
        // Only the first contact is used, for both the surface normal and the splatter point.
        var firstContactPoint = collision.contacts[0];
        rigidbody2D.gravityScale = 1;
        // Restarts animation clip index 1 from its start on layer 0.
        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
        // Each hit shrinks the shot to 90 percent of its current scale, so three hits leave about
        // 0.729 of the starting scale.
        transform.DOScale(gameObject.transform.localScale * 0.9f, .5f);
        // The rotation that carries the shot's up direction onto the normal, applied to its
        // current rotation and tweened over 0.2 s, turns the shot to face away from the surface.
        var rotatevalue = Quaternion.FromToRotation(transform.up, firstContactPoint.normal);
        transform.DORotate((rotatevalue * transform.rotation).eulerAngles, 0.2f);
        GameObject splatter = LeaveSplatter(collidingObject, firstContactPoint.point);
        GameObject spit = TrickPoolManager.Instance.GetSpitParticles();
        spit.SetActive(true);
        var spitPosition = transform.position;
        // The spit particles sit half the shot's world height below its centre.
        spitPosition.y -= transform.lossyScale.y * .5f;
        spit.transform.position = spitPosition;
        // Multiplies the normal by the force vector one component at a time, then scales the
        // result by 0.02. For example, normal (0, 1) and vector (10, 20) give an impulse of (0,
        // 0.4).
        Vector3 force = Vector3.Scale(firstContactPoint.normal, GlobalDeclarations.EnemyProjectileForceVector);
        rigidbody2D.AddForce(force * .02f, ForceMode2D.Impulse);
        // With EnemyShotLife at 3, the third hit on a bumper, boundary or board falls through and
        // explodes the shot.
        if (collidingObject.tag.Equals ("BUMPER") && _hitCount < GlobalDeclarations.EnemyShotLife)
        {
            return;
        }
        if (collidingObject.tag.Equals("BOUNDARY") && _hitCount < GlobalDeclarations.EnemyShotLife)
        {
            return;
        }
        if (collidingObject.tag.Equals("BOARD") && _hitCount < GlobalDeclarations.EnemyShotLife)
        {
            return;
        }
        // A destructible surface never explodes the shot, whatever the hit count. Only a laser
        // leaves a splatter to lower.
        if (collidingObject.tag.Equals("DESTRUCTIBLE"))
        {
            if (splatter != null)
            {
                var splatterPosition = splatter.transform.position;
                // Lowers a laser splatter by a third of the shot's world height.
                splatterPosition.y -= transform.lossyScale.y / 3;
                splatter.transform.position = splatterPosition;
            }
            return;
        }
 	    Explode();
    }

    private GameObject LeaveSplatter(GameObject collidingObject, Vector3 position)
    {
        // Only lasers leave a splatter and play a squish here; other types return null and leave
        // nothing.
        if (ProjectileType.Equals(GlobalDeclarations.EnemyProjectileType.Laser))
        {
            MusicManager.Instance.PlaySmallSquishSound();
            return TrickPoolManager.Instance.LeaveSplatter(
            EnemyManager.Instance.ShotColor, position, .7f, collidingObject, false, GlobalDeclarations.InvaderType.Other, GlobalDeclarations.LaserSplatFadeDuration, 1);
        }
        else
        {
            return null;
        }
    }

    private void PlayImpactSound()
    {
        switch (ProjectileType)
        {
            case GlobalDeclarations.EnemyProjectileType.Bomb:
                MusicManager.Instance.PlayLightExplosionSound();
                break;
            case GlobalDeclarations.EnemyProjectileType.Laser:
                MusicManager.Instance.PlaySmallSquishSound();
                break;
        }
    }

    public void Explode()
    {
        _destroyed = true;
        // Cancels any Invoke calls pending on this component before it goes back to the pool.
        CancelInvoke();
        var particle = TrickPoolManager.Instance.GetProjectileExplosion();
        var position = transform.position;
        position.y -= transform.lossyScale.y * .5f;
        particle.transform.position = position;
        PlayImpactSound();
        TrickPoolManager.Instance.DespawnPooledObject(transform, 0);
    }

    /// <summary>
    /// Takes a pooled marker, puts it at start, parents it to the shot and tweens it to local zero
    /// over TargetLockTime, so it homes in on the moving shot with the given ease.
    /// </summary>
    public void CreateTargetLock(GameObject start, Ease easeType)
    {
        _targetLock = TrickPoolManager.Instance.GetTargetLock();
        _targetLock.SetActive(true);
        _targetLock.transform.position = start.transform.position;
        _targetLock.transform.parent = transform;
        _targetLock.transform.DOLocalMove(Vector3.zero, GlobalDeclarations.TargetLockTime).SetEase(easeType);
    }

    /// <summary>
    /// Freezing destroys the shot outright, so Unfreeze has nothing to restore.
    /// </summary>
    public void Freeze()
    {
        Explode();
    }

    public void Unfreeze()
    {
    }

    public void RegisterWithFreezeManager()
    {
        FreezeLogic.Instance.RegisterWithFreezeManager(gameObject);
    }

}
