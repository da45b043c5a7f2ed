/*
 * Runs one collectable energy orb. A spawn marker calls SetInitialValues to store the orb's place
 * and sorting, and EnergyBlock calls Initialize with a delay. _AppearIn applies the sorting to the
 * four particle roots the first time it runs, plays the appear clip and enables the collider 1.5 s
 * later. A ball-tagged trigger calls Collect, which raises the energy total and HUD coins, then
 * shows electricity and explosion effects, animates the coin icon, notifies Manager and plays the
 * disappear clip.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class EnergyBall : TrickBehaviour2D
{
    [HideInInspector]
    public bool isCollected;

    [HideInInspector]
    public EnergyBlock Manager;

    /// <summary>
    /// Static and therefore shared by every orb. They are read once by the first orb to wake, from
    /// clips 0 and 2 of its animator.
    /// </summary>
    public static string AppearAnimationName;
    public static string DisappearAnimationName;

    private GameObject _atomRoot;
    private GameObject _explosionAtomRoot;
    private GameObject _appearAtomRoot;
    private GameObject _electricityRoot;
    private Vector3 _initialScale;
    private Vector3 _originalPosition;
    private int _originalSortingOrder;
    private int _originalSortingLayer;
    private int _energyLevel;
    /// <summary>
    /// Sorting values and the position reset are applied only on the first appearance; later calls
    /// to SetInitialValues do not re-apply them.
    /// </summary>
    private bool _isInitialized;

    public override void Awake()
    {
        base.Awake();
        _initialScale = transform.localScale;
        _originalPosition = transform.position;
        _atomRoot = transform.Find("Atom").gameObject;
        _explosionAtomRoot = transform.Find("AtomExplode").gameObject;
        _appearAtomRoot = transform.Find("AtomAppear").gameObject;
        _electricityRoot = transform.Find("Electricity").gameObject;
        // The inherited animator field is pointed at the Atom child's animator and kept disabled
        // until the orb appears.
        animator = _atomRoot.GetComponent<Animator>();
        animator.enabled = false;
        _energyLevel = 1;
        _explosionAtomRoot.SetActive(false);
        _electricityRoot.SetActive(false);
        _appearAtomRoot.SetActive(false);
        if(AppearAnimationName == null)
        {
            AppearAnimationName = animator.runtimeAnimatorController.animationClips[0].name;
            DisappearAnimationName = animator.runtimeAnimatorController.animationClips[2].name;
        }
    }

    private void Start()
    {
        // Registers with the mission manager in Start, once per instance.
        PinballCadetMissionManager.Instance.AddEnergyBall(this);
    }

    public void Initialize(float delay, int energyLevel)
    {
        StopAllCoroutines();
        StopMyCoroutines();
        isCollected = false;
        collider2D.enabled = false;
        animator.enabled = false;
        _energyLevel = energyLevel;
        // The delay from EnergyBlock already includes EnergyFirstTimeDelay.
        _coroutineHandles.Add(Timing.RunCoroutine(_AppearIn(delay)));
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // The ball-tag and isCollected checks run inside the coroutine.
        _coroutineHandles.Add(Timing.RunCoroutine(_DoTriggerLogic(collider)));
    }

    private IEnumerator<float> _DoTriggerLogic(Collider2D collider)
    {
        if (!isCollected && collider.CompareTag("BALL"))
        {
            Collect();
            var movementDelay = GlobalDeclarations.CoinTowardsUIDuration;
            _electricityRoot.SetActive(true);
            _explosionAtomRoot.SetActive(true);
            // Waits a fifth of the coin flight time; with a duration of 1 s that is 0.2 s.
            yield return Timing.WaitForSeconds(movementDelay * 0.2f);
            AnimationsManager.Instance.AnimateCoinsIcon(movementDelay * 0.3f, transform.position);
            if (Manager != null)
            {
                Manager.CheckIfGroupIsFinished();
            }
            _coroutineHandles.Add(Timing.RunCoroutine(_DisableIn(0.5f))); 
        }
    }

    private void Collect()
    {
        // Adds 1 to the total energy and tells the mission manager; HUD coins and the sound apply
        // only when a HUD exists.
        PinballCadetMissionManager.IncreaseTotalEnergy(1);
        PinballCadetMissionManager.Instance.CollectEnergyBall();
        if (GameHudController.Instance != null)
        {
            GameHudController.Instance.AddCoinAmmount(GlobalDeclarations.BaseCoinValue);
            MusicManager.Instance.PlayGrabCoin();
        }
        isCollected = true; 
    }

    private IEnumerator<float> _DisableIn(float delay)
    {
        collider2D.enabled = false;
        // The collider goes off at once, and the disappear clip restarts from its first frame.
        animator.Play(DisappearAnimationName, 0, 0);
        yield return Timing.WaitForSeconds(delay);
    }

    private IEnumerator<float> _AppearIn(float delay)
    {
        if (!_isInitialized)
        {
            transform.position = _originalPosition;
            HelperMethods.ChangeParticleRendererSortOrder(_atomRoot, _originalSortingOrder);
            HelperMethods.ChangeParticleRendererSortingLayer(_atomRoot, _originalSortingLayer);
            // The appear, explosion and electricity effects draw one above the atom on the same
            // layer.
            HelperMethods.ChangeParticleRendererSortOrder(_appearAtomRoot, _originalSortingOrder + 1);
            HelperMethods.ChangeParticleRendererSortingLayer(_appearAtomRoot, _originalSortingLayer);
            HelperMethods.ChangeParticleRendererSortOrder(_explosionAtomRoot, _originalSortingOrder + 1);
            HelperMethods.ChangeParticleRendererSortingLayer(_explosionAtomRoot, _originalSortingLayer);
            HelperMethods.ChangeParticleRendererSortOrder(_electricityRoot, _originalSortingOrder + 1);
            HelperMethods.ChangeParticleRendererSortingLayer(_electricityRoot, _originalSortingLayer);
            _isInitialized = true;
        }
        // Hides effects left from a previous collection before the delay starts.
        _explosionAtomRoot.SetActive(false);
        _electricityRoot.SetActive(false);
        _appearAtomRoot.SetActive(false);
        yield return Timing.WaitForSeconds(delay);
        _appearAtomRoot.SetActive(true);
        animator.enabled = true;
        animator.Play(AppearAnimationName, 0, 0);
        yield return Timing.WaitForSeconds(1.5f);
        // The collider turns on 1.5 s after the appear clip starts, and the appear effect is
        // hidden at the same moment.
        collider2D.enabled = true;
        _appearAtomRoot.SetActive(false);
    }

    /// <summary>
    /// Stores position and sorting for _AppearIn; unlike the coin version, this does not change the
    /// scale.
    /// </summary>
    public void SetInitialValues(Vector3 initialPosition, int initialSortingOrder, Vector3 initialScale, int sortingLayerId)
    {
        _originalPosition = initialPosition;
        _originalSortingOrder = initialSortingOrder;
        _initialScale = initialScale;
        _originalSortingLayer = sortingLayerId;
    }
}
