/*
 * Checks how the game changes with the cohort that Game.Start puts in the DALMEVAN_COHORT
 * environment variable: the level bar and its end, the shop, coins and fuel being hidden, the
 * sounds, and the water ahead of the boat. Each test starts with nothing saved, drives the scene
 * with press, frame, jump and release events, then reads which objects are shown, their texts and
 * component state. xUnit builds one instance per test and disposes it afterwards, so Dispose
 * empties the variable and no cohort outlives the test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CohortTests : IDisposable
{
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("DALMEVAN_COHORT", "");
    }

    [Fact]
    public void LevelsShowsTheLevelBarAndMovesOnAtTheLevelsEnd()
    {
        Game.Start("LEVELS");
        Assert.True(Game.Shown("LevelsUI"));
        Assert.False(Game.Shown("IncrementalUI"));
        Assert.Equal("1", Game.Text("CurrentLevelText"));
        Assert.Equal("2", Game.Text("NextLevelText"));

        Game.Run("press", "frames 40", "release", "frames 10");
        Assert.True(Game.Shown("LevelScoreProgressionContainer"));
        // The bar eases to the share travelled over 0.1 s, a few units behind the boat.
        float travelled = Game.Get<Player>().transform.position.x;
        // A worked case: with the boat at x = 75 the fill must lie between 70 / 150 ≈ 0.467 and 75
        // / 150 = 0.5, taking 150 as the level's length.
        Assert.InRange(Game.Get<UIManager>().LevelProgressBar.fillAmount, (travelled - 5) / 150f, travelled / 150f);

        // Three hundred more frames carry the boat past the level's end, which raises the shown
        // level to 2 and turns the confetti on.
        Game.Run("frames 300");
        Assert.True(Game.Shown("LeftConfetti"));
        Assert.Equal("2", Game.Text("CurrentLevelText"));
        // The confetti switches itself off again within 180 frames.
        Game.Run("frames 180");
        Assert.False(Game.Shown("LeftConfetti"));

        // Restart keeps PlayerPrefs, so the level reached stays on the next launch.
        Game.Restart("LEVELS");
        Assert.Equal("2", Game.Text("CurrentLevelText"));
    }

    [Fact]
    public void LevelsFakeIncrementalHidesShopCoinsAndFuel()
    {
        Game.Start("LEVELS_FAKE_INCREMENTAL");
        // Even once the run has started, this cohort keeps the menu, the coin icon and the score
        // progression hidden.
        Game.Run("press", "frames 10");

        Assert.True(Game.Shown("LevelsUI"));
        Assert.False(Game.Shown("Menu"));
        Assert.False(Game.Shown("CoinIcon"));
        Assert.False(Game.Shown("LevelScoreProgressionContainer"));
    }

    [Fact]
    public void FakeIncrementalScoresFlipsAndUsesNoFuel()
    {
        Game.Start("FAKE_INCREMENTAL");
        Assert.False(Game.Shown("Menu"));
        Assert.False(Game.Shown("Progress"));

        // One full turn in the air scores +10, while fuel stays at its starting 20 and no COINS
        // key is ever written.
        Game.Run("press", "frames 10", "jump 30", "frames 45");
        Assert.Equal("+10", Game.Text("FlipScoreText"));
        Assert.Equal(20f, GameManager.instance.Fuel);
        Assert.False(PlayerPrefs.HasKey("COINS"));
        // The flat landing shows +10 as points, where the default cohort's pop shows +10 FUEL.
        Game.Run("release", "frames 20");
        Assert.Equal("PERFECT\n+10", Game.Text("PerfectPopText"));
    }

    [Fact]
    public void SoundsPlaysTheEngineWhileThrustingAndTheSplashOnLanding()
    {
        Game.Start("SOUNDS");
        var boat = Game.Get<Player>();

        Game.Run("press", "frames 10");
        Assert.True(boat.EngineSource.isPlaying);
        // Thirty frames after the release are enough for the engine to fade to silence and stop.
        Game.Run("release", "frames 30");
        Assert.False(boat.EngineSource.isPlaying);
        Assert.Equal(0f, boat.EngineSource.volume);

        Game.Run("jump 30", "frames 60");
        Assert.True(boat.SplashSource.isPlaying);
    }

    [Fact]
    public void WaterKeepsComingAheadOfTheBoat()
    {
        // An empty cohort runs the default game.
        Game.Start();
        Game.Run("press", "frames 400", "release", "frames 200");

        var boat = Game.Get<Player>().transform.position;
        Assert.True(boat.x > 300);
        // After 200 frames without thrust the boat is back at rest on the water, to three
        // decimals.
        Assert.Equal(Scene.RestHeight, boat.y, 3);
        Assert.Contains(Host.Objects.Where(g => g.CompareTag("Wave")), w => w.transform.position.x > boat.x);
    }
}
