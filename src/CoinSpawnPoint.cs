using UnityEngine;

/// <summary>
/// A scene marker that puts a pooled coin in its own place and then removes itself. It wakes
/// before the CurrencyBlock above it, which gathers the coins when it is enabled.
/// </summary>
[DefaultExecutionOrder(-100)]
public class CoinSpawnPoint : TrickBehaviour2D
{
    public bool IsRedCoin;

    public override void Awake()
    {
        base.Awake();
        var spawn = IsRedCoin? TrickPoolManager.Instance.GetRedCoin():TrickPoolManager.Instance.GetCoin();
        spawn.SetActive(true);
        spawn.transform.parent = transform.parent;
        spawn.layer = gameObject.layer;
        // The coin copies this marker's position, sorting, scale and layer, so the marker is laid
        // out like the coin it makes.
        spawn.GetComponent<Coin2d>().SetInitialValues(transform.position, spriteRenderer.sortingOrder, transform.localScale, spriteRenderer.sortingLayerID, IsRedCoin);
        Destroy(gameObject);
    }
}
