/*
 * Runs the credits scene with three graphics, an eye graphic and a tappable eye, and checks
 * several behaviours. The text scrolls to its end, completing achievement 32 once, and tapping the
 * eye completes achievement 8 only while the first graphic shows. The intro scene must fade into
 * the credits, and the back button must return to the level stored in prefs.
 */
using UnityEngine;
using Xunit;

public class CreditsTests : World
{
    private CreditsLogic logic;

    private void Credits()
    {
        Scene("menu_credits", () =>
        {
            Menu();
            Program.BuildManagers();
            logic = Obj("Credits").AddComponent<CreditsLogic>();
            logic.graph1 = Sprite("Graph1", -3, 0);
            logic.graph2 = Sprite("Graph2", -1, 0);
            logic.graph3 = Sprite("Graph3", 1, 0);
            logic.graphEye = Sprite("GraphEye", 3, 0);
            logic.credits = Obj("CreditsText");
            logic.credits_website = Obj("Website");
            logic.eye = Obj("Eye", 3, 3);
            // The box collider gives taps on the eye something to hit.
            logic.eye.AddComponent<BoxCollider>();
        });
    }

    [Fact]
    public void TheCreditsScrollAndCompleteTheirAchievementOnce()
    {
        Credits();
        // 57 seconds is not enough for achievement 32 and 59 is. By then the website line sits
        // between 25 and 27.
        Host.RunFor(57, 0.5f);
        Assert.False(AchievementsManager.instance.IsAchievementCompleted(32));
        Host.RunFor(2, 0.5f);
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(32));
        Assert.InRange(logic.credits_website.transform.position.y, 25f, 27f);
        float top = logic.credits.transform.position.y;
        int count = AchievementsManager.instance.GetCompletedAchievementsCount();
        // Five more seconds must move the text no further and complete nothing else.
        Host.RunFor(5, 0.5f);
        Assert.Equal(top, logic.credits.transform.position.y);
        Assert.Equal(count, AchievementsManager.instance.GetCompletedAchievementsCount());
    }

    [Fact]
    public void TappingTheEyeWhileTheFirstGraphicShowsCompletesItsAchievement()
    {
        Credits();
        // A tap at the start, while the first graphic shows, hides the eye graphic and completes
        // achievement 8.
        Host.Tap(logic.eye);
        Assert.True(logic.graphEye.IsHidden());
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(8));
    }

    [Fact]
    public void TheEyeIsIgnoredWhileAnotherGraphicShows()
    {
        Credits();
        // By 3.3 seconds another graphic shows, so the same tap must complete nothing.
        Host.RunFor(3.3f);
        Host.Tap(logic.eye);
        Assert.False(AchievementsManager.instance.IsAchievementCompleted(8));
    }

    [Fact]
    public void IntroToCreditsFadesToTheCredits()
    {
        Scene("menu_fake", () => { Menu(); Obj("Intro").AddComponent<IntroToCredits>(); });
        Assert.True(RunUntil(() => Loaded == "menu_credits", 5));
    }

    [Fact]
    public void TheCreditsBackButtonReturnsWhereTheCreditsWereOpened()
    {
        // The back button must load the level saved under Total_Credits_Level.
        PlayerPrefs.SetString("Total_Credits_Level", "menu_options");
        Scene("menu_credits", () => { Menu(); Hit<button_back_credits>("Back", 4, 4); });
        Host.Tap(GameObject.Find("Back"));
        Assert.Equal("menu_options", Loaded);
    }
}
