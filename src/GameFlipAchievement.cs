/*
 * Reads the count stored under GameFlipCount as progress and unlocks unlockableSkinId on
 * validation.
 */
using UnityEngine;

public class GameFlipAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.GameFlipCount);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
