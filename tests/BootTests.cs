using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void PreloadForwardsToTheMenu()
    {
        Host.Levels["preload"] = () => Make<Preload>("Preload");
        Host.LoadLevel("preload");
        Host.Frame();
        Assert.Equal("menu_menu", Application.loadedLevelName);
    }
}
