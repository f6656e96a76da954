/*
 * Reads the count stored under GamePlayed as progress and unlocks unlockableSkinId on validation.
 */
using UnityEngine;

public class GamePlayedAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.GamePlayed);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
