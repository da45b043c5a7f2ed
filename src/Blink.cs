/*
 * Toggles BlinkingObject active and inactive every BlinkDuration seconds while enabled; the on/off
 * state carries over across disable and enable.
 */
using UnityEngine;

public class Blink : TrickBehaviour2D
{
    public GameObject BlinkingObject;
    public float BlinkDuration;

    // True == on, false == off;
    private bool _state;

    public override void Awake()
    {
        base.Awake();
        _state = true;
    }

    void OnEnable()
    {
        // Cancelling first keeps a re-enable from stacking repeats.
        CancelInvoke("DoBlink");
        InvokeRepeating("DoBlink", 0, BlinkDuration);
    }

    void OnDisable()
    {
        CancelInvoke("DoBlink");
    }

    void DoBlink()
    {
        BlinkingObject.SetActive(_state);
        _state = !_state;
    }
}
