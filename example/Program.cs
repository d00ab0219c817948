// The host's part for the game's first scene, the boot scene: it builds the objects and inspector
// values that the scene would hold, then runs frames as the player would, on an Android device.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every builder below goes through here. The parent is set before the position, so the
    /// position counts from the parent, or from the world origin when parent is null.
    /// </summary>
    public static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The PackedSprite goes on a fresh object; callers that need the object itself reach it
    /// through .gameObject.
    /// </summary>
    public static PackedSprite Sprite(string name, float x, float y, float z, Transform parent = null)
    {
        return Obj(name, x, y, z, parent).AddComponent<PackedSprite>();
    }

    // A tappable button: sprite, collider and the tap script.
    public static button_generic_tap Button(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject go = Sprite(name, x, y, z, parent).gameObject;
        // The collider gives the button a body that a tap can hit; the sprite alone has none.
        go.AddComponent<BoxCollider>();
        return go.AddComponent<button_generic_tap>();
    }

    public static Camera BuildCamera()
    {
        GameObject camera = Obj("Main Camera", 0, 0, -10);
        // Tagged MainCamera so that Camera.main returns this camera. It sits at z -10, and every
        // other object here is placed in front of it by z.
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    // The popup, with its blocker collider in front of the scene and its buttons in front of that.
    public static PopupMgr BuildPopup()
    {
        GameObject popupObj = Obj("PopupMgr", 0, 0, -1);
        // A 20 by 20 collider at z -1. That puts it between the camera at z -10 and the boot
        // scene's own objects, which sit at z 0 to 2.
        popupObj.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
        PopupMgr popup = popupObj.AddComponent<PopupMgr>();
        Transform p = popupObj.transform;
        popup.Background = Sprite("Background", 0, 0, 0, p);
        popup.Title = Sprite("Title", 0, 2, -0.5f, p);
        popup.Text = Obj("Text", 0, 0, -0.5f, p).AddComponent<TextMesh>();
        popup.TitleText = Obj("TitleText", 0, 2, -0.5f, p).AddComponent<TextMesh>();
        // The buttons sit at local z -1 under the popup at -1, so world z -2. That is nearer the
        // camera than the blocker collider at -1.
        popup.YesButton = Button("Yes", -2, -2, -1, p);
        popup.NoButton = Button("No", 2, -2, -1, p);
        popup.OkButton = Button("Ok", 0, -2, -1, p);
        popup.XButton = Button("X", 3.5f, 2.5f, -1, p);
        // The four gear sprites are children of Gears, so they move with it rather than with the
        // popup's root.
        popup.Gears = Obj("Gears", 0, 0, -0.5f, p).AddComponent<PopupMgr_Gears>();
        popup.Gears.SmallGear = Sprite("SmallGear", -1, 0, 0, popup.Gears.transform);
        popup.Gears.MiddleGear = Sprite("MiddleGear", 0, 0, 0, popup.Gears.transform);
        popup.Gears.LargeGear = Sprite("LargeGear", 1, 0, 0, popup.Gears.transform);
        popup.Gears.SelrivoSpr = Sprite("Selrivo", 0, 1, 0, popup.Gears.transform);
        return popup;
    }

    public static FadeInOut BuildFade()
    {
        // At z -5 the fade is the nearest of all these objects to the camera, in front of the
        // popup and its buttons.
        FadeInOut fade = Obj("Fade_Graphics", 0, 0, -5).AddComponent<FadeInOut>();
        fade.Dot_Pixel = Sprite("Dot_Pixel", 0, 0, 0, fade.transform);
        fade.Loading_Tex = Sprite("Loading_Tex", 0, -3, 0, fade.transform);
        fade.Tip = Sprite("Tip", 0, -4, 0, fade.transform);
        return fade;
    }

    // The managers that live across levels.
    public static AchievementsManager BuildManagers()
    {
        GameObject managers = Obj("Managers", 0, 0, 0);
        managers.AddComponent<FlurryInitializer>();
        AchievementsManager achievements = managers.AddComponent<AchievementsManager>();
        GameObject plane = Obj("AchievementPlane", 0, 0, 0);
        plane.AddComponent<Renderer>();
        achievements.AchievementPlanePrefab = Host.Prefab(plane);
        return achievements;
    }

    public static Bootup_WELMERIA BuildBootScene()
    {
        BuildCamera();
        // The popup comes first, so that it is set up before anything shows a popup.
        BuildPopup();
        BuildFade();
        BuildManagers();

        Bootup_WELMERIA boot = Obj("Bootup", 0, 0, 0).AddComponent<Bootup_WELMERIA>();
        // Built the way Button builds, but with its own script type. That script's hitObject and
        // sprite fields are then pointed at this same object and its sprite, as is done again for
        // Sound below.
        GameObject soundDone = Sprite("SoundDone", 0, -1, 1).gameObject;
        soundDone.AddComponent<BoxCollider>();
        boot.SoundDoneButton = soundDone.AddComponent<button_bootup_welmeria_sounddone>();
        boot.SoundDoneButton.hitObject = soundDone;
        boot.SoundDoneButton.sprite = soundDone.GetComponent<PackedSprite>();
        GameObject sound = Sprite("Sound", -3, -3, 1).gameObject;
        sound.AddComponent<BoxCollider>();
        boot.SoundChangeButton = sound.AddComponent<button_sound>();
        boot.SoundChangeButton.hitObject = sound;
        boot.SoundChangeButton.sprite = sound.GetComponent<PackedSprite>();
        boot.FaceBookButton = Button("Facebook", 2, -3, 1);
        boot.TwitterButton = Button("Twitter", 3, -3, 1);
        boot.LoadLevelScreens = Obj("LoadingScreens", 0, 0, 2).AddComponent<LoadLevelWithLoadingScreen>();
        // Two screens at the default SecondsPerScreen of 2: after BeginScreens, Screen1 shows for
        // 2 s, then Screen2 for 2 s, and then menu_menu loads.
        boot.LoadLevelScreens.Screens = new[] { Sprite("Screen1", 0, 0, 0, boot.LoadLevelScreens.transform),
                                                Sprite("Screen2", 0, 0, 0, boot.LoadLevelScreens.transform) };
        boot.LoadLevelScreens.LevelName = "menu_menu";
        return boot;
    }

    public static void Main()
    {
        // Set before the level loads. With it, GameCenterBinding.isGameCenterAvailable gives
        // false, since that checks for the iPhone platform.
        Host.platform = RuntimePlatform.Android;
        // The scene builder is stored under the level name bootup, so that LoadLevel can find it
        // by that name.
        Host.Levels["bootup"] = () => BuildBootScene();
        Host.LoadLevel("bootup");
        Console.WriteLine("== boot scene loaded as an Android device");

        // Runs up to 300 frames and stops as soon as a popup is showing. The lookups below expect
        // that one did show.
        for (int i = 0; i < 300 && !PopupMgr.IsPopupShowing(); i++) Host.Frame();
        GameObject title = GameObject.Find("TitleText"), text = GameObject.Find("Text");
        // Newlines in the popup text become spaces, keeping the report on one console line.
        Console.WriteLine("== popup: " + title.GetComponent<TextMesh>().text + " / " + text.GetComponent<TextMesh>().text.Replace("\n", " "));

        Console.WriteLine("== the player taps the popup's X");
        Host.Tap(GameObject.Find("X"));
        // Up to 30 more frames, ending early once the game has asked to quit.
        for (int i = 0; i < 30 && !Host.quitRequested; i++) Host.Frame();
        Console.WriteLine(Host.quitRequested ? "== the game quit" : "== the game did not quit");
    }
}
