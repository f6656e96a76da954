/*
 * On unlock, shows the unlock pop-up with the skin's icon.
 */
using UnityEngine;

public class SkinUnlocker : InventoryUnlock
{
    public override void SkinUnlocked(SkinParameter.Skin skin)
    {
        UIManager.instance.ShowUnlockPopUp(skin.icon);
    }
}
