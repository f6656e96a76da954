/*
 * Drives the debug menu, settings, privacy and leaderboard through call events, then checks what
 * is applied, what PlayerPrefs keeps, what returns after Restart and what is printed. Ui fetches
 * the UIManager on each use, so it follows the scene that Restart builds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugTests
{
    static UIManager Ui => Game.Get<UIManager>();

    [Fact]
    public void DebugSettingsApplyAndSurviveARestart()
    {
        Game.Start();

        // Colours are passed as six hex digits: FF0000 comes back as Color.red and 00FF00 as (0,
        // 1, 0).
        Game.Run("call DebugManager.SetCustomBackGround FF0000", "call DebugManager.SetFogColor 00FF00",
            "call DebugManager.SetFog false", "call DebugManager.SetRiverOnly true", "call DebugManager.SetCameraFoV 70", "frames 1");
        Assert.Equal(Color.red, Camera.main.backgroundColor);
        Assert.False(Game.Shown("DebugBckg"));
        Assert.False(Host.Objects.First(g => g.name == "Trees").activeSelf);

        // Every setting here is read back from PlayerPrefs, and the toggles and the field show the
        // saved values.
        Game.Restart();
        Assert.Equal(Color.red, Camera.main.backgroundColor);
        Assert.Equal(new Color(0, 1, 0), RenderSettings.fogColor);
        Assert.False(RenderSettings.fog);
        Assert.False(Ui.FogEnabledToggle.isOn);
        Assert.True(Ui.RiverOnlyToggle.isOn);
        Assert.Equal(70f, Camera.main.fieldOfView);
        Assert.Equal("70", Ui.CameraFoVField.text);
    }

    [Fact]
    public void BadNumbersAndAnEmptyColourAreNotSaved()
    {
        Game.Start();

        // The field of view stays 60 after both 60.5 and wide, while the rotation of 10 is applied
        // and saved, and a colour call with no argument saves nothing and leaves CustomBackGround
        // off.
        Game.Run("call DebugManager.SetCameraFoV 60.5", "call DebugManager.SetCameraFoV wide", "call DebugManager.SetCameraRotationX 10", "call DebugManager.SetCustomBackGround");
        Assert.Equal(60f, Camera.main.fieldOfView);
        Assert.Equal(10f, Camera.main.transform.eulerAngles.x, 3);
        Assert.Equal(10f, PlayerPrefs.GetFloat("DEBUG_CAMERA_ROTATION_X"));
        Assert.False(PlayerPrefs.HasKey("DEBUG_BACKGROUND_COLOR"));
        Assert.False(DebugManager.instance.CustomBackGround);
    }

    [Fact]
    public void CloseAndResetApp()
    {
        // Fifty saved coins let the test see ResetApp delete saved keys.
        Game.Start(seed: () => PlayerPrefs.SetString("COINS", "50"));
        int waves = Host.Objects.Count(g => g.CompareTag("Wave"));

        // Hiding the UI switches the whole Canvas off, and afterwards there are exactly two more
        // Wave objects than at start.
        Game.Run("call DebugManager.SetUIEnabled false", "call UIManager.CloseDebug");
        Assert.False(Game.Shown("DebugWindow"));
        Assert.False(Game.Ui("Canvas").activeSelf);
        Assert.Equal(waves + 2, Host.Objects.Count(g => g.CompareTag("Wave")));

        // After ResetApp and one frame the Canvas is back and the coins read 0.
        Game.Run("call DebugManager.ResetApp", "frames 1");
        Assert.False(PlayerPrefs.HasKey("COINS"));
        Assert.True(Game.Ui("Canvas").activeSelf);
        Assert.Equal("0", Game.Text("CoinText"));
    }

    [Fact]
    public void SettingsPrivacyGdprAndNoAds()
    {
        Game.Start();
        Assert.True(Game.Shown("GDPRButton"));
        Assert.True(Game.Shown("NoadsButton"));

        // TriggerSettings toggles: the first call fades the icons in and moves the no-ads button
        // to a y of 470, and the second fades them out again.
        Game.Run("call UIManager.TriggerSettings", "frames 20");
        Assert.Equal(1f, Ui.SettingsIcons[0].color.a);
        Assert.Equal(470f, Ui.NoadsButton.transform.localPosition.y, 2);
        Game.Run("call UIManager.TriggerSettings", "frames 20");
        Assert.Equal(0f, Ui.SettingsIcons[0].color.a);
        Assert.Contains("GDPR settings shown", Game.Output("call UIManager.ShowPrivacyPolicy"));

        // Premium is switched back off in finally, since tests share one process and a failed
        // assert would otherwise leave it on for later tests.
        DalmevanSauce.SetPremiumForTest(true);
        try
        {
            Game.Restart();
            Assert.False(Game.Shown("NoadsButton"));
        }
        finally
        {
            DalmevanSauce.SetPremiumForTest(false);
        }
    }

    [Fact]
    public void LeaderboardSignsInReportsTheBestScoreAndShowsOnce()
    {
        Game.Start(seed: () => PlayerPrefs.SetInt("BEST_SCORE", 50));

        // The first open signs in, reports the saved best of 50 once and prints the board once.
        var printed = Game.Output("call SocialPlatformManager.OpenLeaderBoard");
        Assert.Single(Social.Scores);
        Assert.Equal(50, Social.Scores.First().score);
        Assert.Single(printed.Split('\n'), l => l.StartsWith("Leaderboard"));

        // Opening again reports nothing new, so the same best is not sent twice.
        printed = Game.Output("call SocialPlatformManager.OpenLeaderBoard");
        Assert.Single(Social.Scores);
        Assert.Contains("Leaderboard: com.example.waves.leaderboard 50", printed);

        // A run that beats it reports the new best, which the reopened board shows.
        Game.Run("press", "frames 100", "release", "stop", "call GameManager.Lose", "frames 1");
        // Lose has saved a best above the seeded 50, and the reopened board must print that value.
        int best = PlayerPrefs.GetInt("BEST_SCORE");
        Assert.True(best > 50);
        Assert.Contains("com.example.waves.leaderboard " + best, Game.Output("call SocialPlatformManager.OpenLeaderBoard"));
    }
}
