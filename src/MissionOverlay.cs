using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current mission goal over the board for a while.
/// </summary>
public class MissionOverlay : TrickBehaviour2D
{
    public static MissionOverlay Instance;

    public GameObject OverlayRoot;
    public Text GoalLabel;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    /// <summary>
    /// Shows MissionSystem.GetCurrentGoal() for duration seconds; a newer call restarts the time.
    /// </summary>
    public void ShowCurrentGoal(float duration)
    {
        GoalLabel.text = MissionSystem.GetCurrentGoal();
        OverlayRoot.SetActive(true);

        CancelInvoke("HideCurrentGoal");
        Invoke("HideCurrentGoal", duration);
    }

    private void HideCurrentGoal()
    {
        OverlayRoot.SetActive(false);
    }
}
