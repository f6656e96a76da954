/*
 * Reads the saved crash count as progress and unlocks the skin in unlockableSkinId on validation.
 */
using UnityEngine;

public class CrashAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.CrashCount);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
