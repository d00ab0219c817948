/*
 * Drives the achievements manager inside the simulated menu scene. The tests check completion
 * counting, the popup that slides in under the main camera, the achievement that completes the
 * set, saving and reloading with a tampered save, and reporting to Game Center on iOS or OpenFeint
 * on Android. They also cover Facebook posts and the offline error popup. Most tests reach the
 * manager through the Manager property, which builds it on demand.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : World
{
    /// <summary>
    /// The bool test is false for a null manager and for a destroyed one alike, so either case
    /// rebuilds the menu scene. One frame is then run before the instance is returned.
    /// </summary>
    private AchievementsManager Manager
    {
        get
        {
            if (!AchievementsManager.instance)
            {
                Scene("menu_menu", () => { Menu(); Program.BuildManagers(); });
                Host.Frame();
            }
            return AchievementsManager.instance;
        }
    }

    [Fact]
    public void AnAchievementCompletesOnceAndItsPopupSlidesInThenGoes()
    {
        AchievementsManager a = Manager;
        // Completing the same achievement twice must still count once.
        a.SetAchievementCompleted(7);
        a.SetAchievementCompleted(7);
        Assert.Equal(1, a.GetCompletedAchievementsCount());
        Host.Frame();
        // The popup is found by its clone name and must be parented to the main camera.
        GameObject popup = GameObject.Find("AchievementPlane(Clone)");
        Assert.Equal("ach_07_HD", popup.renderer.material.mainTexture.name);
        Assert.Equal(Camera.main.transform, popup.transform.parent);
        float start = popup.transform.localPosition.y;
        // After one second it must have moved down from its starting height, and six seconds later
        // it must be gone.
        Host.RunFor(1);
        Assert.True(popup.transform.localPosition.y < start);
        Host.RunFor(6);
        // The overloaded == treats a destroyed object as null, so this passes once the popup is
        // destroyed.
        Assert.True(popup == null);
    }

    [Fact]
    public void TheFortyFifthAchievementCompletesTheLastOne()
    {
        AchievementsManager a = Manager;
        // Indices 0 to 45 except 2 make 45 completions. Achievement 2 must stay open before each
        // one and be complete after the last, which brings the count to 46.
        for (int i = 0; i < 46; i++)
        {
            if (i == 2) continue;
            Assert.False(a.IsAchievementCompleted(2));
            a.SetAchievementCompleted(i);
        }
        Assert.True(a.IsAchievementCompleted(2));
        Assert.Equal(46, a.GetCompletedAchievementsCount());
    }

    /// <summary>
    /// Destroys the manager's object and runs a frame. The static is then cleared so the next
    /// Manager call builds a fresh manager that has to load the saved state.
    /// </summary>
    private void Restart()
    {
        Object.Destroy(AchievementsManager.instance.gameObject);
        Host.Frame();
        AchievementsManager.instance = null;
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void TheSavedStateComesBackAndATamperedSaveDropsItsScores(bool tamper, int scoresReported)
    {
        // The network is unreachable while state is saved and becomes reachable only for the
        // rebuilt manager.
        Host.platform = RuntimePlatform.IPhonePlayer;
        Host.reachability = NetworkReachability.NotReachable;
        Manager.SetAchievementCompleted(3);
        Manager.UpdateLeaderboardScore(LEADERBOARDNAMES.SCORE, 1500);
        Manager.UnlockBonusPack(1);
        Manager.SaveState();
        // Rewriting the saved score from 1500 to 9999 must keep the achievement and bonus pack but
        // leave no score reported. An intact save reports exactly one.
        if (tamper) PlayerPrefs.SetString("AchievementsSav5", PlayerPrefs.GetString("AchievementsSav5").Replace("1500", "9999"));
        Restart();
        Host.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AchievementsManager a = Manager;
        Host.Run(5);
        Assert.True(a.IsAchievementCompleted(3));
        Assert.True(a.IsBonusPackUnlocked(1));
        Assert.Equal(scoresReported, Plugins.asked.FindAll(s => s.StartsWith("GameCenter.reportScore")).Count);
    }

    [Fact]
    public void OnIOSReportsGoToGameCenterOnceAndClear()
    {
        Host.platform = RuntimePlatform.IPhonePlayer;
        AchievementsManager a = Manager;
        // On iOS the player is expected to be authenticated as soon as the manager exists.
        Assert.True(GameCenterBinding.isPlayerAuthenticated());
        a.SetAchievementCompleted(7);
        a.UpdateLeaderboardScore(LEADERBOARDNAMES.JUJUBEES_SENT, 300);
        Host.Run(5);
        // Single, after five seconds of running, checks that each report is sent once and not sent
        // again.
        Assert.Single(Plugins.asked.FindAll(s => s.StartsWith("GameCenter.reportAchievement") && s.EndsWith("ach_07 100")));
        Assert.Single(Plugins.asked.FindAll(s => s.StartsWith("GameCenter.reportScore") && s.EndsWith(" 300")));
    }

    [Fact]
    public void OnAndroidReportsGoToOpenFeintOnceTheUserIsSignedIn()
    {
        Host.platform = RuntimePlatform.Android;
        AchievementsManager a = Manager;
        a.SetAchievementCompleted(7);
        // For the first two seconds nothing is submitted and the achievements view refuses to
        // open. By four seconds the submission is there and the view opens.
        Host.Run(2);
        Assert.DoesNotContain(Plugins.asked, s => s.StartsWith("OpenFeint.Submit"));
        Assert.False(a.ViewAchievements());
        Host.Run(2);
        // The OpenFeint identifiers 1100007 and 713237 are taken as they stand.
        Assert.Contains("OpenFeint.SubmitAchievement 1100007", Plugins.asked);
        Assert.True(a.ViewAchievements());
        Assert.Contains("OpenFeint.LaunchAchievements", Plugins.asked);
        a.UpdateLeaderboardScore(LEADERBOARDNAMES.SCORE, 800);
        Host.Run(2);
        Assert.Contains("OpenFeint.SubmitScore 713237 800", Plugins.asked);
    }

    [Fact]
    public void SharedHighScoresCountForTheSocialAchievements()
    {
        Host.platform = RuntimePlatform.IPhonePlayer;
        AchievementsManager a = Manager;
        Assert.True(a.LoginFacebook());
        Assert.True(a.IsFacebookLoggedIn());
        Assert.True(SelrivoBase.IsRegisteredWithSelrivoBase());
        // The first high-score post completes achievement 18.
        a.PostScoreInfoToFacebook("New High Score!");
        Assert.True(a.IsAchievementCompleted(18));
        a.PostScoreInfoToFacebook("New High Score!");
        // Achievement 19 needs a third post; two are not enough.
        Assert.False(a.IsAchievementCompleted(19));
        a.PostScoreInfoToFacebook("New High Score!");
        Assert.True(a.IsAchievementCompleted(19));
        // After three high-score posts and one post of the other kind, the stored SocialPosts
        // count is 3.
        a.PostSwarmCommitInfoToFacebook(500);
        Assert.Equal(3, PlayerPrefs.GetInt("SocialPosts"));
    }

    [Fact]
    public void ViewingOfflineTellsOfTheMissingConnection()
    {
        Host.platform = RuntimePlatform.IPhonePlayer;
        Host.reachability = NetworkReachability.NotReachable;
        // The popup is built so the offline failure has somewhere to show its title.
        Scene("menu_menu", () => { Menu(); Program.BuildPopup(); Program.BuildManagers(); });
        Host.Frame();
        Assert.False(AchievementsManager.instance.ViewLeaderboards());
        Assert.Equal("Connection Error!", GameObject.Find("TitleText").GetComponent<TextMesh>().text);
    }
}
