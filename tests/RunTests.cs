/*
 * Plays whole runs in the default cohort and checks scoring, flips, coins, the multiplier, crashes
 * with the video continue, and running out of fuel. Boat and Body look the player up on each use,
 * so they follow the new scene that a final Lose builds. A run is started with a press, turned in
 * the air while held, landed by the release and ended with stop or a call to Lose.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
    static Player Boat => Game.Get<Player>();
    static Rigidbody Body => Boat.GetComponent<Rigidbody>();

    [Fact]
    public void RunFromLaunchToItsEnd()
    {
        Game.Start();

        // Output captures what the first press prints, which includes the start of the game.
        var printed = Game.Output("press", "frames 10");
        Assert.Contains("game started", printed);
        Assert.False(Game.Shown("Menu"));
        Assert.False(Game.Shown("SpeedTutorial"));
        Assert.False(Body.isKinematic);
        Assert.True(Boat.Started());
        Assert.True(Body.velocity.x > 0);
        // Fuel starts at 20 and drops while thrusting, and FuelText shows it rounded to a whole
        // number.
        Assert.True(GameManager.instance.Fuel < 20);
        Assert.Equal(GameManager.instance.Fuel.ToString("F0"), Game.Text("FuelText"));

        // Holding through the jump makes one turn and lands flat.
        Game.Run("jump 30", "frames 45", "release", "frames 20");
        // One turn with a flat landing gives one flip, 2 coins, a multiplier of 2 and the PERFECT
        // pop with +10 fuel.
        Assert.Equal("1 FLIP", Game.Text("FlipText"));
        Assert.Equal("2", Game.Text("CoinText"));
        Assert.Equal(2, GameManager.instance.ScoreMultiplier);
        Assert.Equal("PERFECT\n+10 FUEL", Game.Text("PerfectPopText"));
        int score = int.Parse(Game.Text("ScoreText"));
        Assert.True(score > 0);
        // The camera trails the boat by 8 units on x.
        Assert.Equal(Boat.transform.position.x - 8, GameManager.instance.GameCamera.transform.position.x, 2);

        // Two hundred frames of thrust and a stop end the run on GameOver; the score is read from
        // the screen before Lose saves it.
        Game.Run("press", "frames 200", "release", "stop", "frames 2");
        Assert.True(Game.Shown("GameOver"));
        score = int.Parse(Game.Text("ScoreText"));

        // Lose saves the score as best and all-time total, counts one game played, brings back the
        // menu, freezes the body and keeps the 2 coins.
        Game.Run("call GameManager.Lose", "frames 1");
        Assert.Equal(score, PlayerPrefs.GetInt("BEST_SCORE"));
        Assert.Equal(score, PlayerPrefs.GetInt("AllTimeScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayed"));
        Assert.Equal("BEST " + score, Game.Text("BestScoreText"));
        Assert.True(Game.Shown("Menu"));
        Assert.True(Body.isKinematic);
        Assert.Equal("2", Game.Text("CoinText"));
    }

    [Fact]
    public void EachFullTurnCountsOnceAndFlipCoinsShrinkWithSpeedLevel()
    {
        Game.Start(seed: () =>
        {
            PlayerPrefs.SetInt("LEVEL_FUEL", 21);
            PlayerPrefs.SetInt("LEVEL_SPEED", 51);
        });

        // A jump of 60 held for 75 frames makes two turns, and each one is counted once on screen,
        // in the achievement data and in the all-time count.
        Game.Run("press", "frames 10", "jump 60", "frames 75");

        Assert.Equal("2 FLIPS", Game.Text("FlipText"));
        Assert.Equal(2, AchievementManager.instance.GetData(AchievementKeys.GameFlipCount));
        Assert.Equal(2, PlayerPrefs.GetInt("AllTimeFlipCount"));
        // Level 51 gives 0.105 of the flip cost a flip: 1.05 for the first, 2.1 for the second.
        Assert.Equal(3.15, double.Parse(PlayerPrefs.GetString("COINS"), System.Globalization.CultureInfo.InvariantCulture), 2);
    }

    [Fact]
    public void FlatLandingsRaiseTheMultiplierAndATiltedOneResetsIt()
    {
        Game.Start();
        var boost = Game.Get<Boost>();

        // The first perfect landing raises the multiplier to 2 and the bloom to 1, yet the perfect
        // sky is still off.
        Game.Run("press", "frames 10", "jump 30", "frames 45", "release", "frames 40");
        Assert.Equal(2, GameManager.instance.ScoreMultiplier);
        Assert.Equal(1f, Game.Get<UIManager>().bloomProfile.bloom.settings.bloom.intensity, 2);
        Assert.False(Boat.PerfectSky.activeSelf);

        // A second perfect landing, at a multiplier of 3, switches the sky, fog, boat material and
        // boost material to their perfect forms.
        Game.Run("press", "jump 30", "frames 45", "release", "frames 40");
        Assert.Equal(3, GameManager.instance.ScoreMultiplier);
        Assert.True(Boat.PerfectSky.activeSelf);
        Assert.Equal(Boat.PerfectFogColor, RenderSettings.fogColor);
        Assert.Same(Boat.PerfectMaterial, Boat.MeshRenderer.materials[0]);
        Assert.Equal("BoostPerfect", boost.MeshRenderer.material.name);

        // A jump without holding lands tilted, which drops the multiplier to 1, restores every
        // normal look and sets the bloom to 0.01.
        Game.Run("jump 30", "frames 60");
        Assert.Equal(1, GameManager.instance.ScoreMultiplier);
        Assert.True(Boat.NormalSky.activeSelf);
        Assert.Equal(Boat.NormalFogColor, RenderSettings.fogColor);
        Assert.Same(Boat.NormalMaterial, Boat.MeshRenderer.materials[0]);
        Assert.Equal(0.01f, Game.Get<UIManager>().bloomProfile.bloom.settings.bloom.intensity, 3);
        Assert.Equal("BoostNormal", boost.MeshRenderer.material.name);

        // The boost keeps its material from frame to frame.
        var material = boost.MeshRenderer.material;
        Game.Run("frames 1");
        Assert.Same(material, boost.MeshRenderer.material);
    }

    [Fact]
    public void UpsideDownLandingCrashesAndTheVideoContinuesOnce()
    {
        Game.Start();

        // A perfect landing first, so the crash ends a raised multiplier.
        Game.Run("press", "frames 10", "jump 30", "frames 45", "release", "frames 40");
        Assert.Equal(2, GameManager.instance.ScoreMultiplier);
        // Releasing after only 20 frames lands the boat upside down: the run ends at once, the
        // body freezes and one crash is saved.
        Game.Run("press", "jump 30", "frames 20", "release", "frames 40");
        Assert.True(Game.Shown("GameOver"));
        Assert.True(Body.isKinematic);
        Assert.Equal(1, PlayerPrefs.GetInt("CrashCount"));
        float replayFill = Game.Get<UIManager>().ReplayButtonFill.fillAmount;
        // The replay button's fill is already below full when GameOver shows.
        Assert.True(replayFill < 1f);

        // Continue hides GameOver, marks the video as watched, refills the fuel to 20, resets the
        // multiplier, frees the body and sets the boat upright at a yaw of 270.
        Game.Run("call GameManager.Continue", "frames 1");
        Assert.False(Game.Shown("GameOver"));
        Assert.True(GameManager.instance.WatchedRv);
        Assert.Equal(20f, GameManager.instance.Fuel);
        Assert.Equal(1, GameManager.instance.ScoreMultiplier);
        Assert.False(Body.isKinematic);
        Assert.Equal(new Vector3(0, 270, 0), Boat.transform.eulerAngles);

        // After 100 frames the continued run counts as started again.
        Game.Run("frames 100");
        Assert.True(Boat.Started());

        // The second end goes straight to Lose: a new scene.
        var boat = Boat;
        Game.Run("press", "frames 5", "jump 30", "frames 20", "release", "frames 40");
        // A new Player means Lose built a new scene: its GameManager has not watched the video,
        // while the crash count in PlayerPrefs reaches 2.
        Assert.NotSame(boat, Boat);
        Assert.False(GameManager.instance.WatchedRv);
        Assert.Equal(2, PlayerPrefs.GetInt("CrashCount"));
    }

    [Fact]
    public void LowFuelTurnsTheBarRedAndNoFuelEndsTheRun()
    {
        Game.Start();
        var ui = Game.Get<UIManager>();

        // Fifty frames of thrust take the fuel from 20 to 5 or less, which turns the bar to the
        // low colour and starts it pulsing larger.
        Game.Run("press", "frames 50");
        Assert.True(GameManager.instance.Fuel <= 5f);
        Assert.Equal(ui.LowProgColor, ui.ScoreProgression.color);
        Assert.True(ui.ScoreProgression.transform.localScale.y > 1f);

        // At zero fuel the out-of-fuel text shows, but the run is not over until the boat is
        // stopped.
        Game.Run("frames 20");
        Assert.Equal(0f, GameManager.instance.Fuel);
        Assert.True(Game.Shown("OutOfFuelText"));
        Assert.False(Game.Shown("GameOver"));

        Game.Run("release", "stop", "frames 2");
        Assert.True(Game.Shown("GameOver"));

        // The continue refills the fuel: the pulse stops with the bar at its size.
        Game.Run("call GameManager.Continue", "frames 1");
        // After the refill the bar is back to its normal colour and a scale of one.
        Assert.Equal(ui.NormalProgColor, ui.ScoreProgression.color);
        Assert.Equal(Vector3.one, ui.ScoreProgression.transform.localScale);
    }
}
