/*
 * Activates every object in ToEnable, in array order, when this component awakes.
 */
using UnityEngine;

public class GameObjectEnabler : TrickBehaviour2D
{
    public GameObject[] ToEnable; 

    public override void Awake()
    {
        base.Awake();

        for (int i = 0; i < ToEnable.Length; i++)
        {
            ToEnable[i].SetActive(true);
        }
    }
    
}
