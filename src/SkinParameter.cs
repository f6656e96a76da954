/*
 * Holds, as an asset created from the Create menu, the array of skin definitions that
 * InventoryManager copies at startup.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "SkinParameter", menuName = "Skin Parameter")]
public class SkinParameter : ScriptableObject
{
	[System.Serializable]
	public class Skin
	{
		public bool defaultSkin;
		public bool unlocked;
		public string id;
		public GameObject model;
		public Sprite icon;
        public Sprite lockedIcon;

		public Skin(bool newDefaultSkin, bool newUnlocked, string newId, GameObject newModel, Sprite newIcon, Sprite newLockedIcon)
		{
			defaultSkin = newDefaultSkin;
			unlocked = newUnlocked;
			id = newId;
			model = newModel;
			icon = newIcon;
            lockedIcon = newLockedIcon;
		}

        /// <summary>
        /// Copies every field. The copy's unlocked flag can then change without touching the asset,
        /// while model and sprites still refer to the same objects.
        /// </summary>
        public Skin(Skin other)
        {
            defaultSkin = other.defaultSkin;
            unlocked = other.unlocked;
            id = other.id;
            model = other.model;
            icon = other.icon;
            lockedIcon = other.lockedIcon;
        }
	}

	public Skin[] skins;
}
