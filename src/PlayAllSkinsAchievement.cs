/*
 * Reads the PlayedSkins counter as progress and unlocks the skin in unlockableSkinId on
 * validation.
 */
using UnityEngine;

public class PlayAllSkinsAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.PlayedSkins);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
