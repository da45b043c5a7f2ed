/*
 * Steps a particle system by unscaled frame time, so it keeps animating while Time.timeScale is
 * slowed or zero.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class TimeIndependantParticleSystem : TrickBehaviour2D {

	private ParticleSystem pSystem;

	public override void Awake () {
        base.Awake();
		pSystem = gameObject.GetComponent<ParticleSystem>();
	}
	
	public void Play() {
		// Restarts the system, including its children, before advancing it one frame.
		pSystem.Simulate(Time.unscaledDeltaTime, true, true);
	}

	// Update is called once per frame
	public void Update () {
		// Advances without restarting, continuing from the current state.
		pSystem.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
