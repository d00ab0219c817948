/*
 * Tests the main and options menu buttons. Each test builds a scene in code with the World
 * helpers, taps buttons through Host, and then checks the loaded level, the PlayerPrefs values and
 * what Host recorded (movies played, URLs opened, log lines). StartButton is shared by the first
 * three tests: it builds a menu scene holding one start button aimed at menu_intro, then runs a
 * frame. Saved preferences, device flags and the platform are always set before the scene is built
 * or the button is tapped.
 */
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    private LoadLevelButtonMenu StartButton()
    {
        // Declared outside the lambda so the builder can hand back the button it creates when
        // Scene runs it.
        LoadLevelButtonMenu start = null;
        Scene("menu_menu", () =>
        {
            Menu();
            start = Hit<LoadLevelButtonMenu>("Start", 0, 0);
            start.isStartButton = true;
            start.levelToLoad = "menu_intro";
        });
        // One frame runs after building, so the button has been through a frame before any caller
        // taps it.
        Host.RunFor(1);
        return start;
    }

    [Fact]
    public void StartContinuesTheLastPlayedMenu()
    {
        // The saved name is mixed case, but this test registers and expects the lowercase
        // "world_1_2_menu" as the loaded level.
        PlayerPrefs.SetString("Total_Last_Played", "World_1_2_menu");
        // Registers a builder for that level, so loading it creates the LevelSelect object the
        // last assertion looks for.
        Host.Levels["world_1_2_menu"] = () => Obj("LevelSelect");
        Tap(StartButton());
        Assert.Equal("world_1_2_menu", Loaded);
        Assert.NotNull(GameObject.Find("LevelSelect"));
    }

    [Fact]
    public void StartWithNothingPlayedFadesToTheIntroMovie()
    {
        Tap(StartButton());
        // RunUntil returns whether the condition held within the limit. Here the load arrives only
        // after the fade, not on the tap itself.
        Assert.True(RunUntil(() => Loaded == "menu_intro", 10));
        Assert.Equal(new[] { "intro.mp4" }, Host.moviesPlayed);
    }

    [Fact]
    public void FirstGenerationDevicesGoThroughTheMemoryScene()
    {
        // On a first-generation device, the saved level is reached through menu_memory. The target
        // is stored under FadeLevel and keeps its original case, unlike the lowercase name in the
        // first test.
        DeviceInfo.IsFirstGen = true;
        PlayerPrefs.SetString("Total_Last_Played", "World_2_1_menu");
        MemoryScene();
        Tap(StartButton());
        Assert.True(RunUntil(() => Loaded == "menu_memory", 60));
        Assert.Equal("World_2_1_menu", PlayerPrefs.GetString("FadeLevel"));
        Assert.True(RunUntil(() => Loaded == "World_2_1_menu", 2));
        // Swaps to an options scene whose Back leads to menu_menu, to show that going back also
        // passes through menu_memory on these devices.
        Scene("menu_options", () => { Menu(); Hit<button_back>("Back", 4, 2).levelToLoad = "menu_menu"; });
        Host.Tap(GameObject.Find("Back"));
        Assert.True(RunUntil(() => Loaded == "menu_memory", 60));
        Assert.True(RunUntil(() => Loaded == "menu_menu", 2));
    }

    [Fact]
    public void YourScoreShowsTheSavedTotal()
    {
        // Written through the secure store. YourScore must read it back and put it into its Score
        // object's TextMesh.
        PlayerPrefsSecure.SetInt("TotalScore", 1234);
        Scene("menu_menu", () =>
        {
            YourScore your = Obj("YourScore").AddComponent<YourScore>();
            your.ScoreObject = Obj("Score").AddComponent<Score_Manager>();
            your.ScoreObject.gameObject.AddComponent<TextMesh>();
        });
        // No frame runs between building and asserting, so the text has to be set while the scene
        // is built.
        Assert.Equal("1234", GameObject.Find("Score").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void MenuButtonsLoadTheirLevels()
    {
        button_credits credits = null; button_wallpaper wallpaper = null; button_load_level store = null;
        button_gotohs site = null; button_back back = null;
        // The builder is local and reused, because every tap below leaves the options scene.
        // Rebuilding reassigns the captured variables to the new objects.
        void Build()
        {
            Menu();
            credits = Hit<button_credits>("Credits", -4, 2);
            wallpaper = Hit<button_wallpaper>("Wallpaper", -2, 2);
            store = TapButton("Store", 0, 2).gameObject.AddComponent<button_load_level>();
            store.LevelName = "menu_store";
            site = Hit<button_gotohs>("Site", 2, 2);
            back = Hit<button_back>("Back", 4, 2);
            back.levelToLoad = "menu_menu";
        }
        Scene("menu_options", Build);
        Tap(credits);
        // The credits button loads on the next frame and records the level it was pressed from
        // under Total_Credits_Level.
        Host.Frame();
        Assert.Equal("menu_credits", Loaded);
        Assert.Equal("menu_options", PlayerPrefs.GetString("Total_Credits_Level"));
        // Each pair holds a lambda rather than the component, so the button is looked up after
        // Build has reassigned it for the fresh scene.
        foreach (var (button, level) in new (System.Func<Component>, string)[] { (() => wallpaper, "menu_wallpapers"), (() => store, "menu_store"), (() => back, "menu_menu") })
        {
            Scene("menu_options", Build);
            Tap(button());
            // The result is ignored so that the Equal below reports the actual level if the load
            // never happens.
            RunUntil(() => Loaded != "menu_options", 5);
            Assert.Equal(level, Loaded);
        }
        Scene("menu_options", Build);
        // The site button opens one URL through the host and does not change the level.
        Tap(site);
        Assert.Equal("menu_options", Loaded);
        Assert.Single(Host.openedUrls);
    }

    [Fact]
    public void LoadLevelButtonWithoutALevelOnlyWarns()
    {
        // The button_load_level is added with its LevelName left unset.
        Scene("menu_options", () => { Menu(); TapButton("Store", 0, 0).gameObject.AddComponent<button_load_level>(); });
        Host.Tap(GameObject.Find("Store"));
        Host.Frame();
        Assert.Equal("menu_options", Loaded);
        // The warning is matched as one exact log line.
        Assert.Contains("Warning: No LevelName specified for button.", Host.log);
    }

    [Fact]
    public void TheAndroidBackKeyActsAsBackUnlessAPopupShowedThisFrame()
    {
        Host.platform = RuntimePlatform.Android;
        // BuildPopup gives the scene a popup manager, so ShowPopup below has something to show.
        void Build() { Menu(); Program.BuildPopup(); Hit<button_back>("Back", 4, 2).levelToLoad = "menu_menu"; }
        Scene("menu_options", Build);
        Host.Frame();
        PopupMgr.ShowPopup("Help", "text", PopupMgrStyle.help);
        // Escape is pressed while the popup is showing, and the scene must stay on menu_options.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("menu_options", Loaded);
        // Once the popup is hidden and a frame has passed, the same key acts as the Back button.
        PopupMgr.HidePopup();
        Host.Frame();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("menu_menu", Loaded);
    }
}
