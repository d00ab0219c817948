/*
 * Tests hint purchases on a built level. Play loads a scene with four single targets and enables
 * hints, and Choose opens the menu with the toggle and taps a level button. HintMgr keeps its menu
 * and indicators in non-public fields, so Menu and Indicator read them by reflection under the
 * names hintMenu and Hint plus a number; renaming those fields breaks these tests. Balances are
 * seeded in PlayerPrefsSecure under TotalTofu before Play, and purchase records are read back from
 * plain PlayerPrefs.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class HintTests : World
{
    private Level level;

    private void Play(string name)
    {
        Scene(name, () => level = Level.Build(false, false, false, false));
        // Enable is called only after one frame has run on the built scene, and a second frame
        // follows it.
        Host.Frame();
        level.hints.Enable(true);
        Host.Frame();
    }

    private HintMenu Menu { get { return (HintMenu)typeof(HintMgr).GetField("hintMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(level.hints); } }
    private HintIndicator Indicator(int n) { return (HintIndicator)typeof(HintMgr).GetField("Hint" + n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(level.hints); }

    private void Choose(int hintLevel)
    {
        // Choose expects the menu to be closed, since a single toggle tap must open it; hintLevel
        // counts from 1, while LevelButtons counts from 0.
        Tap(level.hints.MenuToggleButton);
        Assert.True(Menu.IsShowing());
        Tap(Menu.LevelButtons[hintLevel - 1]);
        Host.Frame();
    }

    [Fact]
    public void BuyingAHintChargesTheBalanceAndShowsItsIndicator()
    {
        PlayerPrefsSecure.SetInt("TotalTofu", 1000);
        Play("world_1_1_04");
        Choose(2);
        Assert.False(Menu.IsShowing());
        Assert.False(Indicator(2).GetComponent<PackedSprite>().IsHidden());
        Assert.True(Indicator(1).GetComponent<PackedSprite>().IsHidden());
        // Level 2 costs 250, so the balance goes from 1000 to 750 and the same 250 is added to
        // TotalTofuSent.
        Assert.Equal(750, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.Equal(250, PlayerPrefsSecure.GetInt("TotalTofuSent"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalHints"));
        Assert.Equal(2, PlayerPrefs.GetInt("world_1_1_04_HintLevel"));
        Assert.Contains(SelrivoBase.events, e => e.name == "hint_purchased");
    }

    [Fact]
    public void AHigherLevelCostsOnlyTheDifferenceAndLevelThreeReplaysTheLevel()
    {
        PlayerPrefsSecure.SetInt("TotalTofu", 1000);
        // With level 1 already bought, level 3 costs 500 - 100 = 400, which leaves 600.
        PlayerPrefs.SetInt("world_1_1_04_HintLevel", 1);
        Play("world_1_1_04");
        g_TargetNumber old = level.target;
        Choose(3);
        Assert.Equal(1000 - (500 - 100), PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalHints"));
        // Buying level 3 reloads the scene, so the test waits for the old controller to be
        // destroyed; the static AutoPlayHintOnLoad flag carries the request across the load.
        Assert.True(RunUntil(() => !old, 5));
        Assert.Equal("world_1_1_04", Loaded);
        Assert.True(g_TargetNumber.AutoPlayHintOnLoad);
    }

    [Fact]
    public void AShortBalanceDisablesTheLevelsItCannotPayFor()
    {
        // A balance of 150 covers level 1 but not level 2, so tapping the disabled button keeps
        // the menu open and the balance unchanged.
        PlayerPrefsSecure.SetInt("TotalTofu", 150);
        Play("world_1_1_04");
        Tap(level.hints.MenuToggleButton);
        Assert.False(Menu.LevelButtons[0].IsDisabled());
        Assert.True(Menu.LevelButtons[1].IsDisabled());
        Tap(Menu.LevelButtons[1]);
        Host.Frame();
        Assert.True(Menu.IsShowing());
        Assert.Equal(150, PlayerPrefsSecure.GetInt("TotalTofu"));
    }

    [Fact]
    public void AnAutoPlayRunWhoseHintWasUsedEarnsNoTofu()
    {
        // The stored value 3 | 1 << 8 = 259 combines level 3 with bit 8, and AutoPlayHintOnLoad is
        // set before the scene loads.
        PlayerPrefs.SetInt("world_1_1_04_HintLevel", 3 | 1 << 8);
        g_TargetNumber.AutoPlayHintOnLoad = true;
        Play("world_1_1_04");
        level.target.ShowTofuCounter();
        // Three hits, five seconds and Next run the normal finish, yet TotalTofu must stay 0 and
        // the share button hidden.
        for (int i = 0; i < 3; i++) level.Hit(i);
        Host.Frame();
        level.target.timer = 5;
        level.target.ShowNextButton();
        Host.Frame();
        Host.Tap(level.target.NextLevelButton);
        Assert.True(level.target.Frame.active);
        Assert.Equal(0, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.True(SendToFacebookHidden());
    }

    private static bool SendToFacebookHidden() { return GameObject.Find("SendToFacebook").GetComponent<PackedSprite>().IsHidden(); }

    [Fact]
    public void AnIndicatorTellsWhetherTheAimMatchesItsHint()
    {
        PlayerPrefsSecure.SetInt("TotalTofu", 1000);
        Play("world_1_1_04");
        Choose(2);
        // world_1_1_04 in hints.csv: position 3.3, angle 44, power 0.64
        level.hints.Notify(3.3f, 44, 0.64f);
        Assert.True(Indicator(2).Matches());
        // Changing only the angle, from 44 to 60, breaks the match, while the indicator keeps the
        // hint's x of 3.3.
        level.hints.Notify(3.3f, 60, 0.64f);
        Assert.False(Indicator(2).Matches());
        Assert.Equal(3.3f, Indicator(2).transform.position.x, 3);
    }
}
