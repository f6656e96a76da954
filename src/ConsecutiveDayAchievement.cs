/*
 * Reads the ConsecutiveDays counter that ComeBackChecker increments as progress and unlocks
 * unlockableSkinId on validation.
 */
using UnityEngine;

public class ConsecutiveDayAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
