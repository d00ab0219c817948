// A level's scene as the host builds it: g_TargetNumber with its inspector objects, HintMgr with its
// prefabs, the tofu targets, the fade, the SceneManager and the persistent managers.
using UnityEngine;

/// <summary>
/// Holds the handles a test needs after building: the controller, the hint manager, the target
/// colliders and the monster's collider.
/// </summary>
public class Level
{
    public g_TargetNumber target;
    public HintMgr hints;
    public ColliderObj[] tofus;
    /// <summary>
    /// Hit passes this collider as the argument of OnTriggerEnter, so each target sees the monster
    /// touch it.
    /// </summary>
    public Collider monster;

    /// <summary>
    /// Adds a BoingEffect that animates the object itself, with Wychylenie 0.3 and Zmiana 20, and
    /// returns the object so the calls can nest inside other builders.
    /// </summary>
    private static GameObject Boing(GameObject go)
    {
        BoingEffect boing = go.AddComponent<BoingEffect>();
        boing.Sprite = go;
        boing.Wychylenie = 0.3f;
        boing.Zmiana = 20;
        return go;
    }

    /// <summary>
    /// The box collider makes the sprite tappable, and the boing effect is added on top.
    /// </summary>
    private static GameObject Panel(string name, float x, float y)
    {
        GameObject go = Program.Sprite(name, x, y, 0).gameObject;
        go.AddComponent<BoxCollider>();
        return Boing(go);
    }

    /// <summary>
    /// A TextMesh is added beside the Score_Manager on each counter, and the tests read the
    /// counter's score field.
    /// </summary>
    private static Score_Manager Counter(string name)
    {
        Score_Manager counter = Program.Obj(name, 0, 0, 0).AddComponent<Score_Manager>();
        counter.gameObject.AddComponent<TextMesh>();
        return counter;
    }

    /// <summary>Builds the scene; fat marks the double targets among the tofus.</summary>
    public static Level Build(params bool[] fat)
    {
        var level = new Level();
        Program.BuildCamera();
        Program.BuildFade();
        Program.BuildPopup();
        // The managers are built only when no AchievementsManager instance exists, so a second
        // Build in a later scene does not create them again.
        if (!AchievementsManager.instance) Program.BuildManagers();
        Program.Obj("SceneManager", 0, 0, 0).AddComponent<SceneManager>();
        level.monster = Program.Obj("Mr U", -6, 0, 0).AddComponent<SphereCollider>();

        // The controller sits at z 50, and HintMgr is later added to this same holder object.
        GameObject holder = Program.Obj("g_TargetNumber", 0, 0, 50);
        g_TargetNumber t = level.target = holder.AddComponent<g_TargetNumber>();
        t.NextLevelButton = Panel("Next", 4, -3);
        t.RetryButton = Panel("Retry", 2, -3);
        t.OkButton = Panel("Ok", 0, -3);
        t.BackToMenu = Panel("Menu", -2, -3);
        t.Frame = Panel("Frame", 0, 3);
        t.TofuCounter = Boing(Program.Obj("TofuCounter", 0, 0, 0));
        t.HighScoreCounter = Boing(Program.Obj("HighScoreCounter", 0, 0, 0));
        t.LevelDone = Boing(Program.Obj("LevelDone", 0, 0, 0));
        t.NapisObject = Boing(Program.Sprite("Napis", 0, 0, 0).gameObject).GetComponent<PackedSprite>();
        t.MarkObject = Program.Sprite("Mark", 0, 0, 0);
        t.NewHighScore = Boing(Program.Sprite("NewHighScore", 0, 0, 0).gameObject).GetComponent<PackedSprite>();
        t.highscoremark = Program.Sprite("highscoremark", 0, 0, 0);
        t.HighScoreMark = Program.Sprite("HighScoreMark", 0, 0, 0);
        t.time_score = Counter("time_score");
        t.tofu_score = Counter("tofu_score");
        t.tofu_count1 = Counter("tofu_count1");
        t.tofu_count2 = Counter("tofu_count2");
        t.points_score = Counter("points_score");
        t.level_number_m = Counter("level_number_m");
        t.tofu_counter2 = Counter("tofu_counter2");
        t.highscore_counter1 = Counter("highscore_counter1");
        t.theClip = new AudioClip { name = "result" };
        t.theClip2 = new AudioClip { name = "awesome" };
        t.theClip3 = new AudioClip { name = "failed" };
        // The share button is created here only so that HintTests can find it by name.
        Program.Button("SendToFacebook", 6, 3, 0);
        // The arrow is built as a child of the indicator, and the whole indicator becomes the
        // prefab handed to g_TargetNumber; EffectTests later finds it with FindObjectOfType.
        GameObject indicator = Program.Obj("PreviousLaunch", 0, 0, 0);
        indicator.AddComponent<PreviousLaunchIndicator>().ArrowSprite =
            Boing(Program.Sprite("Arrow", 0, 0, 0, indicator.transform).gameObject).GetComponent<PackedSprite>();
        t.PreviousLaunchIndicatorPrefab = Host.Prefab(indicator);

        HintMgr h = level.hints = holder.AddComponent<HintMgr>();
        GameObject hintPrefab = Program.Sprite("Hint", 0, 0, 0).gameObject;
        hintPrefab.AddComponent<HintIndicator>();
        h.HintPrefab = Host.Prefab(hintPrefab);
        GameObject menu = Program.Obj("HintMenu", 0, 0, 0);
        HintMenu hintMenu = menu.AddComponent<HintMenu>();
        // Index 0 is hint level 1, which matches Choose's hintLevel - 1.
        hintMenu.LevelButtons = new[] { Program.Button("HintLevel1", -2, 0, -5, menu.transform),
                                        Program.Button("HintLevel2", 0, 0, -5, menu.transform),
                                        Program.Button("HintLevel3", 2, 0, -5, menu.transform) };
        h.HintMenuPrefab = Host.Prefab(menu);
        h.HintMenuLocation = Program.Obj("HintMenuLocation", 0, 1, 0);
        GameObject toggle = Program.Sprite("HintToggle", -5, 3, 0).gameObject;
        toggle.AddComponent<BoxCollider>();
        h.MenuToggleButton = toggle.AddComponent<button_generic_toggle>();

        // Build makes one target per flag in fat, so Build(false) gives one single target and
        // Build() gives none.
        level.tofus = new ColliderObj[fat.Length];
        for (int i = 0; i < fat.Length; i++)
        {
            // Targets sit at x = i - 3, y 2, z 10, so index 0 is at -3 and a seven-target level
            // ends at 3.
            ColliderObj tofu = level.tofus[i] = Program.Sprite("Tofu" + i, i - 3, 2, 10).gameObject.AddComponent<ColliderObj>();
            tofu.gameObject.tag = "tofu";
            tofu.Packed = tofu.GetComponent<PackedSprite>();
            tofu.theClip = new AudioClip { name = "hit" };
            // A fat flag gives multiplier 2; LevelTests expects two fat hits to take the running
            // multiplier from 2 to 6.
            tofu.ScoreMultiplier = fat[i] ? 2 : 1;
            tofu.Xx = Boing(Program.Sprite("Xx" + i, 0, 0, 0, tofu.transform).gameObject).GetComponent<PackedSprite>();
        }
        return level;
    }

    /// <summary>The physics reports the monster touching a target.</summary>
    public void Hit(int index) { tofus[index].gameObject.SendMessage("OnTriggerEnter", monster); }
}
