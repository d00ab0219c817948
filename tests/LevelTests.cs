/*
 * Plays levels end to end on built scenes. Play builds a level from the target flags and shows the
 * tofu counter, Hit sends trigger messages, and Finish sets the timer, shows Next and taps it to
 * open the results frame. Each test that finishes a level hits the targets, runs one frame and
 * then calls Finish. Results are read from the Score_Manager counters, the mark's animation name
 * and the saved PlayerPrefs and PlayerPrefsSecure keys.
 */
using UnityEngine;
using Xunit;

public class LevelTests : World
{
    private Level level;
    private g_TargetNumber T { get { return level.target; } }

    private void Play(string name, params bool[] fat)
    {
        Scene(name, () => level = Level.Build(fat));
        Host.Frame();
        T.ShowTofuCounter();
    }

    // The controller's part at the end of a throw: the time taken, then the Next button.
    private void Finish(float seconds)
    {
        T.timer = seconds;
        T.ShowNextButton();
        Host.Frame();
        Host.Tap(T.NextLevelButton);
    }

    [Fact]
    public void PlayingALevelToItsTargetSavesTheResultAndGoesOn()
    {
        Play("world_1_1_01", false, false, false, false);
        // world_1_1_01 has a 10 second limit and a target of 3 hits, and its next level is
        // world_1_1_02.
        Assert.Equal((10f, 1, 3, "world_1_1_02", 1, 1, 7), (T.TimeLimit, T.level_number, T.targetNumber, T.NextLevelName, T.WorldNumber, T.WorldLevel, T.AwesomeNumber));
        // Target 1 is hit twice, yet the counter expects 3, so a repeat hit on the same target
        // adds nothing.
        level.Hit(0); level.Hit(1); level.Hit(1); level.Hit(2);
        Host.Frame();
        Assert.Equal(3, T.LocalTofuCounter);
        Quaternion spin = level.tofus[0].transform.rotation;
        // The rotation must stay a unit quaternion, with a squared length of 1 to three decimals,
        // while its z angle becomes nonzero.
        Assert.Equal(1, spin.x * spin.x + spin.y * spin.y + spin.z * spin.z + spin.w * spin.w, 3);
        Assert.NotEqual(0, spin.eulerAngles.z);
        Assert.True(T.LevelDone.active);
        Finish(6.5f);
        Assert.True(T.Frame.active);
        // The scores work out to 200 per tofu and 100 per second left: 3 * 200 = 600, (10 - 6.5) *
        // 100 = 350, 950 in all.
        Assert.Equal((600, 350), (T.tofu_score.score, T.time_score.score));
        Assert.Equal(950, T.points_score.score);
        Assert.Equal("1", Anim(T.MarkObject));
        Assert.False(T.NewHighScore.IsHidden());
        // The level is saved as unlocked 1, rank 1 and score 950, and the next level is unlocked
        // by its x of 1.
        Assert.Equal(new Vector3(1, 1, 950), PlayerPrefsSecure.GetVector3("world_1_1_01"));
        Assert.Equal(950, PlayerPrefsSecure.GetInt("TotalScore"));
        Assert.Equal(3, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.Equal(1, PlayerPrefsSecure.GetVector3("world_1_1_02").x);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("World_1_1_Complete"), PlayerPrefs.GetInt("World_1_1_CompleteSum")));
        Host.Tap(T.OkButton);
        Assert.True(RunUntil(() => Loaded == "world_1_1_02", 5));
        Assert.Equal("World_1_1_menu", PlayerPrefs.GetString("Total_Last_Played"));
    }

    [Fact]
    public void DoubleTargetsDoubleTheRunningMultiplierAndThreeInARowCompleteAnAchievement()
    {
        Play("world_1_1_01", true, true, true, false);
        level.Hit(0);
        // Each fat hit raises the multiplier, from 2 after the first to 6 after the second, and
        // three in a row complete achievement 5.
        Assert.Equal(2, T.MultiTofuCounter);
        level.Hit(1);
        Assert.Equal(6, T.MultiTofuCounter);
        Assert.Equal(2, T.LocalFatTofuCounter);
        Assert.False(AchievementsManager.instance.IsAchievementCompleted(5));
        level.Hit(2);
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(5));
        Assert.True(SceneManager.instance.m_Pitch > 1);
        Host.Frame();
        Finish(9);
        Assert.Equal(3 - 3 + 15, PlayerPrefsSecure.GetInt("TotalTofu"));
    }

    [Theory]
    [InlineData(new[] { false, false, false, false, false }, 4, "2", 2)]
    [InlineData(new[] { false, false, false, false }, 4, "3", 3)]
    [InlineData(new[] { true, true, false, false }, 3, "4", 4)]
    public void TheRankFollowsTheHits(bool[] fat, int hits, string mark, int rank)
    {
        Play("world_1_1_01", fat);
        for (int i = 0; i < hits; i++) level.Hit(i);
        Host.Frame();
        Finish(10);
        Assert.Equal(mark, Anim(T.MarkObject));
        Assert.Equal(rank, PlayerPrefsSecure.GetVector3("world_1_1_01").y);
        Assert.Equal(rank, PlayerPrefs.GetInt("World_1_1_CompleteSum"));
    }

    [Fact]
    public void ShortOfTheTargetNothingIsSavedAndTheFrameReloadsTheLevel()
    {
        Play("world_1_1_05", false, false, false, false);
        // One hit falls short of world_1_1_05's target, so no OK button is shown, the mark is 0
        // and nothing is saved.
        level.Hit(0);
        Host.Frame();
        Finish(4);
        Assert.Equal("0", Anim(T.MarkObject));
        Assert.False(T.OkButton.active);
        Assert.Equal(0, PlayerPrefsSecure.GetVector3("world_1_1_05").x);
        Assert.Equal(0, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.False(PlayerPrefs.HasKey("World_1_1_Complete"));
        g_TargetNumber old = T;
        Host.Tap(T.Frame);
        Assert.True(RunUntil(() => !old, 5));
        Assert.Equal("world_1_1_05", Loaded);
    }

    [Fact]
    public void AScenesResultIsSavedOnce()
    {
        Play("world_1_1_01", false, false, false);
        for (int i = 0; i < 3; i++) level.Hit(i);
        Host.Frame();
        Finish(5);
        // Hiding and reshowing the frame must not save again, so the totals stay at one run's 3
        // tofu and 1100 points.
        T.HideFrame();
        T.ShowFrame();
        Assert.Equal(3, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.Equal(1, PlayerPrefs.GetInt("World_1_1_Complete"));
        Assert.Equal(1100, PlayerPrefsSecure.GetInt("TotalScore"));
    }

    [Fact]
    public void ABetterScoreAddsOnlyTheGainAndAWorseOneShowsNoBanner()
    {
        // The seeded 700 is beaten by 600 + 500 = 1100, so TotalScore gains only the 400
        // difference.
        PlayerPrefsSecure.SetVector3("world_1_1_01", new Vector3(1, 1, 700));
        PlayerPrefsSecure.SetInt("TotalScore", 700);
        Play("world_1_1_01", false, false, false);
        for (int i = 0; i < 3; i++) level.Hit(i);
        Host.Frame();
        Finish(5);
        Assert.Equal(1100, PlayerPrefsSecure.GetVector3("world_1_1_01").z);
        Assert.Equal(1100, PlayerPrefsSecure.GetInt("TotalScore"));
        Assert.False(T.NewHighScore.IsHidden());

        Play("world_1_1_01", false, false, false);
        for (int i = 0; i < 3; i++) level.Hit(i);
        Host.Frame();
        // Finish(9) scores 600 + 100 = 700, below the saved 1100, so the banner stays hidden and
        // nothing changes.
        Finish(9);
        Assert.True(T.NewHighScore.IsHidden());
        Assert.Equal(1100, PlayerPrefsSecure.GetVector3("world_1_1_01").z);
        Assert.Equal(1100, PlayerPrefsSecure.GetInt("TotalScore"));
    }

    [Fact]
    public void EveryTenthLevelGoesToItsInstructionSceneAndAWorldsLastToItsGate()
    {
        Play("world_1_1_10", false, false, false, false, false, false, false);
        for (int i = 0; i < 7; i++) level.Hit(i);
        Host.Frame();
        Finish(5);
        Host.Tap(T.OkButton);
        Assert.Equal("inst_1", Loaded);
        Assert.Equal("world_1_2_01", PlayerPrefs.GetString("Total_Level"));
        // A CompleteSum of 25 for group 1_2 is seeded before world_1_3_10 is played, and after
        // that level OK stores world_2_menu as Total_Level.
        PlayerPrefs.SetInt("World_1_2_CompleteSum", 25);
        Play("world_1_3_10", new bool[9]);
        for (int i = 0; i < 9; i++) level.Hit(i);
        Host.Frame();
        Finish(5);
        // inst_3 is registered with a Back button, so the instruction scene has something to tap,
        // and Back ends on world_2_menu_alt.
        Host.Levels["inst_3"] = () => { Menu(); Hit<button_back_to_tofu>("Back", 0, 0); };
        Host.Tap(T.OkButton);
        Assert.Equal("world_2_menu", PlayerPrefs.GetString("Total_Level"));
        Host.Frame();
        Host.Tap(GameObject.Find("Back"));
        Assert.True(RunUntil(() => Loaded == "world_2_menu_alt", 5));
    }

    [Fact]
    public void RetryReloadsAndMenuGoesToTheGroupMenu()
    {
        Play("world_2_1_03", false, false, false, false);
        // The Retry button is shown and a frame is run before it is tapped.
        T.ShowRetryButton();
        Host.Frame();
        g_TargetNumber old = T;
        Host.Tap(T.RetryButton);
        Assert.True(RunUntil(() => !old, 5));
        Assert.Equal("world_2_1_03", Loaded);
        Host.Frame();
        T.ShowBackToMenu();
        Host.Frame();
        Host.Tap(T.BackToMenu);
        Assert.Equal("world_2_1_menu", Loaded);
    }

    [Theory]
    [InlineData(18, -1)]
    [InlineData(19, 11)]
    [InlineData(49, 12)]
    [InlineData(99, 13)]
    public void RetriesCompleteAchievementsAtExactCounts(int retriesSoFar, int achievement)
    {
        // The saved retry level differs from the one played. Play still raises the count by one,
        // and the cases trace 19 to none, 20 to achievement 11, 50 to 12 and 100 to 13.
        PlayerPrefs.SetString("SavedRetryLevel", "world_1_1_02");
        PlayerPrefs.SetInt("SavedRetryCount", retriesSoFar);
        Play("world_1_1_01");
        Assert.Equal(retriesSoFar + 1, PlayerPrefs.GetInt("SavedRetryCount"));
        for (int a = 11; a <= 13; a++) Assert.Equal(a == achievement, AchievementsManager.instance.IsAchievementCompleted(a));
    }
}
