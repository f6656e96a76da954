/*
 * Tests the upgrade shop, the idle reward and the coin display, with coins, levels or the last
 * visit seeded in PlayerPrefs before the start. Coins are kept as a string, so the tests set them
 * with SetString and parse them back with the invariant culture.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static UIManager Ui => Game.Get<UIManager>();

    [Fact]
    public void BuyingAnUpgradePaysRaisesAndShowsIt()
    {
        Game.Start(seed: () => PlayerPrefs.SetString("COINS", "100"));
        Assert.True(Ui.FuelButton.interactable);
        Assert.Equal(Ui.NormalProgColor, Ui.FuelButtonImage.color);

        // Two fuel upgrades from 100 coins cost 25 together and take the level from 1 to 3; 120%
        // is 100% plus 10% for each of the two levels, and the next one costs 22.5.
        Game.Run("call IncrementalManager.IncrementFuel", "call IncrementalManager.IncrementFuel");

        Assert.Equal("75", Game.Text("CoinText"));
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_FUEL"));
        Assert.Equal("120%\n(LvL 3)", Game.Text("FuelDescriptionText"));
        Assert.Equal("22.5", Game.Text("FuelPrice"));

        Game.Restart();
        // Restart reads level 3 back: 20 fuel times 1.2 gives 24, and the coins stay at 75.
        Assert.Equal(24f, GameManager.instance.Fuel);
        Assert.Equal("75", Game.Text("CoinText"));
    }

    [Fact]
    public void AnUnaffordableUpgradeIsDisabledAndChangesNothing()
    {
        // With 5 coins the speed upgrade is disabled and greyed.
        Game.Start(seed: () => PlayerPrefs.SetString("COINS", "5"));
        Assert.False(Ui.SpeedButton.interactable);
        Assert.Equal(Ui.InactiveButtonColor, Ui.SpeedButtonImage.color);

        // Calling the upgrade anyway leaves the level at 1 and the coins at 5.
        Game.Run("call IncrementalManager.IncrementSpeed");

        Assert.Equal(1, IncrementalManager.instance.GetLevelSpeed());
        Assert.Equal("5", Game.Text("CoinText"));
    }

    [Fact]
    public void SpeedAndFlipLevelsRaiseThrustAndFlipCoins()
    {
        Game.Start(seed: () =>
        {
            PlayerPrefs.SetInt("LEVEL_SPEED", 11);
            PlayerPrefs.SetInt("LEVEL_FLIP", 2);
        });

        Game.Run("press", "frames 1");
        // Speed level 11 gives an acceleration of 250 from the first thrust frame.
        Assert.Equal(250f, Game.Get<Player>().Acceleration);
        // The flip pays 15 × 0.181 = 2.715 coins; 0.181 matches 0.2 less 0.0019 for each level
        // above 1, as the 0.105 at level 51 in RunTests does.
        Game.Run("frames 9", "jump 30", "frames 45");
        // 15 a flip level 2, times 0.2 - 0.019 at speed level 11.
        Assert.Equal(15 * 0.181, double.Parse(PlayerPrefs.GetString("COINS"), CultureInfo.InvariantCulture), 3);
    }

    [Fact]
    public void IdleRewardPaysWholeHoursAwayOnCollect()
    {
        // The last visit is saved as a round-trip UTC time; 200 minutes away is 3 whole hours, and
        // 3 hours pay 30 coins.
        Game.Start(seed: () => PlayerPrefs.SetString(IncrementalManager.LAST_VISIT, DateTime.UtcNow.AddMinutes(-200).ToString("o")));
        Assert.True(Game.Shown("RewardPanel"));
        Assert.Equal("30", Game.Text("RewardText"));
        // After 20 frames the collect button is enabled and shows the colour for a video being
        // available.
        Game.Run("frames 20");
        Assert.True(Ui.CollectButton.interactable);
        Assert.Equal(Ui.CollectRvAvailableColor, Ui.CollectRVButtonImage.color);

        // Collecting hides the panel and pays the 30 coins, which makes the fuel upgrade
        // affordable.
        Game.Run("call IncrementalManager.CollectPassiveReward", "frames 20");
        Assert.False(Game.Shown("RewardPanel"));
        Assert.Equal("30", Game.Text("CoinText"));
        Assert.True(Ui.FuelButton.interactable);

        // Under an hour away pays nothing.
        Game.Restart();
        Assert.False(Game.Shown("RewardPanel"));
    }

    [Fact]
    public void GiveGoldSetsCoinsInShortFormAndIgnoresText()
    {
        Game.Start();

        // GiveGold sets the coins rather than adding: 1200 shows as 1.2K and 3400000 as 3.4M, text
        // that is not a number changes nothing, and 950 is shown whole.
        Game.Run("call DebugManager.GiveGold 1200");
        Assert.Equal("1.2K", Game.Text("CoinText"));
        Game.Run("call DebugManager.GiveGold 3400000");
        Assert.Equal("3.4M", Game.Text("CoinText"));
        Game.Run("call DebugManager.GiveGold lots");
        Assert.Equal("3.4M", Game.Text("CoinText"));
        Game.Run("call DebugManager.GiveGold 950");
        Assert.Equal("950", Game.Text("CoinText"));
    }
}
