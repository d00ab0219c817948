/*
 * Boots the game's opening scenes in the simulated host. The tests check that preload forwards to
 * the menu, that a refused Android licence ends in a popup whose close button quits, and that
 * tapping the sound-done button starts the loading screens, which cycle and end in the menu.
 */
using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void PreloadForwardsToTheMenu()
    {
        // Loaded is checked straight after the scene is built, with no frame run.
        Scene("preload", () => Obj("Preload").AddComponent<Preload>());
        Assert.Equal("menu_menu", Loaded);
    }

    private static string PopupTitle { get { return GameObject.Find("TitleText").GetComponent<TextMesh>().text; } }

    [Theory]
    [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, "License Failure!")]
    [InlineData(NetworkReachability.NotReachable, "Verification Failed!")]
    public void OnAndroidTheRefusedLicenceQuitsFromItsPopup(NetworkReachability network, string title)
    {
        Host.platform = RuntimePlatform.Android;
        Host.reachability = network;
        Scene("bootup", () => Program.BuildBootScene());
        // The popup title depends on reachability: License Failure! when online and Verification
        // Failed! when offline.
        Assert.True(RunUntil(PopupMgr.IsPopupShowing));
        Assert.Equal(title, PopupTitle);
        Host.Tap(GameObject.Find("X"));
        Assert.True(RunUntil(() => Host.quitRequested, 10));
    }

    [Fact]
    public void WithNoLicenceCheckSoundDoneStartsTheLoadingScreens()
    {
        Bootup_WELMERIA boot = null;
        Scene("bootup", () => boot = Program.BuildBootScene());
        Host.Frame();
        Assert.False(PopupMgr.IsPopupShowing());
        button_bootup_welmeria_sounddone soundDone = boot.SoundDoneButton;
        PackedSprite[] screens = boot.LoadLevelScreens.Screens;
        // The tap must destroy the sound-done button, move the sound-change button to x 9999 and
        // hide both social buttons.
        Tap(soundDone);
        Host.Frame();
        Assert.True(soundDone == null);
        Assert.Equal(9999, boot.SoundChangeButton.transform.position.x);
        Assert.True(boot.FaceBookButton.GetComponent<PackedSprite>().IsHidden());
        Assert.True(boot.TwitterButton.GetComponent<PackedSprite>().IsHidden());
        Assert.False(screens[0].IsHidden());
        // Each loading screen is expected to show for about two seconds: after 2.1 seconds the
        // first is hidden and the second shows.
        Host.RunFor(2.1f);
        Assert.True(screens[0].IsHidden());
        Assert.False(screens[1].IsHidden());
        Assert.True(RunUntil(() => Loaded == "menu_menu", 90));
    }
}
