/*
 * Alternates BlinkingObject between shown for BlinkDurationOn seconds and hidden for
 * BlinkDurationOff seconds, restarting from InitialState each time the component is enabled.
 */
using UnityEngine;

public class BlinkAsymmetric : TrickBehaviour2D
{
    public GameObject BlinkingObject;
    public float BlinkDurationOn;
    public float BlinkDurationOff;
    public bool InitialState;

    // True == on, false == off;
    private bool _state;

    public override void Awake()
    {
        base.Awake();

        _state = true;
    }

    void OnEnable()
    {
        CancelInvoke("DoBlink");

        BlinkingObject.SetActive(InitialState);
        _state = InitialState;

        float delay = _state ? BlinkDurationOn : BlinkDurationOff;

        Invoke("DoBlink", delay);
    }

    void OnDisable()
    {
        CancelInvoke("DoBlink");
    }

    void DoBlink()
    {
        _state = !_state;
        BlinkingObject.SetActive(_state);

        float delay = _state ? BlinkDurationOn : BlinkDurationOff;
        // Each call schedules one Invoke with the delay for the state it just entered. For
        // example, on 2 and off 0.5 gives a 2.5 second cycle.
        Invoke("DoBlink", delay);
    }
}
