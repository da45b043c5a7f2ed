using System;

/// <summary>
/// The map's HUD: keeps the time left until the next credit, e.g. "12:05", for the labels that
/// show it.
/// </summary>
public class MapHudController : TrickBehaviour2D
{
    public static string TimeToNextCredit = string.Empty;

    private void Update()
    {
        if (InventoryManager.Instance == null)
        {
            return;
        }

        TimeSpan timeLeft = InventoryManager.Instance.GetNextCreditTime() - DateTime.Now;

        TimeToNextCredit = string.Format("{0:00}:{1:00}", (int)timeLeft.TotalMinutes, timeLeft.Seconds);
    }
}
