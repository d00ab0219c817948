// Stand-ins for the native platform plug-ins and services (Game Center, OpenFeint, Facebook, Twitter,
// Flurry, the system-utils plug-in). Nothing here reaches a real service: each records what it was
// asked (readable by the host) and answers as a signed-in, working service would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>What the plug-in stand-ins were asked, in order, and their reset for a fresh player.</summary>
public static class Plugins
{
    public static readonly List<string> asked = new List<string>();

    internal static void Ask(string what) { asked.Add(what); }

    public static void Reset()
    {
        asked.Clear();
        GameCenterBinding.authenticated = false;
        OpenFeintFacade.initialized = OpenFeintFacade.loggedIn = false;
        FacebookBinding.loggedIn = FacebookAndroid.loggedIn = TwitterBinding.loggedIn = false;
        Flurry.initialized = false;
        BjjSystemUtils.lastResponse = BjjSystemUtils.AppRatingResponse.None;
        SelrivoBase.Reset();
        foreach (Type t in new[] { typeof(GameCenterManager), typeof(SocialNetworkingManager), typeof(FacebookAndroidManager),
                                   typeof(IABAndroidManager), typeof(StoreKitManager) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
    }
}

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public static class GameCenterBinding
{
    internal static bool authenticated;
    public static bool isGameCenterAvailable() { return Application.platform == RuntimePlatform.IPhonePlayer; }
    /// <summary>
    /// Sign-in is decided at once, with no dialog, and succeeds only on the iPhone platform. Game
    /// Center signs the player in asynchronously and can fail.
    /// </summary>
    public static void authenticateLocalPlayer() { Plugins.Ask("GameCenter.authenticateLocalPlayer"); authenticated = isGameCenterAvailable(); }
    public static bool isPlayerAuthenticated() { return authenticated; }

    public static void reportAchievement(string identifier, float percentComplete)
    {
        Plugins.Ask("GameCenter.reportAchievement " + identifier + " " + percentComplete);
        // The finished event fires at once and the failed events never fire. Game Center reports
        // only after reaching its server, and it can fail.
        GameCenterManager.AchievementReported();
    }

    public static void reportScore(long score, string leaderboardId)
    {
        Plugins.Ask("GameCenter.reportScore " + leaderboardId + " " + score);
        GameCenterManager.ScoreReported();
    }

    public static void showAchievements() { Plugins.Ask("GameCenter.showAchievements"); }
    public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) { Plugins.Ask("GameCenter.showLeaderboard " + timeScope); }
}

public static class GameCenterManager
{
    public static event Action reportAchievementFinished;
    public static event Action<string> reportAchievementFailed;
    public static event Action reportScoreFinished;
    public static event Action<string> reportScoreFailed;

    internal static void AchievementReported() { reportAchievementFinished?.Invoke(); }
    internal static void ScoreReported() { reportScoreFinished?.Invoke(); }
}

public class OpenFeintFacade
{
    internal static bool initialized, loggedIn;
    public OpenFeintFacade() { }
    public bool isInitialized() { return initialized; }

    /// <summary>Initialising signs the user in.</summary>
    public void Init(string gameName, string gameKey, string gameSecret, string gameId, int flags)
    {
        Plugins.Ask("OpenFeint.Init " + gameName);
        initialized = loggedIn = true;
    }

    public bool isUserLoggedIn() { return loggedIn; }
    public void SubmitAchievement(int achievementId) { Plugins.Ask("OpenFeint.SubmitAchievement " + achievementId); }
    public void SubmitScore(string leaderboardId, int score) { Plugins.Ask("OpenFeint.SubmitScore " + leaderboardId + " " + score); }
    public void LaunchAchievements() { Plugins.Ask("OpenFeint.LaunchAchievements"); }
    public void LaunchLeaderboards() { Plugins.Ask("OpenFeint.LaunchLeaderboards"); }
}

/// <summary>Facebook on iOS.</summary>
public static class FacebookBinding
{
    internal static bool loggedIn;
    public static void init(string applicationId) { Plugins.Ask("Facebook.init"); }
    public static bool isLoggedIn() { return loggedIn; }
    public static void logout() { Plugins.Ask("Facebook.logout"); loggedIn = false; }
    /// <summary>
    /// A fixed token while signed in, not a real session.
    /// </summary>
    public static string getFacebookAccessToken() { return loggedIn ? "facebook-session" : null; }

    public static void loginWithRequestedPermissions(string[] permissions)
    {
        Plugins.Ask("Facebook.login " + string.Join(",", permissions));
        // Login succeeds at once, with no dialog and whatever permissions are asked. Facebook
        // shows a login that the user can refuse.
        loggedIn = true;
        SocialNetworkingManager.LoggedIn();
    }

    public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
    {
        Plugins.Ask("Facebook.postDialog " + caption + " " + linkToImage);
        // The dialog reports completion at once, and nothing is posted anywhere.
        SocialNetworkingManager.Posted();
    }

    public static void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption)
    {
        Plugins.Ask("Facebook.post " + message);
        SocialNetworkingManager.Posted();
    }
}

public static class SocialNetworkingManager
{
    public static event Action facebookDialogCompleted;
    public static event Action facebookLogin;

    internal static void LoggedIn() { facebookLogin?.Invoke(); }
    internal static void Posted() { facebookDialogCompleted?.Invoke(); }
}

/// <summary>Facebook on Android.</summary>
public static class FacebookAndroid
{
    internal static bool loggedIn;
    public static void init(string appId) { Plugins.Ask("FacebookAndroid.init"); }
    public static bool isSessionValid() { return loggedIn; }
    public static void logout() { Plugins.Ask("FacebookAndroid.logout"); loggedIn = false; }
    public static string getSessionToken() { return loggedIn ? "facebook-session" : null; }

    public static void showLoginDialog(string[] permissions)
    {
        Plugins.Ask("FacebookAndroid.login " + string.Join(",", permissions));
        loggedIn = true;
        FacebookAndroidManager.LoggedIn();
    }

    public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
    {
        Plugins.Ask("FacebookAndroid.postDialog " + caption + " " + linkToImage);
        FacebookAndroidManager.Posted();
    }
}

public static class FacebookAndroidManager
{
    public static event Action dialogDidSucceedEvent;
    public static event Action authDidSucceedEvent;

    internal static void LoggedIn() { authDidSucceedEvent?.Invoke(); }
    internal static void Posted() { dialogDidSucceedEvent?.Invoke(); }
}

public static class TwitterBinding
{
    internal static bool loggedIn;
    public static void init(string consumerKey, string consumerSecret) { Plugins.Ask("Twitter.init"); }
    public static bool isLoggedIn() { return loggedIn; }
    /// <summary>
    /// Any username and password sign in here, whereas Twitter checks them.
    /// </summary>
    public static void login(string username, string password) { Plugins.Ask("Twitter.login " + username); loggedIn = true; }
    /// <summary>
    /// Only recorded; no status is posted.
    /// </summary>
    public static void postStatusUpdate(string status) { Plugins.Ask("Twitter.post " + status); }
}

public static class Flurry
{
    internal static bool initialized;
    public static bool IsInitialized() { return initialized; }
    public static void Initialize(string appId) { Plugins.Ask("Flurry.Initialize " + appId); initialized = true; }
    public static void UnInitialize() { Plugins.Ask("Flurry.UnInitialize"); initialized = false; }
    public static void SetEventLoggingEnabled(bool enabled) { Plugins.Ask("Flurry.SetEventLoggingEnabled " + enabled); }
    public static void LogEvent(string eventName, string parameters) { Plugins.Ask("Flurry.LogEvent " + eventName + " " + parameters); }
}

/// <summary>The native system-utils plug-in: build version, app-rating dialog, web view and photo album.</summary>
public static class BjjSystemUtils
{
    public enum AppRatingResponse { None, RemindLater, AlreadyRatedApp, NeverAsk }

    /// <summary>The player's answer to the last rating dialog (the host sets it).</summary>
    public static AppRatingResponse lastResponse;

    public static AppRatingResponse GetLastAppRatingResponse() { return lastResponse; }
    public static void ShowAppRatingDialog(string appLink) { Plugins.Ask("ShowAppRatingDialog " + appLink); }

    public static string GetBuildVersion()
    {
        return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
    }

    public static void OpenPageInWebView(string url, int isTablet) { Plugins.Ask("OpenPageInWebView " + url + " " + isTablet); }
    public static void SaveImageToPhotoAlbum(string fileName) { Plugins.Ask("SaveImageToPhotoAlbum " + fileName); }
}
