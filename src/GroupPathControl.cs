/*
 * Reveals the descendants tagged TARGET one at a time. InitializePathControl deactivates them all,
 * then a self-restarting coroutine activates the next one every EnemyUnityActivationDelay seconds.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class GroupPathControl : TrickBehaviour2D {

    #region Inspector
    [Tooltip("Wait this ammount of seconds before making each enemy appear")]
    public float EnemyUnityActivationDelay;
    #endregion
    #region Private Variables
    Transform[] _allChildren;
    int _currentIndex;
    #endregion

    public void InitializePathControl() {
        _allChildren = gameObject.GetComponentsInChildren<Transform>().Where(child => child.gameObject.tag.Equals("TARGET")).ToArray();
        _currentIndex = 0;
        foreach(Transform child in _allChildren) {
            child.gameObject.SetActive(false);
        }
        StartCoroutine(ActivateEnemyUnits());
    }

    IEnumerator ActivateEnemyUnits() {
        // Activates the current unit before waiting, so the first one appears immediately.
        _allChildren[_currentIndex].gameObject.SetActive(true);
        _currentIndex++;
        yield return new WaitForSeconds(EnemyUnityActivationDelay);
        if (_allChildren.Length > _currentIndex) {
            // Each step starts a new coroutine instead of looping, and the chain ends after the
            // last unit.
            StartCoroutine(ActivateEnemyUnits());
        }
    }
}
