using TMPro;
using UnityEngine;

/// <summary>
/// A panel's mission list: one text and one completed mark per mission of the current level, as
/// MissionSystem holds them. Rows without a mission are hidden.
/// </summary>
public class BasePopUpMissions : TrickBehaviour2D
{
    public TextMeshProUGUI[] MissionTexts;
    public GameObject[] CompletedMarks;

    [HideInInspector] public int CurrentLevel;

    public void SetMissionText()
    {
        int missionsCount = MissionSystem.Missions != null ? MissionSystem.Missions.Length : 0;

        for (int i = 0; i < MissionTexts.Length; i++)
        {
            bool hasMission = i < missionsCount;
            MissionTexts[i].gameObject.SetActive(hasMission);
            CompletedMarks[i].SetActive(hasMission && MissionSystem.IsObjectiveComplete(i));

            if (hasMission)
            {
                MissionTexts[i].text = MissionSystem.FormatMissionText(MissionSystem.Missions[i],
                    MissionSystem.RequiredObjectives[i]);
            }
        }
    }
}
