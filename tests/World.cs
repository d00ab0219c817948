// The host's part for the tests: a fresh player, and scene objects built as a level would hold them.
using System;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected World()
    {
        Host.Reset();
        // the game's own statics that outlive a scene
        foreach (var (type, field) in new[] { (typeof(PopupMgr), "isPopupShowing"), (typeof(g_TargetNumber), "AutoPlayHintOnLoad") })
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, false);
        AchievementsManager.instance = null;
        SoundManager.EnableSound(true);
    }

    public void Dispose() { Host.Reset(); }

    /// <summary>A new object of the scene with the given components (the first one is returned).</summary>
    protected static T Make<T>(string name, params Type[] more) where T : Component, new()
    {
        var go = new GameObject(name);
        T first = go.AddComponent<T>();
        foreach (Type t in more) go.AddComponent(t);
        return first;
    }
}
