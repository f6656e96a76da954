/*
 * Shows one skin's icon, using the locked sprite with LockedIconColor or the normal sprite in
 * white, and forwards a click to InventoryManager.UseSkin.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkinSlot : MonoBehaviour
{
	public SkinParameter.Skin skin;

	public Image icon;

    public Color LockedIconColor;

    // Use this for initialization
	void Start ()
	{
		if(!skin.unlocked)
        {
            icon.color = LockedIconColor;
            icon.sprite = skin.lockedIcon;
        }
        else
        {
            icon.color = Color.white;
            icon.sprite = skin.icon;
        }
	}

    public void Refresh()
    {
        // Repeats Start's logic so the slot can be redrawn after the skin's unlocked flag changes.
        if (!skin.unlocked)
        {
            icon.color = LockedIconColor;
            icon.sprite = skin.lockedIcon;
        }
        else
        {
            icon.color = Color.white;
            icon.sprite = skin.icon;
        }
    }

	public void UseSkin()
    {
        InventoryManager.instance.UseSkin(skin.id);
    }
}
