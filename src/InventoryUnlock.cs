using UnityEngine;

/// <summary>
/// Told by InventoryManager of each skin that gets unlocked.
/// </summary>
public abstract class InventoryUnlock : MonoBehaviour
{
    public abstract void SkinUnlocked(SkinParameter.Skin skin);
}
