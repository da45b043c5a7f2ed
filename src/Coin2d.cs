/*
 * Runs one collectable coin from appearance to collection. A spawn marker calls SetInitialValues
 * to store the coin's place, sorting and full scale. The block that owns the coin then calls
 * Initialize with a staggered delay, which resets the coin and schedules _EnableSpriteRendererIn;
 * that coroutine grows the coin into view and enables its collider 1.5 s later. A ball-tagged
 * trigger runs _DoTriggerLogic, which calls Collect for currency and particles, sends the coin
 * drifting and fading, notifies Manager and despawns the coin through _DisableIn. Coroutine
 * handles go into the inherited _coroutineHandles list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class Coin2d : TrickBehaviour2D
{
    /// <summary>
    /// Set by Collect and cleared by Initialize. It stops repeat triggers during the fly-away from
    /// collecting the same coin twice.
    /// </summary>
    [HideInInspector]
    public bool isCollected;

    /// <summary>
    /// Assigned by CurrencyBlock before it calls Initialize. The null check in _DoTriggerLogic
    /// still lets a coin with no block be collected.
    /// </summary>
    [HideInInspector]
    public CurrencyBlock Manager;

    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer _shadowRenderer;
    /// <summary>
    /// Full size the coin grows to when it appears; the coin is shrunk to a fifth of this before
    /// each appearance.
    /// </summary>
    private Vector3 _initialScale;
    private int _originalSortingOrder;
    private Vector3 _originalPosition;
    private int _originalSortingLayer;
    private bool _isRedCoin;

    public override void Awake()
    {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _originalSortingOrder = _spriteRenderer.sortingOrder;
        _originalSortingLayer = _spriteRenderer.sortingLayerID;
        _initialScale = transform.localScale;
        _originalPosition = transform.position;
        _shadowRenderer = transform.Find("Shadow").GetComponent<SpriteRenderer>();
        // Starts the coin at 0.2 of its size so the appearance tween has room to grow it. For
        // example, a scale of 1 starts at 0.2.
        transform.localScale = transform.localScale * 0.2f;
    }

    public void Initialize(float delay)
    {
        // Tweens and both kinds of coroutine are stopped first, so a pooled coin reused mid-flight
        // cannot finish an old despawn or appearance after being reset.
        transform.DOKill();
        StopAllCoroutines();
        StopMyCoroutines();
        isCollected = false;
        _spriteRenderer.enabled = false;
        _shadowRenderer.enabled = false;
        // The collider stays off until _EnableSpriteRendererIn turns it on, so a ball cannot
        // collect a coin that is still hidden.
        collider2D.enabled = false;
        transform.position = _originalPosition;
        transform.localScale = _initialScale * 0.2f;
        // The delay comes from the block as index times DelayBetweenCoins. With 0.1, the third
        // coin (index 2) waits 0.2 s before showing.
        _coroutineHandles.Add(Timing.RunCoroutine(_EnableSpriteRendererIn(delay)));
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Every trigger contact starts a coroutine; the ball-tag and isCollected checks happen
        // inside it.
        _coroutineHandles.Add(Timing.RunCoroutine(_DoTriggerLogic(collider)));
    }

    private IEnumerator<float> _DoTriggerLogic(Collider2D collider)
    {
        if (!isCollected && collider.CompareTag("BALL"))
        {
            var collectAnimation = Collect();
            var movementDuration = GlobalDeclarations.CoinTowardsUIDuration;
            // Random distance between MinCoinDistance and MaxCoinDistance with a random sign. A
            // roll of 1.5 with Random.value 0.7 gives -1.5.
            var movementX = UnityEngine.Random.Range(GlobalDeclarations.MinCoinDistance, GlobalDeclarations.MaxCoinDistance) * (UnityEngine.Random.value < 0.5 ? 1:-1);
            var movementY = UnityEngine.Random.Range(GlobalDeclarations.MinCoinDistance, GlobalDeclarations.MaxCoinDistance) * (UnityEngine.Random.value < 0.5 ? 1:-1);
            var destination = transform.position + new Vector3(movementX, movementY, 0);
            collectAnimation.transform.SetParent(transform);
            collectAnimation.transform.localPosition = Vector3.zero;
            transform.DOMove(destination, movementDuration);
            // The coin grows by 30 to 40 percent of its current scale over the same duration as
            // the move.
            transform.DOScale(transform.localScale * UnityEngine.Random.Range(1.3f, 1.4f), movementDuration);
            // Color.white times 0.2 scales alpha too, giving (0.2, 0.2, 0.2, 0.2), so the coin
            // darkens and becomes mostly transparent.
            spriteRenderer.DOColor(Color.white * 0.2f, movementDuration);
            // After a fifth of the flight (0.2 s for a 1 s duration), the coin moves onto the
            // board UI sorting so it draws above board pieces.
            yield return Timing.WaitForSeconds(movementDuration * 0.2f);
            spriteRenderer.sortingOrder = GlobalDeclarations.CoinTowardsUIOrder;
            spriteRenderer.sortingLayerID = UnityConstants.SortingLayers.BoardInternalUI;
            AnimationsManager.Instance.AnimateCoinsIcon(movementDuration * 0.3f, transform.position);
            if (Manager != null)
            {
                Manager.CheckIfGroupIsFinished();
            }
            // The coin is returned to the pool 0.5 s after the group is notified.
            _coroutineHandles.Add(Timing.RunCoroutine(_DisableIn(0.5f))); 
        }
    }

    private GameObject Collect()
    {
        // The flying effect sorts one above the coin's UI order, and the caller parents it to the
        // coin so it follows the drift. The second burst stays on the coin's original layer and
        // order plus one.
        var collectAnimation = TrickPoolManager.Instance.GetFlyingCoinEffect(GlobalDeclarations.CoinTowardsUIOrder + 1);
        collectAnimation.transform.position = transform.position;
        collectAnimation.transform.rotation = transform.rotation;
        HelperMethods.ChangeParticleRendererSortingLayer(collectAnimation, UnityConstants.SortingLayers.BoardInternalUI);
        HelperMethods.ChangeParticleRendererColor(collectAnimation, _isRedCoin ? GlobalDeclarations.RedCoinParticles:GlobalDeclarations.YellowCoinParticles, false, false);
        var screenCollectAnimation = TrickPoolManager.Instance.GetCoinCollectParticle(_originalSortingOrder + 1);
        screenCollectAnimation.transform.position = transform.position;
        screenCollectAnimation.transform.rotation = transform.rotation;
        HelperMethods.ChangeParticleRendererSortingLayer(screenCollectAnimation, _originalSortingLayer);
        HelperMethods.ChangeParticleRendererColor(screenCollectAnimation, _isRedCoin ? GlobalDeclarations.RedCoinParticles:GlobalDeclarations.YellowCoinParticles, false, false);
        // Currency and the grab sound apply only when a HUD exists; isCollected is set either way.
        if (GameHudController.Instance != null)
        {
            // Red coins award RedCoinValue and all others BaseCoinValue.
            GameHudController.Instance.AddCoinAmmount(_isRedCoin ? GlobalDeclarations.RedCoinValue : GlobalDeclarations.BaseCoinValue);
            MusicManager.Instance.PlayGrabCoin();
        }
        isCollected = true;
        return collectAnimation; 
    }

    private IEnumerator<float> _DisableIn(float delay)
    {
        // The collider is turned off at once, before the wait, so no further triggers reach the
        // coin.
        collider2D.enabled = false;
        yield return Timing.WaitForSeconds(delay);
        _spriteRenderer.enabled = false;
        TrickPoolManager.Instance.DespawnPooledObject(transform, 0);
    }

    private IEnumerator<float> _EnableSpriteRendererIn(float delay)
    {
        yield return Timing.WaitForSeconds(delay);
        // Undoes the fade and the UI sorting left by a previous collection of this pooled coin.
        spriteRenderer.color = Color.white;
        _spriteRenderer.sortingOrder = _originalSortingOrder;
        _spriteRenderer.sortingLayerID = _originalSortingLayer;
        _spriteRenderer.enabled = true;
        _shadowRenderer.sortingLayerID = _originalSortingLayer;
        _shadowRenderer.enabled = true;
        // Grows from 0.2 of full size to full size over 2 seconds.
        transform.DOScale(_initialScale, 2);
        var appearance = TrickPoolManager.Instance.GetCoinAppearanceParticle(_originalSortingOrder + 1);
        HelperMethods.ChangeParticleRendererColor(appearance, _isRedCoin ? GlobalDeclarations.RedCoinParticles : GlobalDeclarations.YellowCoinParticles, false, false);
        HelperMethods.ChangeParticleRendererSortingLayer(appearance, UnityConstants.SortingLayers.Default);
        appearance.transform.position = transform.position;
        appearance.transform.rotation = transform.rotation;
        appearance.SetActive(true);
        // The collider turns on 1.5 s after the coin shows, so a coin becomes collectable delay
        // plus 1.5 s after Initialize.
        yield return Timing.WaitForSeconds(1.5f);
        collider2D.enabled = true;
    }

    public void SetInitialValues(Vector3 initialPosition, int initialSortingOrder, Vector3 initialScale, int sortingLayerId, bool IsRedCoin)
    {
        // Overwrites the values Awake read from the pooled object with the spawn marker's own.
        _originalPosition = initialPosition;
        _originalSortingOrder = initialSortingOrder;
        _initialScale = initialScale;
        _originalSortingLayer = sortingLayerId;
        _isRedCoin = IsRedCoin;
        // Hides the coin at zero scale until Initialize sets it to 0.2 of the new full scale.
        transform.localScale = Vector3.zero;
    }
}
