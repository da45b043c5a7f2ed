/*
 * After a random 2.8 to 3.3 s, takes a pooled energy ball, places it under this marker's parent
 * with the marker's layer, position, sorting and scale, then destroys the marker.
 */
using System;

using UnityEngine;

public class EnergySpawnPoint : TrickBehaviour2D
{
    public override void Awake()
    {
        base.Awake();
        Invoke("Spawn", UnityEngine.Random.Range(2.8f,3.3f));
    }

    private void Spawn()
    {
        var spawn =TrickPoolManager.Instance.GetEnergyBall();
        spawn.SetActive(true);
        spawn.transform.parent = transform.parent;
        spawn.layer = gameObject.layer;
        spawn.GetComponent<EnergyBall>().SetInitialValues(transform.position, spriteRenderer.sortingOrder, transform.localScale, spriteRenderer.sortingLayerID);
        Destroy(gameObject);
    }
}
