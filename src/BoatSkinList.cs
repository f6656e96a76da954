/*
 * Builds a horizontal carousel with one slot per inventory skin and scrolls it so the slot at
 * currentSkinIndex sits at the list's origin. Start fills skinSlots before anything indexes it.
 * NextSkin and PreviousSkin wrap the index, slide the list and tell UIManager whether the shown
 * skin is unlocked. SelectCurrentSkin equips that skin, and Refresh redraws every slot after skin
 * state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BoatSkinList : MonoBehaviour
{
    public static BoatSkinList instance;

    public Transform ScrollList;
    public BoatSkinSlot SkinSlot;
    /// <summary>
    /// Index into skinSlots of the skin in view; it stays 0 when no listed skin matches the
    /// equipped one.
    /// </summary>
    private int currentSkinIndex;
    
    private List<BoatSkinSlot> skinSlots;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitializeList();
        // Needs at least one skin. InitializeList must run first because it creates skinSlots and
        // sets the index.
        UIManager.instance.EnableSelectSkin(skinSlots[currentSkinIndex].Skin.unlocked);
    }

    private void InitializeList()
    {
        skinSlots = new List<BoatSkinSlot>();
        // Slots step 5 units to the left, and the list moves 5 units right per index, so the two
        // cancel out. Index 2, for example, puts its slot at x = -10 and the list at x = +10.
        float currentX = 0;
        foreach (SkinParameter.Skin skin in InventoryManager.instance.GetSkinList())
        {
            BoatSkinSlot newSlot = Instantiate(SkinSlot);
            newSlot.transform.SetParent(ScrollList);
            newSlot.transform.localScale = Vector3.one;
            newSlot.transform.localEulerAngles = Vector3.zero;
            newSlot.transform.localPosition = new Vector3(currentX, 0, 0);
            newSlot.Skin = skin;
            skinSlots.Add(newSlot);
            if (InventoryManager.instance.GetCurrentSkin().id == skin.id)
            {
                currentSkinIndex = skinSlots.IndexOf(newSlot);
                ScrollList.DOLocalMoveX(5 * currentSkinIndex, 0.3f);
            }
            currentX -= 5f;
        }
    }

    public void Refresh()
    {
        foreach(BoatSkinSlot slot in skinSlots)
        {
            slot.Refresh();
        }
    }

    public void NextSkin()
    {
        currentSkinIndex++;
        // Wraps past the last slot back to the first, e.g. with 4 slots index 3 goes to 0.
        if(currentSkinIndex >= skinSlots.Count)
        {
            currentSkinIndex = 0;
        }
        UIManager.instance.EnableSelectSkin(skinSlots[currentSkinIndex].Skin.unlocked);
        ScrollList.DOLocalMoveX(5 * currentSkinIndex, 0.3f);
    }

    public void PreviousSkin()
    {
        currentSkinIndex--;
        if (currentSkinIndex < 0)
        {
            // Wraps below the first slot to the last, e.g. with 4 slots index 0 goes to 3.
            currentSkinIndex = skinSlots.Count -1;
        }
        UIManager.instance.EnableSelectSkin(skinSlots[currentSkinIndex].Skin.unlocked);
        ScrollList.DOLocalMoveX(5 * currentSkinIndex, 0.3f);
    }

    public void SelectCurrentSkin()
    {
        // Only equips the skin through InventoryManager; the carousel position and slots are left
        // as they are.
        InventoryManager.instance.UseSkin(skinSlots[currentSkinIndex].Skin.id);
    }
}
