/*
 * Reads the saved all-time score as progress and unlocks the skin in unlockableSkinId on
 * validation.
 */
using UnityEngine;

public class AllTimeScoreAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.AllTimeScore);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
