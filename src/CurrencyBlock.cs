/*
 * Manages the coins tagged CURRENCY beneath this object. Each time the block is enabled, it resets
 * its count and calls Initialize on every child coin with a staggered delay. Each collected coin
 * calls CheckIfGroupIsFinished. Once the count reaches the number of tagged children, the block
 * removes itself from MissionSystem, waits two seconds, turns on EnableOnDeath, then destroys or
 * deactivates itself.
 */
using System.Collections.Generic;
using System.Linq;

using MovementEffects;
using UnityEngine;
using System.Collections;
public class CurrencyBlock : TrickBehaviour2D
{
    public float DelayBetweenCoins = .1f;
    public bool DestroyOnDeath = true;

    private Transform[] _allChildren;
    public GameObject EnableOnDeath;
    private int _collected;

	private void Start () {
        // Registers with MissionSystem once in Start; removal happens when the group finishes.
        MissionSystem.AddCurrencyBlock(gameObject);
	    _collected = 0 ;
	}

    private void OnEnable()
    {
        InitializeGroup();
    }

    private void InitializeGroup()
    {
        _collected = 0;
        // The tagged children are gathered on the first enable and cached, so later enables reuse
        // the same array.
        if (_allChildren == null)
        {
            _allChildren = gameObject.GetComponentsInChildren<Transform>().Where(child => child.gameObject.tag.Equals("CURRENCY")).ToArray();
        }
        for (int i = 0; i < _allChildren.Count(); i++)
        {
            var coin = _allChildren[i].GetComponent<Coin2d>();
            if (coin != null)
            {
                coin.Manager = this;
                // Staggers appearances: with DelayBetweenCoins 0.1, coins 0, 1 and 2 appear after
                // 0, 0.1 and 0.2 s.
                coin.Initialize(i * DelayBetweenCoins);
            }
        }
    }

    private IEnumerator EnableDeferred(int currentIndex)
    {
        if (currentIndex < _allChildren.Length)
        {
            _allChildren[currentIndex].gameObject.SetActive(true);
            yield return new WaitForSeconds(DelayBetweenCoins);
            StartCoroutine(EnableDeferred(currentIndex + 1));
        }
        else
        {
            yield return null;
        }
    }

    public void CheckIfGroupIsFinished()
    {
        _collected++;
        // The group finishes when the count reaches the number of tagged children. _collected is
        // set to zero each time the block is enabled.
        if (_collected < _allChildren.Count())
        {
            return;
        }
        _coroutineHandles.Add(Timing.RunCoroutine(_DoGroupFinishProcess()));
    }

    private IEnumerator<float> _DoGroupFinishProcess()
    {
        MissionSystem.RemoveCurrencyBlock(gameObject);
        MissionSystem.SetGoalState(false);
        // The two-second wait is longer than the 0.5 s each coin waits before despawning.
        yield return Timing.WaitForSeconds(2);
        if (EnableOnDeath != null)
        {
            EnableOnDeath.SetActive(true);
        }
        if (DestroyOnDeath)
        {
            Destroy(gameObject);
        }
        else
        {
            // When DestroyOnDeath is false the block is only deactivated, so enabling it again
            // runs InitializeGroup and restarts the group.
            gameObject.SetActive(false);
        }
    }
}
