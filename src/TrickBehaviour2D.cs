/*
 * Base component for most scripts in the game. It caches common component lookups behind
 * properties that hide Component's built-in members of the same names. It also owns a list of MEC
 * coroutine handles that subclasses fill. Subclasses that override Awake must call base.Awake so
 * the list exists before use, and OnDestroy tears down their coroutines, tweens and invokes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public abstract class TrickBehaviour2D: MonoBehaviour
{
    protected List<CoroutineHandle> _coroutineHandles;

    [NonSerialized]
	[HideInInspector]
	private Transform _transform;
    [NonSerialized]
	[HideInInspector]
	private Animator _animator;
    [NonSerialized]
	[HideInInspector]
	private Collider2D _collider2D;
    [NonSerialized]
	[HideInInspector]
	private SpriteRenderer _renderer;
    [NonSerialized]
	[HideInInspector]
	private Rigidbody2D _rigidbody2D;

    public new Transform transform
    {
        get
        {
            // A UnityEngine.Object converts to false when missing or destroyed, so the lookup
            // repeats until something is found and cached.
            return _transform ? _transform : _transform = (gameObject != null) ? gameObject.transform : null;
        }
    }

    public new Animator animator
    {
        get
        {
            // A null result is not cached, so each read retries GetComponent until the component
            // exists.
            return _animator ? _animator : _animator = GetComponent<Animator>();
        }
        set { _animator = value; }
    }

    public new Collider2D collider2D
    {
        get
        {
			return _collider2D ? _collider2D : _collider2D = GetComponent<Collider2D>();
        }
    }

    public new SpriteRenderer spriteRenderer {
        get
        {
            return _renderer ? _renderer : _renderer = GetComponent<SpriteRenderer>();
        }
        set
        {
            _renderer = value;
        }
    }

    public new Rigidbody2D rigidbody2D
    {
        get
        {
            return _rigidbody2D ? _rigidbody2D : _rigidbody2D = GetComponent<Rigidbody2D>();
        }
    }

    public virtual void Awake() {
        _coroutineHandles = new List<CoroutineHandle>();
    }

    public virtual void OnDestroy()
    {
        try
        {
            if (_coroutineHandles == null)
            {
                Debug.Log("Coroutine Handles not initialized:" + gameObject.name);
            }

            // Any exception from teardown, including a list that was never created, is caught and
            // ignored.
            for (int i = 0; i < _coroutineHandles.Count; i++)
            {
                Timing.KillCoroutines(_coroutineHandles[i]);
            }

            //Kill all gameobject Tweens
            DOTween.Kill(gameObject);

            //Stop all standard Unity coroutine if any
            StopAllCoroutines();
            CancelInvoke();
        }
        catch (Exception)
        {
            // Do nothing
        }
    } 

    public void StopMyCoroutines() {
        // The handles stay in the list after being killed.
        for (int i = 0; i < _coroutineHandles.Count; i++)
        {
            Timing.KillCoroutines(_coroutineHandles[i]);
        }
    }

}
