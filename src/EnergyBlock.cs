/*
 * Manages the EnergyBall children tagged CURRENCY under this object. Enabling the block schedules
 * InitializeGroup after a random 3.8 to 4.3 s, which gives each ball a staggered delay. Each
 * collected ball increments the count, and when the count reaches the number of tagged children
 * the block leaves MissionSystem, waits two seconds and enables EnableOnDeath. The block is then
 * destroyed only if DestroyOnDeath is set; otherwise it stays active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MovementEffects;
using UnityEngine;
public class EnergyBlock : TrickBehaviour2D
{
    public float DelayBetweenCoins = .1f;
    public bool DestroyOnDeath = true;

    private Transform[] _allChildren;
    public GameObject EnableOnDeath;
    private int _collected;

	private void Start () {
        MissionSystem.AddCurrencyBlock(gameObject);
	    _collected = 0 ;
	}

    private void OnEnable()
    {
        // This range begins after the 2.8 to 3.3 s window EnergySpawnPoint uses to place balls
        // under the block, so the children exist when they are gathered.
        Invoke("InitializeGroup", UnityEngine.Random.Range(3.8f, 4.3f));
    }

    private void InitializeGroup()
    {
        _collected = 0;
        if (_allChildren == null)
        {
            _allChildren = gameObject.GetComponentsInChildren<Transform>().Where(child => child.gameObject.tag.Equals("CURRENCY")).ToArray();
        }
        for (int i = 0; i < _allChildren.Count(); i++)
        {
            var energy = _allChildren[i].GetComponent<EnergyBall>();
            if (energy != null)
            {
                energy.Manager = this;
                // Index 2 with a 0.1 gap waits 0.2 s plus EnergyFirstTimeDelay; every ball starts
                // at energy level 1.
                energy.Initialize(i * DelayBetweenCoins + GlobalDeclarations.EnergyFirstTimeDelay, 1);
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
        yield return Timing.WaitForSeconds(2);
        if (EnableOnDeath != null)
        {
            EnableOnDeath.SetActive(true);
        }
        // There is no else branch, so with DestroyOnDeath false the block stays active.
        if (DestroyOnDeath)
        {
            Destroy(gameObject);
        }
    }
}
