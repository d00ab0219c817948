/*
 * Checks level-select buttons in World_1_1_menu. LevelButton builds one LoadLevelButton with its
 * status sprite, bubble and loading object, runs one second, then returns it. Progress is seeded
 * through PlayerPrefsSecure vectors, read as unlocked flag, rank and score as in LevelTests, and
 * each tap is judged by which scene ends up loaded.
 */
using UnityEngine;
using Xunit;

public class LevelSelectTests : World
{
    private static LoadLevelButton LevelButton(string level, bool allwaysActive = false)
    {
        LoadLevelButton button = null;
        Scene("World_1_1_menu", () =>
        {
            Menu();
            button = Hit<LoadLevelButton>("Level", 0, 0);
            button.levelToLoad = level;
            button.AllwaysActive = allwaysActive;
            button.StatusObject = Sprite("Status", 0, 1);
            button.BubbleObject = Obj("Bubble", 0, 0, 1);
            button.LoadingLvl = Obj("Loading", 0, 0, 20);
        });
        // The asserts run only after a full second of frames.
        Host.RunFor(1);
        return button;
    }

    [Fact]
    public void AnUnlockedLevelShowsItsStarsAndLoads()
    {
        PlayerPrefs.SetString("Total_Last_Played", "World_1_1_menu");
        PlayerPrefsSecure.SetVector3("world_1_1_02", new Vector3(1, 3, 900));
        LoadLevelButton button = LevelButton("world_1_1_02");
        // Rank 3 in the saved vector shows as 3Star.
        Assert.Equal("3Star", Anim(button.StatusObject));
        Tap(button);
        Assert.Equal("world_1_1_02", Loaded);
        Assert.Equal("world_1_1_02", PlayerPrefs.GetString("FadeLevel"));
    }

    [Theory]
    [InlineData(0, "Tofu")]
    [InlineData(1, "1Star")]
    [InlineData(2, "2Star")]
    [InlineData(4, "Superstar")]
    public void TheSavedRankGivesTheStatus(int rank, string status)
    {
        PlayerPrefsSecure.SetVector3("world_2_1_05", new Vector3(1, rank, 100));
        Assert.Equal(status, Anim(LevelButton("world_2_1_05").StatusObject));
    }

    [Fact]
    public void ALockedLevelHidesItsBubbleAndIgnoresTaps()
    {
        // world_1_1_03 has no saved vector, so it is locked: its bubble is hidden, and a tap
        // leaves the menu loaded.
        LoadLevelButton button = LevelButton("world_1_1_03");
        Assert.Equal("Lock", Anim(button.StatusObject));
        Assert.False(button.BubbleObject.active);
        Tap(button);
        Host.Frame();
        Assert.Equal("World_1_1_menu", Loaded);
    }

    [Fact]
    public void TheFirstLevelOfALaterWorldOpensWhenTheSceneKeepsItActive()
    {
        // AllwaysActive opens world_2_1_01 even though no progress is saved for it.
        Tap(LevelButton("world_2_1_01", true));
        Assert.Equal("world_2_1_01", Loaded);
    }

    [Fact]
    public void TheFirstLevelGoesToTheTutorialWhenNothingWasPlayed()
    {
        // A first level saved with rank 0 and score 0 counts as never played, so the tap passes
        // through menu_memory and plays tutorial.mp4 once before the level loads.
        PlayerPrefsSecure.SetVector3("world_1_1_01", new Vector3(1, 0, 0));
        MemoryScene();
        Tap(LevelButton("world_1_1_01"));
        Assert.True(RunUntil(() => Loaded == "menu_memory", 5));
        Assert.Equal(new[] { "tutorial.mp4" }, Host.moviesPlayed);
        Assert.True(RunUntil(() => Loaded == "world_1_1_01", 2));
    }
}
