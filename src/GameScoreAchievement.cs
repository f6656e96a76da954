/*
 * Reads the value stored under GameScore as progress and unlocks unlockableSkinId on validation.
 */
using UnityEngine;

public class GameScoreAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.GameScore);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
