/*
 * Tests the registration, Facebook, follow-up and app-rating code. Registration builds an options
 * scene whose Register button points at the given level. Pages and rating dialogs are seen only as
 * strings recorded in Plugins.asked, which the RatingDialogs property counts. The platform, screen
 * width and reachability are set on Host before the scene is built, because the expected requests
 * depend on them.
 */
using UnityEngine;
using Xunit;

public class SocialTests : World
{
    private static string Text { get { return GameObject.Find("Text").GetComponent<TextMesh>().text; } }

    /// <summary>
    /// The level may be null, which the warning test relies on.
    /// </summary>
    private static void Registration(string level)
    {
        Scene("menu_options", () =>
        {
            Menu(); Program.BuildPopup(); Program.BuildManagers();
            TapButton("Register", -5, 0).gameObject.AddComponent<button_enter_registration_screen>().LevelName = level;
        });
        Host.Frame();
    }

    [Fact]
    public void TheRegistrationButtonOpensItsLevelForANewPlayer()
    {
        Registration("menu_register");
        Host.Tap(GameObject.Find("Register"));
        // A new player's level loads after a delay rather than on the tap.
        Assert.True(RunUntil(() => Loaded == "menu_register", 5));
    }

    [Fact]
    public void RegistrationIsRefusedOfflineOrWhenAlreadyRegistered()
    {
        Registration("menu_register");
        // With communication off, the tap shows a refusal popup. HidePopup clears it so the next
        // tap can show its own popup.
        SelrivoBase.EnableSelrivoBaseCommunication(false);
        Host.Tap(GameObject.Find("Register"));
        Assert.StartsWith("Sorry, Registration Server Cannot be", Text);
        PopupMgr.HidePopup();
        SelrivoBase.EnableSelrivoBaseCommunication(true);
        // A Facebook login counts as already registered, so the level stays menu_options.
        SelrivoBase.SetFacebookLogin("token");
        Host.Tap(GameObject.Find("Register"));
        Assert.Equal("It appears that you have already registered!", Text);
        Assert.Equal("menu_options", Loaded);
    }

    [Fact]
    public void RegistrationWithNoLevelOnlyWarns()
    {
        Registration(null);
        Host.Tap(GameObject.Find("Register"));
        Host.Frame();
        Assert.Contains("Warning: No LevelName specified for button.", Host.log);
        Assert.Equal("menu_options", Loaded);
    }

    [Fact]
    public void TheFacebookButtonSignsInAndOut()
    {
        Host.platform = RuntimePlatform.Android;
        button_facebook button = null;
        Scene("menu_options", () => { Menu(); Program.BuildManagers(); button = Hit<button_facebook>("Facebook", -5, 0); });
        Host.Frame();
        // The sprite shows In_Unpush while signed out and Out_Unpush while signed in, with each
        // change seen only after a frame.
        Assert.Equal("In_Unpush", Anim(button));
        Tap(button);
        // Signing in also registers the player with SelrivoBase.
        Assert.True(AchievementsManager.instance.IsFacebookLoggedIn());
        Assert.True(SelrivoBase.IsRegisteredWithSelrivoBase());
        Host.Frame();
        Assert.Equal("Out_Unpush", Anim(button));
        Tap(button);
        Assert.False(AchievementsManager.instance.IsFacebookLoggedIn());
        Host.Frame();
        Assert.Equal("In_Unpush", Anim(button));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 480, "facebook", "OpenPageInWebView http://www.facebook.com/ExampleGamePage 0")]
    [InlineData(RuntimePlatform.IPhonePlayer, 1024, "twitter", "OpenPageInWebView http://twitter.com/#!/ExampleGamePage 1")]
    [InlineData(RuntimePlatform.IPhonePlayer, 480, "more", "OpenPageInWebView http://www.games.example/ios 0")]
    [InlineData(RuntimePlatform.Android, 480, "more", "OpenPageInWebView https://market.android.com/developer?pub=Example+Publisher&start=0&num=12 0")]
    public void FollowUpButtonsOpenTheirPageInTheWebView(RuntimePlatform platform, int width, string kind, string opened)
    {
        // The platform and width choose the page and the trailing flag. In these rows the flag is
        // 1 only for the 1024-wide screen.
        Host.platform = platform;
        Host.screenWidth = width;
        Scene("menu_options", () =>
        {
            Menu();
            button_followup_social b = TapButton("Follow", -5, 0).gameObject.AddComponent<button_followup_social>();
            b.isFacebookButton = kind == "facebook";
            b.isTwitterButton = kind == "twitter";
            b.isMoreGamesButton = kind == "more";
        });
        Host.Frame();
        Host.Tap(GameObject.Find("Follow"));
        // Exactly one web-view request is made, and it must match the whole expected string.
        Assert.Equal(new[] { opened }, Plugins.asked.FindAll(a => a.StartsWith("OpenPageInWebView")));
    }

    [Fact]
    public void FollowingUpOfflineTellsOfTheMissingConnection()
    {
        // With no network, the tap shows the connection error popup and requests no page.
        Host.reachability = NetworkReachability.NotReachable;
        Scene("menu_options", () =>
        {
            Menu(); Program.BuildPopup(); Program.BuildManagers();
            TapButton("Follow", -5, 0).gameObject.AddComponent<button_followup_social>().isFacebookButton = true;
        });
        Host.Frame();
        Host.Tap(GameObject.Find("Follow"));
        Assert.Equal("Connection Error!", GameObject.Find("TitleText").GetComponent<TextMesh>().text);
        Assert.DoesNotContain(Plugins.asked, a => a.StartsWith("OpenPageInWebView"));
    }

    private static int RatingDialogs { get { return Plugins.asked.FindAll(a => a.StartsWith("ShowAppRatingDialog")).Count; } }

    [Fact]
    public void TheRatingPromptWaitsItsTimeThenShowsOnce()
    {
        Host.platform = RuntimePlatform.Android;
        // The first call only schedules a later prompt and shows nothing.
        AppRating.DisplayDialogIfAppropriate();
        Assert.Equal(0, RatingDialogs);
        int next = PlayerPrefs.GetInt("RateApp_NextTimeToAsk");
        // The next ask time is secondsToInitialDisplay from now, with up to 5 seconds of slack for
        // the clock moving on.
        Assert.InRange(next - (int)Utils.GetTimeStamp(), AppRating.secondsToInitialDisplay - 5, AppRating.secondsToInitialDisplay);
        // Moving the stored time back by that delay makes the prompt due at once.
        PlayerPrefs.SetInt("RateApp_NextTimeToAsk", next - AppRating.secondsToInitialDisplay);
        AppRating.DisplayDialogIfAppropriate();
        Assert.Equal(1, RatingDialogs);
        Assert.Contains("ShowAppRatingDialog market://details?id=", Plugins.asked[Plugins.asked.Count - 1]);
        // Showing the prompt stores the current build version.
        Assert.Equal(BjjSystemUtils.GetBuildVersion(), PlayerPrefs.GetString("RateApp_LastBuildVersion"));
        // Even when due again, the prompt stays hidden for the same build until the last answer is
        // RemindLater.
        PlayerPrefs.SetInt("RateApp_NextTimeToAsk", 1);
        AppRating.DisplayDialogIfAppropriate();
        Assert.Equal(1, RatingDialogs);
        BjjSystemUtils.lastResponse = BjjSystemUtils.AppRatingResponse.RemindLater;
        AppRating.DisplayDialogIfAppropriate();
        Assert.Equal(2, RatingDialogs);
    }

    [Fact]
    public void AnAlreadyRatedAnswerNeverShowsThePromptAgain()
    {
        Host.platform = RuntimePlatform.IPhonePlayer;
        // An AlreadyRatedApp answer keeps the prompt from showing even though the ask time is long
        // past.
        BjjSystemUtils.lastResponse = BjjSystemUtils.AppRatingResponse.AlreadyRatedApp;
        PlayerPrefs.SetInt("RateApp_NextTimeToAsk", 1);
        AppRating.DisplayDialogIfAppropriate();
        Assert.Equal(0, RatingDialogs);
    }
}
