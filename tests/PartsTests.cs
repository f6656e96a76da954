/*
 * Tests single parts of the game in a started scene: the rainbow, the coin, the custom button, a
 * skin slot, the walking figure, icon export and the ad SDK start. Most fetch a component with
 * Game.Get and advance frames; the skin slot is built by hand, the export runs with a temporary
 * folder as working directory, and the ad test calls the SDK start directly, without a game, and
 * captures what it prints.
 */
using System;
using System.IO;
using System.Linq;
using Dalmevan.Sauce.Internal.Ads.FractionalMedia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    [Fact]
    public void RainbowGrowsWhenTheBoatPassesThrough()
    {
        Game.Start();
        var arc = Game.Get<Rainbow>().RainBows[0].transform;

        // A hundred and fifty frames of thrust carry the boat past x = 40, through the first arc,
        // which then has a scale of 2 on x and y.
        Game.Run("press", "frames 150");

        Assert.True(Game.Get<Player>().transform.position.x > 40);
        Assert.Equal(2f, arc.localScale.x, 3);
        Assert.Equal(2f, arc.localScale.y, 3);
    }

    [Fact]
    public void CoinResetsThenFadesAndSwitchesOff()
    {
        Game.Start();
        var coin = Game.Get<Coin>();
        // At start the coin cannot be hit and is fully white; by frame 90 it is part faded, and by
        // frame 130 its object is off.
        Assert.False(coin.GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.white, coin.GetComponent<SpriteRenderer>().color);

        Game.Run("frames 90");
        Assert.InRange(coin.GetComponent<SpriteRenderer>().color.a, 0.01f, 0.99f);
        Game.Run("frames 40");
        Assert.False(coin.gameObject.activeSelf);
    }

    [Fact]
    public void CustomButtonSinksOnlyWhenInteractableAndGreysWhenDisabled()
    {
        Game.Start();
        Game.Run("call UIManager.ShowSkinUI");
        var ui = Game.Get<UIManager>();
        var button = ui.SelectSkinButton.GetComponent<CustomButton>();
        var face = (RectTransform)ui.SelectSkinButton.transform;

        // A press sinks the face from a y of 16 to 9, and the release raises it back to 16.
        button.CALLBACK_BUTTON_Press();
        Assert.Equal(9f, face.anchoredPosition.y);
        button.CALLBACK_BUTTON_ReleasePress();
        Assert.Equal(16f, face.anchoredPosition.y);

        button.CALLBACK_BUTTON_Press();
        // Disabling while pressed lifts the face back to 16 and greys the image, and a later press
        // on the disabled button leaves it up.
        ui.EnableSelectSkin(false);
        Assert.Equal(16f, face.anchoredPosition.y);
        Assert.Equal(button.references.DisabledColor, ui.SelectSkinButton.GetComponent<Image>().color);
        button.CALLBACK_BUTTON_Press();
        Assert.Equal(16f, face.anchoredPosition.y);

        ui.EnableSelectSkin(true);
        Assert.Equal(button.references.BaseColor, ui.SelectSkinButton.GetComponent<Image>().color);
    }

    [Fact]
    public void SkinSlotShowsTheLockedIconUntilRefreshedAfterAnUnlock()
    {
        Game.Start();
        // The slot is built outside the scene, so its icon needs a RectTransform and an Image
        // added by hand.
        var slot = new GameObject("SkinSlot").AddComponent<SkinSlot>();
        slot.icon = new GameObject("Icon", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        slot.LockedIconColor = Color.red;
        slot.skin = InventoryManager.instance.GetSkinList().First(s => s.id == "YACHT");

        // After one frame a locked skin shows the sprite named by its id plus Locked, tinted with
        // LockedIconColor.
        Game.Run("frames 1");
        Assert.Equal("YACHTLocked", slot.icon.sprite.name);
        Assert.Equal(Color.red, slot.icon.color);

        InventoryManager.instance.UnlockSkin("YACHT");
        // Unlocking alone changes nothing shown; Refresh swaps to the id plus Icon in white, and
        // UseSkin makes it the current skin.
        slot.Refresh();
        Assert.Equal("YACHTIcon", slot.icon.sprite.name);
        Assert.Equal(Color.white, slot.icon.color);
        slot.UseSkin();
        Assert.Equal("YACHT", InventoryManager.instance.GetCurrentSkin().id);
    }

    [Fact]
    public void WalkingFigureWalksToItsGoalThenIdlesAndPicksAnother()
    {
        Game.Start();
        var figure = Game.Get<move>();
        var first = figure.goal;

        // About 30 units at the agent's 3.5 a second: still walking after a second.
        Game.Run("frames 60");
        Assert.Equal("HUMAN_WALK", figure.GetComponent<Animation>().playing);
        Assert.Same(first, figure.goal);

        // About eight more seconds at 60 frames a second let the figure arrive, go idle and hand
        // its agent a new goal from its destinations.
        Game.Run("frames 500");
        Assert.Equal("HUMAN_IDLE", figure.GetComponent<Animation>().playing);
        Assert.Contains(figure.goal, figure.destinations);
        Assert.Equal(figure.goal.position, figure.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
    }

    [Fact]
    public void SaveToPngWritesA500SquarePngForEachSkin()
    {
        Game.Start();
        var home = Environment.CurrentDirectory;
        // The expected output path is made inside a temporary folder, and the working directory is
        // pointed there so the export's relative path lands in it.
        var folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(folder, "Assets/Sprites/SkinIcons/Generated"));
        Environment.CurrentDirectory = folder;
        try
        {
            Game.Run("call SaveToPng.ProcessAllIcons");
        }
        finally
        {
            // The directory is restored in finally because all tests share the process.
            Environment.CurrentDirectory = home;
        }

        var pictures = Directory.GetFiles(Path.Combine(folder, "Assets/Sprites/SkinIcons/Generated"), "*.png");
        // One 500 by 500 picture per skin: nine files, one of them BOAT2.png.
        Assert.Equal(9, pictures.Length);
        Assert.Contains(pictures, p => Path.GetFileName(p) == "BOAT2.png");
        foreach (var png in pictures.Select(File.ReadAllBytes))
        {
            // A PNG starts with a byte then PNG, and bytes 16 to 23 hold the IHDR width and height
            // as big-endian 32-bit integers.
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
            Assert.Equal(500, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.Equal(500, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
        }
        Directory.Delete(folder, true);
    }

    [Fact]
    public void AdZoneInitHandsTheActivityToTheSdkThenLogsDone()
    {
        var before = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            // No Game.Start is needed; output is captured because the Android calls are printed,
            // not made.
            AdZoneInit.Initialize();
        }
        finally
        {
            Console.SetOut(before);
        }

        // One static call carrying the activity object and true is printed, then the done line.
        Assert.Equal("adzoneinit.dalmevan.io.adzoneinit.AdZoneInit.Initialize(com.unity3d.player.UnityPlayer.currentActivity, True)\n[AdZoneInit] Done\n", printed.ToString());
    }
}
