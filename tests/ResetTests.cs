/*
 * Tests the reset button on the options scene. Options builds the scene, runs a frame, writes a
 * currency balance, a score, a last-played level and one completed achievement, and then taps
 * Reset to raise the confirm popup. Answering Yes must wipe everything except the TotalTofu
 * balance. Answering No must leave it all as it was.
 */
using UnityEngine;
using Xunit;

public class ResetTests : World
{
    private void Options()
    {
        Scene("menu_options", () =>
        {
            Menu(); Program.BuildPopup(); Program.BuildManagers();
            TapButton("Reset", -5, 0).gameObject.AddComponent<button_reset_user_data>();
        });
        Host.Frame();
        // The values are written after the managers exist but before the tap, so the reset has
        // data to erase.
        PlayerPrefsSecure.SetInt("TotalTofu", 640);
        PlayerPrefsSecure.SetInt("TotalScore", 9000);
        PlayerPrefs.SetString("Total_Last_Played", "World_2_1_menu");
        AchievementsManager.instance.SetAchievementCompleted(7);
        Host.Tap(GameObject.Find("Reset"));
    }

    private static string Title { get { return GameObject.Find("TitleText").GetComponent<TextMesh>().text; } }

    [Fact]
    public void ConfirmingErasesTheDataButKeepsThePurchasedCurrency()
    {
        Options();
        Assert.Equal("Are You Sure?", Title);
        Host.Tap(GameObject.Find("Yes"));
        // After Yes, the same popup shows a success title.
        Assert.Equal("Success!", Title);
        Assert.Equal(640, PlayerPrefsSecure.GetInt("TotalTofu"));
        // The kept balance is 640 and is still signed, so reading it does not flag it as
        // unverified.
        Assert.False(PlayerPrefsSecure.HadUnverifiedInt("TotalTofu"));
        Assert.Equal(0, PlayerPrefsSecure.GetInt("TotalScore"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("Total_Last_Played"));
        Assert.False(AchievementsManager.instance.IsAchievementCompleted(7));
        // The reset is also passed to the SelrivoBase plug-in, which is checked through the
        // recorded plug-in calls.
        Assert.Contains("SelrivoBase.ResetAll", Plugins.asked);
    }

    [Fact]
    public void DecliningKeepsEverything()
    {
        Options();
        // No closes the popup without touching the score or the achievement.
        Host.Tap(GameObject.Find("No"));
        Assert.False(PopupMgr.IsPopupShowing());
        Assert.Equal(9000, PlayerPrefsSecure.GetInt("TotalScore"));
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(7));
    }
}
