using System;
using UnityEngine;

/// <summary>
/// The player's inventory, kept in PlayerPrefs: the power-up equipped in each slot (1 to 3), the
/// power balls owned and their maxima, unlocked slots, duration upgrades, and credits.
/// </summary>
public class InventoryManager : TrickBehaviour2D
{
    public static InventoryManager Instance;

    public const int DefaultPowerBallMaxAmount = 5;
    public const int MaxCredits = 5;
    public const float MinutesPerCredit = 30f;

    private const string SlotKey = "EquipmentSlot";
    private const string BallAmountKey = "BallAmount_";
    private const string BallMaxAmountKey = "BallMaxAmount_";
    private const string NumSlotsKey = "UnlockedSlots";
    private const string DurationUpgradeKey = "DurationUpgrade_";
    private const string CreditsKey = "Credits";
    private const string NextCreditTimeKey = "NextCreditTime";
    // Set only by the infinite-credits purchase.
    private const string InfiniteCreditsKey = "InfiniteCredits";

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    #region equipment

    /// <summary>
    /// NormalBall means the slot is empty.
    /// </summary>
    public static GlobalDeclarations.PowerUps GetEquipmentForSlot(int slot)
    {
        return (GlobalDeclarations.PowerUps)PlayerPrefs.GetInt(SlotKey + slot, (int)GlobalDeclarations.PowerUps.NormalBall);
    }

    public static void SetEquipmentForSlot(int slot, GlobalDeclarations.PowerUps powerUp)
    {
        PlayerPrefs.SetInt(SlotKey + slot, (int)powerUp);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Slot 1 is always unlocked.
    /// </summary>
    public static int GetNumSlots()
    {
        return Mathf.Max(1, PlayerPrefs.GetInt(NumSlotsKey, 1));
    }

    /// <summary>
    /// Level 1 is the base duration.
    /// </summary>
    public static int GetDurationUpgradeLevel(GlobalDeclarations.PowerUps powerUp)
    {
        return Mathf.Max(1, PlayerPrefs.GetInt(DurationUpgradeKey + powerUp, 1));
    }

    #endregion

    #region power balls

    public static int GetBallAmount(GlobalDeclarations.PowerUps powerUp)
    {
        return PlayerPrefs.GetInt(BallAmountKey + powerUp, 0);
    }

    public static int GetPowerBallMaxAmount(GlobalDeclarations.PowerUps powerUp)
    {
        return PlayerPrefs.GetInt(BallMaxAmountKey + powerUp, DefaultPowerBallMaxAmount);
    }

    #endregion

    #region credits

    /// <summary>
    /// Infinite credits are a purchase: off unless the purchase was stored.
    /// </summary>
    public static bool IsInfiniteCredits()
    {
        return PlayerPrefs.GetInt(InfiniteCreditsKey, 0) > 0;
    }

    public int GetCreditsAmount()
    {
        RechargeCredits();
        return PlayerPrefs.GetInt(CreditsKey, MaxCredits);
    }

    public DateTime GetNextCreditTime()
    {
        RechargeCredits();
        return new DateTime(long.Parse(PlayerPrefs.GetString(NextCreditTimeKey)));
    }

    /// <summary>
    /// Adds one credit for each MinutesPerCredit passed since the stored next-credit time, up to
    /// MaxCredits. While credits are full the next credit stays one interval away.
    /// </summary>
    private void RechargeCredits()
    {
        int credits = PlayerPrefs.GetInt(CreditsKey, MaxCredits);
        DateTime now = DateTime.Now;
        DateTime nextCredit = PlayerPrefs.HasKey(NextCreditTimeKey)
            ? new DateTime(long.Parse(PlayerPrefs.GetString(NextCreditTimeKey)))
            : now.AddMinutes(MinutesPerCredit);

        while (credits < MaxCredits && now >= nextCredit)
        {
            credits++;
            nextCredit = nextCredit.AddMinutes(MinutesPerCredit);
        }

        if (credits >= MaxCredits)
        {
            nextCredit = now.AddMinutes(MinutesPerCredit);
        }

        PlayerPrefs.SetInt(CreditsKey, credits);
        PlayerPrefs.SetString(NextCreditTimeKey, nextCredit.Ticks.ToString());
    }

    #endregion
}
