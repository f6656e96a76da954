/*
 * Keeps one scene-surviving inventory of skins, built from copies of the SkinParameter asset. A
 * skin counts as unlocked if PlayerPrefs holds UNLOCKED_SKIN plus its id, or if the asset marks it
 * unlocked or default. Unlocked copies are also kept in playerSkinList. The chosen skin's id is
 * saved under CURRENT_SKIN and falls back to the default skin's id. Unlocking persists the key and
 * notifies Unlocker. The HasNew flag is saved through PlayerPrefsX and mirrored to UIManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InventoryManager : MonoBehaviour
{
	public static InventoryManager instance;

    public SkinParameter SkinParameter;

    /// <summary>
    /// A skin's key is this prefix plus its id, stored with value 1.
    /// </summary>
    public static string UNLOCKED_SKIN = "UNLOCKED_SKIN_";
    public static string CURRENT_SKIN = "CURRENT_SKIN";

    /// <summary>
    /// playerSkinList holds the same objects as skinList, so a change to unlocked is seen through
    /// both lists.
    /// </summary>
    private List<SkinParameter.Skin> skinList;
    private List<SkinParameter.Skin> playerSkinList;
    private string defaultSkin;

    public bool HasNew;

    public InventoryUnlock Unlocker;

    void Awake()
    {
        // Only the first manager loads data and survives scene loads; later copies destroy
        // themselves.
        if (instance == null)
        {
            InitializePlayerDatas();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
	}

    void Start()
    {
        // Needs UIManager.instance to exist by the time Start runs.
        HasNew = PlayerPrefsX.GetBool("HasNew", false);
        UIManager.instance.SetNewSkinNotification(HasNew);
    }

    void InitializePlayerDatas()
    {
        skinList = new List<SkinParameter.Skin>();
        playerSkinList = new List<SkinParameter.Skin>();
        //パクりして他の変数の影響を受けないように各スキンのコピーを作る
        foreach (SkinParameter.Skin skin in this.SkinParameter.skins)
        {
            SkinParameter.Skin s = new SkinParameter.Skin(skin);
            skinList.Add(s);
            //全てのスキンの中から、それらが既にunlockされてるかどうか、あるいはdefaultSkinかを確認
            if (PlayerPrefs.HasKey(UNLOCKED_SKIN + s.id) || s.unlocked || s.defaultSkin)
            {
                //defaultSkinだったら[SkinParameter]からプレイヤー用skin idを取得す
                if (s.defaultSkin)
                {
                    // If several skins are marked default, the last one in the array wins.
                    defaultSkin = s.id;
                }
                //defaultSkinのunlocked=falseならtrueにset
                s.unlocked = true;
                //プレイヤースキンリストに追加
                playerSkinList.Add(s);
                //SetKEY unlocked
                PlayerPrefs.SetInt(InventoryManager.UNLOCKED_SKIN + skin.id, 1);
            }
            else
            {
                s.unlocked = false;
            }
        }
        // With no skin marked default, the first skin is used and unlocked, so the skins array
        // must not be empty.
        if (defaultSkin == null || defaultSkin == string.Empty)
        {
            defaultSkin = skinList[0].id;
            if (!skinList[0].unlocked)
            {
                skinList[0].unlocked = true;
                playerSkinList.Add(skinList[0]);
            }
        }
    }

    public List<SkinParameter.Skin> GetSkinList()
    {
        return skinList;
    }

    public List<SkinParameter.Skin> GetPlayerSkinList()
    {
        return playerSkinList;
    }

    /// <summary>
    /// スキンがunlockされたら呼ぶ関数
    /// </summary>
    /// <param name="id"></param>
    public void UnlockSkin(string id)
    {
        SkinParameter.Skin sToUnlock = null;
        // The loop does not stop at a match, so with duplicate ids the last match is unlocked.
        foreach(SkinParameter.Skin s in this.skinList)
        {
            if(s.id == id)
            {
                sToUnlock = s;
            }
        }
        // An unknown id changes nothing, not even HasNew.
        if (sToUnlock != null)
        {
            sToUnlock.unlocked = true;
            SetHasNew(true);
            // Contains keeps a skin from being listed twice when it is unlocked again.
            if (!playerSkinList.Contains(sToUnlock))
            {
                playerSkinList.Add(sToUnlock);
            }
            PlayerPrefs.SetInt(InventoryManager.UNLOCKED_SKIN + sToUnlock.id, 1);

            if (Unlocker)
            {
                Unlocker.SkinUnlocked(sToUnlock);
            }
        }
    }

    /// <summary>
    /// 現在使⽤中のスキンをsetする関数
    /// </summary>
    /// <param name="id"></param>
    public void UseSkin(string id)
    {
        // Only unlocked skins can be saved; a locked or unknown id leaves CURRENT_SKIN unchanged.
        foreach (SkinParameter.Skin skin in this.playerSkinList)
        {
            if(skin.id == id)
            {
                PlayerPrefs.SetString(CURRENT_SKIN, skin.id);
            }
        }
    }

    /// <summary>
    /// 現在使⽤中のスキンを返す関数
    /// </summary>
    /// <returns></returns>
    public SkinParameter.Skin GetCurrentSkin()
    {
        // GetSkin searches only unlocked skins, so a saved id missing from playerSkinList yields
        // null.
        return GetSkin(PlayerPrefs.GetString(CURRENT_SKIN, defaultSkin));
    }

    public SkinParameter.Skin GetSkin(string id)
    {
        foreach (SkinParameter.Skin skin in this.playerSkinList)
        {
            if (skin.id == id)
            {
                return skin;
            }
        }
        return null;
    }

    public bool IsCurrentSkinDefault()
    {
        // True when no skin is saved or the saved id equals the default id.
        return PlayerPrefs.GetString(CURRENT_SKIN, defaultSkin) == defaultSkin;
    }

    public void UnlockAllSkins()
    {
        foreach (SkinParameter.Skin skin in this.skinList)
        {
            // Skins that are already unlocked are skipped and not reported to Unlocker; HasNew is
            // not touched here.
            if (!skin.unlocked)
            {
                skin.unlocked = true;
                if (!playerSkinList.Contains(skin))
                {
                    playerSkinList.Add(skin);
                }
                PlayerPrefs.SetInt(InventoryManager.UNLOCKED_SKIN + skin.id, 1);

                if (Unlocker)
                {
                    Unlocker.SkinUnlocked(skin);
                }
            }
        }
    }

    public void SetHasNew(bool set)
    {
        HasNew = set;
        // The flag is saved first and then shown by the UI.
        PlayerPrefsX.SetBool("HasNew", HasNew);
        UIManager.instance.SetNewSkinNotification(HasNew);
    }
}
