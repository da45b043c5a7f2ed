/*
 * Copies are pooled per prefab. _pools holds each prefab's despawned copies, and _prefabOfCopy
 * maps every copy this manager instantiated back to its prefab. That mapping is how a despawned
 * copy finds the right list again. All getters go through GetPooledObject; effects also schedule
 * their own despawn at hand-out, and LeaveSplatter despawns when its fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Hands out copies of its prefabs and takes them back. A copy is reused once it has been
/// despawned (inactive, back under this object); otherwise a new one is instantiated. Getters
/// return the copy active. One-shot effects despawn themselves after EffectLifetime.
/// </summary>
public class TrickPoolManager : TrickBehaviour2D
{
    public static TrickPoolManager Instance;

    #region public properties

    [Header("BOARD")]
    public GameObject CoinPrefab;
    public GameObject RedCoinPrefab;
    public GameObject EnergyBallPrefab;
    public GameObject ScorePrefab;

    [Header("ENEMIES")]
    [Tooltip("Indexed by EnemyProjectileType")]
    public GameObject[] EnemyProjectilePrefabs;
    [Tooltip("Indexed by InvaderType")]
    public GameObject[] SplatterPrefabs;
    public GameObject TargetLockPrefab;

    [Header("EFFECTS")]
    public GameObject FlyingCoinEffectPrefab;
    public GameObject CoinCollectParticlePrefab;
    public GameObject CoinAppearanceParticlePrefab;
    public GameObject InteractiveLightsCollectedEffectPrefab;
    public GameObject ProjectileExplosionPrefab;
    public GameObject SpitParticlesPrefab;
    public float EffectLifetime = 2f;

    #endregion

    #region private properties

    /// <summary>
    /// A prefab gets its list the first time it is requested.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> _pools;
    /// <summary>
    /// Entries are only added, when a copy is instantiated, and are never removed.
    /// </summary>
    private Dictionary<GameObject, GameObject> _prefabOfCopy;

    #endregion

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        _pools = new Dictionary<GameObject, List<GameObject>>();
        _prefabOfCopy = new Dictionary<GameObject, GameObject>();
    }

    #region getters

    public GameObject GetCoin() { return GetPooledObject(CoinPrefab); }
    public GameObject GetRedCoin() { return GetPooledObject(RedCoinPrefab); }
    public GameObject GetEnergyBall() { return GetPooledObject(EnergyBallPrefab); }
    public GameObject GetInteractiveLightsCollectedEffect() { return GetPooledObject(InteractiveLightsCollectedEffectPrefab); }
    public GameObject GetTargetLock() { return GetPooledObject(TargetLockPrefab); }
    public GameObject GetProjectileExplosion() { return GetEffect(ProjectileExplosionPrefab); }
    public GameObject GetSpitParticles() { return GetEffect(SpitParticlesPrefab); }

    public GameObject GetFlyingCoinEffect(int sortingOrder) { return GetEffect(FlyingCoinEffectPrefab, sortingOrder); }
    public GameObject GetCoinCollectParticle(int sortingOrder) { return GetEffect(CoinCollectParticlePrefab, sortingOrder); }
    public GameObject GetCoinAppearanceParticle(int sortingOrder) { return GetEffect(CoinAppearanceParticlePrefab, sortingOrder); }

    public Score GetScore()
    {
        return GetPooledObject(ScorePrefab).GetComponent<Score>();
    }

    public GameObject GetEnemyProjectile(GlobalDeclarations.EnemyProjectileType projectileType)
    {
        // The enum value is used as an array index, so the array must follow the enum's order; a
        // value past the end of the array throws.
        return GetPooledObject(EnemyProjectilePrefabs[(int)projectileType]);
    }

    /// <summary>
    /// A splatter of color stuck to parent at position, scaled by scale, fading out over
    /// fadeDuration and then despawned.
    /// </summary>
    public GameObject LeaveSplatter(Color color, Vector3 position, float scale, GameObject parent, bool randomRotation,
        GlobalDeclarations.InvaderType invaderType, float fadeDuration, int sortingOrder)
    {
        GameObject splatter = GetPooledObject(SplatterPrefabs[(int)invaderType]);
        splatter.transform.SetParent(parent.transform);
        splatter.transform.position = position;
        splatter.transform.localScale = Vector3.one * scale;
        splatter.transform.rotation = randomRotation ? Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)) : Quaternion.identity;

        SpriteRenderer splatterRenderer = splatter.GetComponent<SpriteRenderer>();
        splatterRenderer.sortingOrder = sortingOrder;
        // Setting the color here matters on reuse, because a despawned splatter still has alpha 0
        // from its last fade.
        splatterRenderer.color = color;
        Color transparent = color;
        transparent.a = 0f;
        // Only the alpha fades to 0; the RGB stays. The despawn then takes the splatter off parent
        // and puts it back under this object.
        splatterRenderer.DOColor(transparent, fadeDuration).OnComplete(() => DespawnPooledObject(splatter.transform, 0f));
        return splatter;
    }

    #endregion

    #region pooling

    public void DespawnPooledObject(Transform pooledObject, float delay)
    {
        // A positive delay hands the whole despawn to a coroutine on this object; zero or a
        // negative delay despawns at once.
        if (delay > 0f)
        {
            StartCoroutine(DespawnIn(pooledObject, delay));
            return;
        }

        pooledObject.gameObject.SetActive(false);
        pooledObject.SetParent(transform);

        GameObject prefab;
        // Objects placed in the scene rather than taken from the pool are only hidden.
        if (_prefabOfCopy.TryGetValue(pooledObject.gameObject, out prefab) && !_pools[prefab].Contains(pooledObject.gameObject))
        {
            // The Contains check stops a copy that is despawned twice, for example by its timer
            // and again by a caller, from entering the list twice and later going to two users.
            _pools[prefab].Add(pooledObject.gameObject);
        }
    }

    private IEnumerator DespawnIn(Transform pooledObject, float delay)
    {
        yield return new WaitForSeconds(delay);
        DespawnPooledObject(pooledObject, 0f);
    }

    private GameObject GetEffect(GameObject prefab, int sortingOrder)
    {
        GameObject effect = GetEffect(prefab);
        HelperMethods.ChangeParticleRendererSortOrder(effect, sortingOrder);
        return effect;
    }

    private GameObject GetEffect(GameObject prefab)
    {
        GameObject effect = GetPooledObject(prefab);
        // The timer starts at hand-out, so an effect goes back EffectLifetime seconds later (2 by
        // default) whatever the caller does with it.
        DespawnPooledObject(effect.transform, EffectLifetime);
        return effect;
    }

    private GameObject GetPooledObject(GameObject prefab)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools.Add(prefab, pool);
        }

        // Copies destroyed with a parent they were stuck to are dropped.
        pool.RemoveAll(copy => copy == null);

        GameObject pooledObject;
        if (pool.Count > 0)
        {
            // Taking from the end makes the list a stack: the most recently despawned copy is
            // reused first, and removing the last item shifts nothing.
            pooledObject = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            // The new copy is recorded against its prefab, which is what lets DespawnPooledObject
            // return it to this list.
            pooledObject = Instantiate(prefab, transform);
            _prefabOfCopy.Add(pooledObject, prefab);
        }

        // Despawned copies are inactive, so this is what makes every getter's result active.
        pooledObject.SetActive(true);
        return pooledObject;
    }

    #endregion
}
