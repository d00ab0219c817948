// Stand-in for the game's online backend client. It reaches no server: it records the events it is
// given, keeps the session open while communication is enabled, registers a Facebook login, and
// answers a reset with an empty JSON object.
using System.Collections.Generic;
using Boo.Lang;

public enum SelrivoBaseEventQueue { Critical, NonCritical, Spam }

public static class SelrivoBase
{
    public static readonly List<(string name, string subName, string json, SelrivoBaseEventQueue queue)> events =
        new List<(string, string, string, SelrivoBaseEventQueue)>();
    private static bool communicationEnabled = true;
    private static bool registered;

    internal static void Reset()
    {
        events.Clear();
        communicationEnabled = true;
        registered = false;
    }

    public static void PostEvent(string eventName, string eventSubName, string json, SelrivoBaseEventQueue queue)
    {
        events.Add((eventName, eventSubName, json, queue));
    }

    public static void SetFacebookLogin(string accessToken) { registered = accessToken != null; }
    public static bool IsLoggedIn() { return communicationEnabled; }
    public static bool IsRegisteredWithSelrivoBase() { return registered; }
    public static void EnableSelrivoBaseCommunication(bool enable) { communicationEnabled = enable; }
    public static void ResetAll(ICallable callback) { Plugins.Ask("SelrivoBase.ResetAll"); callback.Call(new object[] { "{}" }); }
    public static void AfterResetAllData() { Plugins.Ask("SelrivoBase.AfterResetAllData"); registered = false; }
}
