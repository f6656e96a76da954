/*
 * Reads the saved all-time flip count as progress and unlocks the skin in unlockableSkinId on
 * validation.
 */
using UnityEngine;

public class AllTimeFlip : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.AllTimeFlipCount);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
