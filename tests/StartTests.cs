/*
 * Checks that a plain Game.Start brings up the four manager singletons, the menu with its default
 * fuel and best-score texts, and the debug window.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SceneStartsWithManagersAndMenu()
    {
        Game.Start();

        Assert.NotNull(GameManager.instance);
        Assert.NotNull(IncrementalManager.instance);
        Assert.NotNull(InventoryManager.instance);
        Assert.NotNull(LevelManager.instance);
        Assert.True(Game.Shown("Menu"));
        Assert.Equal("100%\n(LvL 1)", Game.Text("FuelDescriptionText"));
        Assert.Equal("BEST 0", Game.Text("BestScoreText"));
        Assert.True(Game.Shown("DebugWindow"));
    }
}
