using TMPro;
using UnityEngine;

public class SetSelectMissionText : TrickBehaviour2D
{
    // Use this for initialization
    private void Start()
    {
        // Set once on start; later text changes to the label are not reapplied.
        GetComponent<TextMeshPro>().text = GlobalStrings.TapToStartMission;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
