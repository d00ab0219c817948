// The host's part for the tests: a fresh player for each test, and scene objects built as a level
// would hold them (the start's builders in example/ make the shared ones).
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
        typeof(PopupMgr).GetField("isPopupShowing", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        g_TargetNumber.AutoPlayHintOnLoad = false;
        typeof(ButtonUtil).GetField("lastTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1f);
        foreach (string table in new[] { "unverifiedInts", "unverifiedStrings" })
            ((System.Collections.IDictionary)typeof(PlayerPrefsSecure).GetField(table, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        AchievementsManager.instance = null;
        DeviceInfo.IsFirstGen = false;
        SoundManager.EnableSound(true);
    }

    public void Dispose() { Host.Reset(); }

    protected static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        return Program.Obj(name, x, y, z, parent);
    }

    protected static PackedSprite Sprite(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        return Program.Sprite(name, x, y, z, parent);
    }

    protected static button_generic_tap TapButton(string name, float x, float y, Transform parent = null)
    {
        return Program.Button(name, x, y, 0, parent);
    }

    /// <summary>A touch script on a sprite with a collider; its hitObject and sprite fields point at them.</summary>
    protected static T Hit<T>(string name, float x, float y, Transform parent = null) where T : Component, new()
    {
        PackedSprite sprite = Sprite(name, x, y, 0, parent);
        sprite.gameObject.AddComponent<BoxCollider>();
        T script = sprite.gameObject.AddComponent<T>();
        typeof(T).GetField("hitObject")?.SetValue(script, sprite.gameObject);
        typeof(T).GetField("sprite")?.SetValue(script, sprite);
        return script;
    }

    /// <summary>The camera and the fade that every menu scene holds.</summary>
    protected static FadeInOut Menu()
    {
        Program.BuildCamera();
        return Program.BuildFade();
    }

    /// <summary>Builds a level with the given objects, loads it and runs its first frame.</summary>
    protected static void Scene(string level, Action build)
    {
        Host.Levels[level] = build;
        Host.LoadLevel(level);
        Host.Frame();
    }

    /// <summary>Registers the memory scene that first-generation paths pass through: its loading screen.</summary>
    protected static void MemoryScene()
    {
        Host.Levels["menu_memory"] = () =>
        {
            FadeInOut2 fade = Obj("Fade2").AddComponent<FadeInOut2>();
            fade.Dot_Pixel = Sprite("Dot", 0, 0, 0, fade.transform);
            fade.Loading_Tex = Sprite("Loading", 0, 0, 0, fade.transform);
            fade.Tip = Sprite("Tip", 0, 0, 0, fade.transform);
        };
    }

    protected static void Tap(Component c) { Host.Tap(c.gameObject); }

    protected static bool RunUntil(Func<bool> done, int frames = 300)
    {
        for (int i = 0; i < frames && !done(); i++) Host.Frame();
        return done();
    }

    protected static string Anim(Component c) { return c.GetComponent<PackedSprite>().CurrentAnim; }

    protected static string Loaded { get { return Application.loadedLevelName; } }
}
