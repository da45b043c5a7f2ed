using UnityEngine;

/// <summary>
/// Base of a shop tab: the prefabs its list is built from.
/// </summary>
public class StoreTabBase : TrickBehaviour2D
{
    public GameObject RowPrefab;
    public GameObject ItemPrefab;
}
