/*
 * Exercises skin unlocking, listing and equipping end to end. Each test starts the game through
 * Game.Start, sometimes with a seed callback that writes PlayerPrefs, then drives it with scripted
 * input and method calls through Game.Run. It asserts on manager singletons and UI objects, and
 * uses Game.Restart to check which state survives a reload.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkinTests
{
    /// <summary>
    /// Expression-bodied, so Game.Get runs on every read instead of caching one UIManager across a
    /// restart.
    /// </summary>
    static UIManager Ui => Game.Get<UIManager>();

    [Fact]
    public void AnAchievementUnlocksItsSkinWhichCanBeEquipped()
    {
        Game.Start();

        // One flip in a game is BOAT2's objective.
        Game.Run("press", "frames 10", "jump 30", "frames 45", "release", "frames 20");
        Assert.NotNull(InventoryManager.instance.GetSkin("BOAT2"));
        Assert.Equal("BOAT2Icon", Ui.UnlockIcon.sprite.name);
        Assert.Equal(0f, Ui.UnlockPopUp.anchoredPosition.y);

        Game.Run("call GameManager.Lose", "frames 1");
        Assert.True(Game.Shown("NewSkinNotif"));
        Game.Run("call UIManager.ShowSkinUI", "frames 1");
        Assert.False(InventoryManager.instance.HasNew);
        var slots = Host.Objects.Select(g => g.GetComponent<BoatSkinSlot>()).Where(s => s != null).ToList();
        // Nine slots, matching the nine skins owned after DebugManager.UnlockSkins in the
        // wrap-around test.
        Assert.Equal(9, slots.Count);
        var fishing = slots.First(s => s.Skin.id == "FISHINGBOAT");
        Assert.Equal("3 FLIPS", fishing.ObjectiveText.text);
        // The single flip from the scripted jump counts against the three-flip objective, giving
        // 1/3.
        Assert.Equal("1/3", fishing.Progresstext.text);
        Assert.Equal("Locked", fishing.SkinContainer.GetChild(0).GetComponent<MeshRenderer>().materials[0].name);
        Assert.False(slots.First(s => s.Skin.id == "BOAT").ProgressBar.gameObject.activeSelf);

        // From the starting skin, the next entry is expected to be the newly unlocked BOAT2, which
        // is why selecting it is allowed.
        Game.Run("call BoatSkinList.NextSkin");
        Assert.True(Ui.SelectSkinButton.interactable);
        Game.Run("call UIManager.OnSelectSkinPressed", "frames 1");
        Assert.False(Game.Shown("Skins"));
        Assert.Equal("BOAT2Model(Clone)", Game.Get<UseSkin>().SkinPlace.GetChild(0).name);

        // A restart checks that both the equipped skin and the unlock persist.
        Game.Restart();
        Assert.Equal("BOAT2", InventoryManager.instance.GetCurrentSkin().id);
        Assert.NotNull(InventoryManager.instance.GetSkin("BOAT2"));
    }

    [Fact]
    public void SessionValuesComeFirstAndValidationRunsOnce()
    {
        Game.Start(seed: () => PlayerPrefs.SetInt("GameScore", 40));
        var achievements = AchievementManager.instance;

        Assert.Equal(40, achievements.GetData(AchievementKeys.GameScore));
        // The session value overrides the stored 40, so GetData now returns 10.
        achievements.SetTemporaryData(AchievementKeys.GameScore, 10);
        Assert.Equal(10, achievements.GetData(AchievementKeys.GameScore));
        Assert.Null(InventoryManager.instance.GetSkin("POLICE"));

        // Raising the session value from 10 to 50 unlocks POLICE, which 10 did not.
        achievements.IncrementTemporaryData(AchievementKeys.GameScore, 40);
        Assert.NotNull(InventoryManager.instance.GetSkin("POLICE"));
        InventoryManager.instance.SetHasNew(false);

        // After HasNew is cleared, reaching 51 must not flag POLICE as new a second time.
        achievements.IncrementTemporaryData(AchievementKeys.GameScore, 1);
        Assert.False(InventoryManager.instance.HasNew);
        Assert.Equal(51, achievements.GetData(AchievementKeys.GameScore));
    }

    [Fact]
    public void SkinListWrapsAroundAndALockedSkinIsNotEquipped()
    {
        Game.Start();
        Game.Run("call UIManager.ShowSkinUI", "frames 1");

        // Stepping back from the first entry wraps to a locked skin, so the select button and its
        // CustomButton are disabled and BOAT stays equipped.
        Game.Run("call BoatSkinList.PreviousSkin");
        Assert.False(Ui.SelectSkinButton.interactable);
        Assert.False(Ui.SelectSkinButton.GetComponent<CustomButton>().enabled);
        Game.Run("call BoatSkinList.SelectCurrentSkin");
        Assert.Equal("BOAT", InventoryManager.instance.GetCurrentSkin().id);

        Game.Run("call BoatSkinList.NextSkin");
        Assert.True(Ui.SelectSkinButton.interactable);

        Game.Run("call DebugManager.UnlockSkins");
        Assert.Equal(9, InventoryManager.instance.GetPlayerSkinList().Count);
    }

    [Fact]
    public void ComingBackADayLaterCountsOnce()
    {
        // The seed sets the last connection to two days ago, which yields a streak of one and
        // unlocks SAILBOAT.
        Game.Start(seed: () => PlayerPrefs.SetString(ComeBackChecker.PLAYER_PREFS_LAST_CONNECTION, DateTime.UtcNow.AddDays(-2).ToString()));
        Assert.Equal(1, PlayerPrefs.GetInt("ConsecutiveDays"));
        Assert.NotNull(InventoryManager.instance.GetSkin("SAILBOAT"));

        // A second start on the same day must leave the count at one.
        Game.Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("ConsecutiveDays"));
    }
}
