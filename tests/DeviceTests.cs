/*
 * Checks device-dependent behaviour in the simulated host. The tests cover quality per platform,
 * generation and width; the layout camera's aspect fit, trimming and finger scrolling; screen
 * elements keeping their edge distance; and the game camera following within limits. They also
 * cover Flurry restarting after a long pause, the FPS readout, the fade that plays a movie and
 * then loads a level, the back-button GUI fade, and the memory scene's tip and onward load.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : World
{
    /// <summary>
    /// The editor row expects Good, a level none of the fields below is given.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, iPhoneGeneration.iPhone3G, 480, QualityLevel.Fastest)]
    [InlineData(RuntimePlatform.IPhonePlayer, iPhoneGeneration.Unknown, 960, QualityLevel.Beautiful)]
    [InlineData(RuntimePlatform.Android, iPhoneGeneration.Unknown, 512, QualityLevel.Simple)]
    [InlineData(RuntimePlatform.Android, iPhoneGeneration.Unknown, 800, QualityLevel.Fantastic)]
    [InlineData(RuntimePlatform.WindowsPlayer, iPhoneGeneration.Unknown, 480, QualityLevel.Fast)]
    [InlineData(RuntimePlatform.WindowsEditor, iPhoneGeneration.Unknown, 480, QualityLevel.Good)]
    public void QualityFollowsThePlatformGenerationAndWidth(RuntimePlatform platform, iPhoneGeneration generation, int width, QualityLevel expected)
    {
        (Host.platform, Host.generation, Host.screenWidth) = (platform, generation, width);
        Scene("menu_menu", () =>
        {
            DeviceQualitySetup q = Obj("Quality").AddComponent<DeviceQualitySetup>();
            q.Quality_iPhone3G = QualityLevel.Fastest;
            q.Quality_DefaultHD = QualityLevel.Beautiful;
            q.Quality_Android = QualityLevel.Simple;
            q.Quality_AndroidHD = QualityLevel.Fantastic;
            q.Quality_Desktop = QualityLevel.Fast;
            q.Quality_Default = QualityLevel.Fastest;
        });
        Assert.Equal(expected, QualitySettings.currentLevel);
    }

    [Fact]
    public void TheLayoutCameraFitsTheAspectAndTrimsFromTheTop()
    {
        Host.screenWidth = 400; Host.screenHeight = 300;
        DynamicLayout_Camera layout = null;
        Scene("world_1_1_01", () =>
        {
            Camera cam = Program.BuildCamera();
            cam.orthographicSize = 10;
            cam.transform.position = new Vector3(0, 30, -10);
            layout = cam.gameObject.AddComponent<DynamicLayout_Camera>();
            layout.TrimFromTopOffScreenOnly = true;
        });
        // At 400x300 the size scales by (480/320)/(400/300) = 1.125, from 10 to 11.25, a vertical
        // change of 1.25 with no reposition.
        Assert.Equal(11.25f, Camera.main.orthographicSize, 3);
        Assert.Equal(1.25f, layout.GetVertChange(), 3);
        Assert.Equal(0, layout.GetVertReposition(), 3);
        // Back at 480x320 the size returns to 10, and the camera ends 1.25 below the 30 it was
        // placed at.
        Host.screenWidth = 480; Host.screenHeight = 320;
        layout.UpdateOrthoSize();
        Assert.Equal(10, Camera.main.orthographicSize, 3);
        Assert.Equal(28.75f, Camera.main.transform.position.y, 3);
    }

    [Fact]
    public void TheLayoutCameraScrollsWithTheFingerInsideTheBackground()
    {
        BoxCollider background = null;
        Scene("World_1_1_menu", () =>
        {
            Camera cam = Program.BuildCamera();
            background = Obj("Background", 0, 0, 5).AddComponent<BoxCollider>();
            background.size = new Vector3(40, 20, 1);
            cam.gameObject.AddComponent<DynamicLayout_Camera>().ScrollBackgroundObject = background;
        });
        // A 60-pixel drag moves the camera to y 1.875.
        Host.Press(240, 160);
        Host.Frame();
        Host.Move(240, 100);
        Host.Frame();
        Assert.Equal(1.875f, Camera.main.transform.position.y, 3);
        // Dragging further stops at y 5.
        Host.Move(240, 0);
        Host.Frame();
        Assert.Equal(5, Camera.main.transform.position.y, 3);
        // After release, moving the finger must not scroll.
        Host.Release();
        Host.Frame();
        Host.Move(240, 300);
        Host.Frame();
        Assert.Equal(5, Camera.main.transform.position.y, 3);
    }

    [Fact]
    public void AScreenElementKeepsItsDistanceFromItsEdge()
    {
        GameObject element = null, hud = null;
        Camera plain = null;
        Scene("menu_menu", () =>
        {
            Program.BuildCamera().gameObject.AddComponent<DynamicLayout_Camera>();
            element = Obj("TopBar", 0, 4, 0);
            element.AddComponent<DynamicLayout_ScreenElement>();
            plain = Obj("HudCamera").AddComponent<Camera>();
            hud = Obj("Hud", 0, 4, 0);
            hud.AddComponent<DynamicLayout_ScreenElement>().RenderCamera = plain;
        });
        Host.Frame();
        // The element keeps y 4 until the camera's size is set to 6, and then sits at 5.
        Assert.Equal(4, element.transform.position.y, 3);
        Camera.main.orthographicSize = 6;
        plain.orthographicSize = 6;
        Host.Frame();
        Assert.Equal(5, element.transform.position.y, 3);
        // a camera without the layout component repositions nothing of its own
        Assert.Equal(5, hud.transform.position.y, 3);
    }

    [Fact]
    public void TheGameCameraFollowsItsTargetWithinItsLimitsOnceThrown()
    {
        GameObject monster = null;
        Scene("world_1_1_01", () =>
        {
            Program.BuildCamera();
            Program.BuildFade();
            Obj("SceneManager").AddComponent<SceneManager>();
            monster = Obj("Mr U", 0, 40, 0);
            Obj("CameraControl").AddComponent<AwakeCamera>().mrU = monster;
        });
        // Before a throw the camera ignores the target at y 40.
        Host.Frame();
        Assert.Equal(0, Camera.main.transform.position.y);
        SceneManager.instance.isThrow = true;
        Host.Frame();
        Assert.Equal(40, Camera.main.transform.position.y);
        monster.transform.position = new Vector3(0, 80, 0);
        Host.Frame();
        // A target at 80 is clamped to max_Cam.
        Assert.Equal(AwakeCamera.max_Cam, Camera.main.transform.position.y);
        // Once the finger flag is set, the camera must stay put even when the target drops.
        SceneManager.instance.isFinger = true;
        monster.transform.position = new Vector3(0, 30, 0);
        Host.Frame();
        Assert.Equal(AwakeCamera.max_Cam, Camera.main.transform.position.y);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true)]
    [InlineData(RuntimePlatform.WindowsPlayer, false)]
    public void FlurryStartsPerPlatformAndRestartsAfterALongPause(RuntimePlatform platform, bool started)
    {
        Host.platform = platform;
        FlurryInitializer flurry = null;
        Scene("bootup", () => flurry = Obj("Flurry").AddComponent<FlurryInitializer>());
        Assert.Equal(started, Flurry.IsInitialized());
        if (!started) return;
        Host.Pause(true);
        // Sets the private pause limit to one second before now, so on resume the pause counts as
        // over the limit.
        typeof(FlurryInitializer).GetField("CurrentMaxPauseTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(flurry, (int)Utils.GetTimeStamp() - 1);
        Host.Pause(false);
        Assert.False(Flurry.IsInitialized());
        // After the resume Flurry must stay uninitialised for 14 seconds and be back by 16.
        Host.RunFor(14);
        Assert.False(Flurry.IsInitialized());
        Host.RunFor(2);
        Assert.True(Flurry.IsInitialized());
    }

    [Fact]
    public void FramesPerSecondReportsTheAverageWhenAsked()
    {
        Scene("menu_menu", () => Obj("Fps").AddComponent<FramesPerSecond>());
        GameDebug.ShowFPS = true;
        // One second at 0.05-second steps is 20 frames. The finally block resets the static flag
        // so other tests run with FPS off.
        try { Host.RunFor(1, 0.05f); }
        finally { GameDebug.ShowFPS = false; }
        // The average is expected as text with two decimals.
        Assert.Equal("20.00", GameDebugText.Values["FPS"]);
    }

    [Fact]
    public void TheFadeFadesOutThenLoadsItsLevel()
    {
        DeviceInfo.IsFirstGen = true;
        FadeInOut fade = null;
        Scene("menu_menu", () => { fade = Menu(); fade.AutoStart = true; });
        Host.RunFor(1);
        // With AutoStart, the dot is hidden within a second.
        Assert.True(fade.Dot_Pixel.IsHidden());
        fade.LoadLevelName = "menu_options";
        fade.BlackToOutro1();
        // A quarter second into the outro fade the dot's alpha is 0.5.
        Host.RunFor(0.25f);
        Assert.Equal(0.5f, fade.Dot_Pixel.Color.a, 1);
        Assert.True(RunUntil(() => Loaded == "menu_options", 30));
        // The stub iPhoneUtils records each movie, so only outro1.mp4 must have been played.
        Assert.Equal(new[] { "outro1.mp4" }, Host.moviesPlayed);
    }

    [Fact]
    public void TheBackFadeDrawsAndLoadsItsButtonsLevel()
    {
        button_back_fade fade = null, slow = null;
        Scene("menu_options", () =>
        {
            fade = Obj("BackFade").AddComponent<button_back_fade>();
            fade.fadeSpeed = 1;
            fade.target = Hit<button_back>("Back", 5, 4);
            fade.target.levelToLoad = "menu_menu";
            slow = Obj("DefaultFade").AddComponent<button_back_fade>();
        });
        // With fadeSpeed 1 the alpha reaches 0 within 1.5 seconds. The fade left at its default
        // gets there within 3.5.
        Host.RunFor(1.5f);
        Assert.Equal(0, fade.alpha);
        Host.RunFor(2);
        Assert.Equal(0, slow.alpha);
        fade.fadeOut();
        Host.RunFor(0.5f);
        // Half a second after fadeOut, the last GUI draw has alpha 0.5.
        Assert.Equal(0.5f, GUI.draws[GUI.draws.Count - 1].color.a, 1);
        Assert.True(RunUntil(() => Loaded == "menu_menu", 30));
    }

    [Fact]
    public void TheMemorySceneShowsATipAndGoesOnToTheKeptLevel()
    {
        MemoryScene();
        PlayerPrefs.SetString("FadeLevel", "world_1_1_01");
        Host.LoadLevel("menu_memory");
        // The fade is found by type after the level loads, and one frame is then run.
        var fade = UnityEngine.Object.FindObjectOfType(typeof(FadeInOut2)) as FadeInOut2;
        Host.Frame();
        // The tip must be at x 1000 with animation "1", and the level kept in FadeLevel must be
        // the one loaded.
        Assert.Equal(1000, fade.Tip.transform.position.x);
        Assert.Equal("1", fade.Tip.CurrentAnim);
        Assert.Equal("world_1_1_01", Loaded);
    }
}
