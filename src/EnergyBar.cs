/*
 * Publishes the most recently awakened EnergyBar through a static Instance field.
 */
using UnityEngine;

public class EnergyBar : TrickBehaviour2D {

    public static EnergyBar Instance;

    public override void Awake() {
        base.Awake();
        Instance = this;
    }
}
