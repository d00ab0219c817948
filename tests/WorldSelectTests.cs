/*
 * Checks the world-select buttons: each test writes progress into PlayerPrefs, builds a small menu
 * level through World's Scene and Hit helpers, then taps a button and runs frames until the
 * expected level loads. The prefs are written before the scene is built, so the first frame
 * already sees them.
 */
using UnityEngine;
using Xunit;

public class WorldSelectTests : World
{
    /// <summary>
    /// Builds "world_1_menu" with one group button wired to its number and status sprites; for (1,
    /// 2) the level to load is "World_1_2_menu".
    /// </summary>
    private static LoadLevelButtonWorldSelect GroupButton(int world, int group)
    {
        // Stays null until Scene runs the build lambda during LoadLevel.
        LoadLevelButtonWorldSelect button = null;
        Scene("world_1_menu", () =>
        {
            Menu();
            button = Hit<LoadLevelButtonWorldSelect>("Group", 0, 0);
            button.WorldNumber = world;
            button.WorldLevel = group;
            button.levelToLoad = "World_" + world + "_" + group + "_menu";
            button.NumberObject = Sprite("Number", 0, 1);
            button.StatusObject = Sprite("Status", 1, 1);
        });
        // Runs the host on a little longer so the status and number anims are set before the
        // asserts read them.
        Host.RunFor(1);
        return button;
    }

    [Fact]
    public void AGroupShowsItsTierAndCountAndLoads()
    {
        // A Complete count of 7 shows as the number anim "7", and a sum of 25 falls in the "2star"
        // tier.
        PlayerPrefs.SetInt("World_1_2_Complete", 7);
        PlayerPrefs.SetInt("World_1_2_CompleteSum", 25);
        LoadLevelButtonWorldSelect button = GroupButton(1, 2);
        Assert.Equal("2star", Anim(button.StatusObject));
        Assert.Equal("7", Anim(button.NumberObject));
        Tap(button);
        Assert.True(RunUntil(() => Loaded == "World_1_2_menu", 5));
    }

    /// <summary>
    /// Each case is a tier edge: 9 and 10 split tofu from 1star, and 39 and 40 split 3star from
    /// superstar.
    /// </summary>
    [Theory]
    [InlineData(9, "tofu")]
    [InlineData(10, "1star")]
    [InlineData(39, "3star")]
    [InlineData(40, "superstar")]
    public void TheStarSumGivesTheTier(int sum, string tier)
    {
        PlayerPrefs.SetInt("World_2_1_CompleteSum", sum);
        Assert.Equal(tier, Anim(GroupButton(2, 1).StatusObject));
    }

    [Theory]
    [InlineData(9, "Lock", "world_1_menu")]
    [InlineData(10, "tofu", "World_1_3_menu")]
    public void AnEmptyGroupOpensOnlyWhenThePreviousGroupIsComplete(int previousComplete, string status, string loaded)
    {
        // Group 3 looks at group 2's Complete count: 9 keeps it locked, and 10 opens it.
        PlayerPrefs.SetInt("World_1_2_Complete", previousComplete);
        LoadLevelButtonWorldSelect button = GroupButton(1, 3);
        Assert.Equal(status, Anim(button.StatusObject));
        Tap(button);
        // The result isn't asserted, because a locked group never leaves "world_1_menu".
        RunUntil(() => Loaded != "world_1_menu", 5);
        Assert.Equal(loaded, Loaded);
    }

    /// <summary>
    /// Puts the remainder on group 1, so 74 gives 26, 24 and 24.
    /// </summary>
    private static void SetSums(int world, int total)
    {
        for (int group = 1; group <= 3; group++) PlayerPrefs.SetInt("World_" + world + "_" + group + "_CompleteSum", total / 3 + (group == 1 ? total % 3 : 0));
    }

    /// <summary>
    /// World 2's cases fit a combined total across both worlds: 75+74=149 goes to alt, and
    /// 80+70=150 opens.
    /// </summary>
    [Theory]
    [InlineData(1, 74, 0, "world_2_menu_alt")]
    [InlineData(1, 75, 0, "world_2_menu")]
    [InlineData(2, 75, 74, "world_3_menu_alt")]
    [InlineData(2, 80, 70, "world_3_menu")]
    public void ChangeWorldNeedsEnoughStars(int worldNumber, int world1Stars, int world2Stars, string loaded)
    {
        SetSums(1, world1Stars);
        SetSums(2, world2Stars);
        button_change_world button = null;
        Scene("world_1_menu", () => { Menu(); button = Hit<button_change_world>("Change", 0, 0); button.WorldNumber = worldNumber; });
        Tap(button);
        Assert.True(RunUntil(() => Loaded == loaded, 5));
    }

    [Theory]
    [InlineData(74, "world_2_menu_alt")]
    [InlineData(75, "world_2_1_menu")]
    public void ChangeLittleWorldShowsAfterNineLevelsAndNeedsEnoughStars(int stars, string loaded)
    {
        SetSums(1, stars);
        // Nine completed levels show the button; with 74 stars a tap goes to "world_2_menu_alt"
        // instead of levelToLoad.
        PlayerPrefs.SetInt("World_1_3_Complete", 9);
        button_change_little_world button = null;
        Scene("World_1_3_menu", () =>
        {
            Menu();
            button = Hit<button_change_little_world>("Next", 0, 0);
            button.levelToCheck = "World_1_3_Complete";
            button.levelToLoad = "world_2_1_menu";
        });
        Assert.True(button.gameObject.active);
        Tap(button);
        Assert.True(RunUntil(() => Loaded == loaded, 5));
    }

    [Fact]
    public void ChangeLittleWorldStaysHiddenBeforeNineLevels()
    {
        PlayerPrefs.SetInt("World_1_3_Complete", 8);
        button_change_little_world button = null;
        Scene("World_1_3_menu", () => { Menu(); button = Hit<button_change_little_world>("Next", 0, 0); button.levelToCheck = "World_1_3_Complete"; });
        Assert.False(button.gameObject.active);
    }

    [Theory]
    [InlineData(false, 149, "world_3_menu_alt")]
    [InlineData(false, 150, "world_3_menu")]
    [InlineData(true, 149, "world_3_menu_alt")]
    [InlineData(true, 150, "world_3_menu")]
    public void BackToTheWorldMenuNeedsEnoughStars(bool backTo, int stars, string loaded)
    {
        // World 2 gets stars-75, so the totals are 149 and 150; both back-button types must agree.
        SetSums(1, 75);
        SetSums(2, stars - 75);
        PlayerPrefs.SetString("Total_Level", "world_3_menu");
        Scene("World_3_1_menu", () =>
        {
            Menu();
            if (backTo) Hit<button_back_to_tofu>("Back", 0, 0); else Hit<button_back_tofu>("Back", 0, 0);
        });
        // Found by name because Hit's return value isn't kept.
        Host.Tap(GameObject.Find("Back"));
        Assert.True(RunUntil(() => Loaded == loaded, 5));
    }
}
