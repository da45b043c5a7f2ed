/*
 * Publishes itself as the static Instance on Awake, and EnableObjects switches on every GameObject
 * listed in Objects when multiball starts.
 */
using UnityEngine;

/// <summary>
/// Objects that appear when multiball starts.
/// </summary>
public class EnableForMultiball : TrickBehaviour2D
{
    public static EnableForMultiball Instance;

    public GameObject[] Objects;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void EnableObjects()
    {
        foreach (GameObject objectToEnable in Objects)
        {
            objectToEnable.SetActive(true);
        }
    }
}
