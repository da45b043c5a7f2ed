/*
 * Spawns shooting stars at random intervals. The spawn points are the children this object has at
 * Awake. Each launch picks a spawn point different from the previous one when more than one
 * exists, instantiates the template there at zero local position and unit scale, and then
 * schedules the next launch with a fresh random delay.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShootingStarController : TrickBehaviour2D
{
    public GameObject ShootingStarTemplate;

    public float MinShootingStarDelay;
    public float MaxShootingStarDelay;

    private GameObject _currentSpawnPoint;
    private List<GameObject> _spawnPoints;

    public override void Awake()
    {
        base.Awake();

        _spawnPoints = new List<GameObject>();

        int childCount = transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            _spawnPoints.Add(transform.GetChild(i).gameObject);
        }
    }

    private void Start()
    {
        Invoke("LaunchShootingStar", Random.Range(MinShootingStarDelay, MaxShootingStarDelay));
    }

    private void LaunchShootingStar()
    {
        //Choose a random spawn point that is different from the old one
        GameObject spawnPoint = _currentSpawnPoint;
        // Picks again until the choice differs from the last one. With a single spawn point, the
        // first call picks it because none was set, and later calls skip the loop and reuse it,
        // since the Count > 1 check fails.
        while (spawnPoint == _currentSpawnPoint && (_currentSpawnPoint == null || _spawnPoints.Count > 1))
        {
            spawnPoint = _spawnPoints[Random.Range(0, _spawnPoints.Count)];
        }

        _currentSpawnPoint = spawnPoint;

        GameObject shootingStar = Instantiate(ShootingStarTemplate);
        shootingStar.transform.SetParent(_currentSpawnPoint.transform);
        shootingStar.transform.localPosition = Vector3.zero;
        shootingStar.transform.localScale = Vector3.one;

        shootingStar.SetActive(true);

        // Each launch schedules the next, so stars keep appearing for as long as this component
        // runs.
        Invoke("LaunchShootingStar", Random.Range(MinShootingStarDelay, MaxShootingStarDelay));

    }
}
