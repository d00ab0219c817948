/*
 * Runs the end-of-level flow of one game scene: it reads this level's settings from a
 * comma-separated resource, watches the tofu counts kept in its public fields, and shows the tofu
 * counter, the result frame and the buttons. Awake hides the UI and restores saved counters, Start
 * loads the level row and retry counts, and Update polls the buttons each frame to open the result
 * frame or load another scene. ShowFrame calls Save, which stores rank and best score per level in
 * a secure Vector3 (x unlock flag, y best rank, z best score) and updates totals and achievements,
 * then rates the run and starts an analytics coroutine. A static flag carries an autoplay request
 * across a reload of the same scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class g_TargetNumber : MonoBehaviour {
    /// <summary>
    /// Wraps a lambda as a Boo.Lang.ICallable so HintMgr and the tap button can call back into this
    /// component; Call passes the argument array straight to the lambda and returns its result.
    /// </summary>
    private sealed class Callable : Boo.Lang.ICallable {
        private readonly Func<object[], object> body;

        public Callable(Func<object[], object> body) {
            this.body = body;
        }

        public object Call(object[] args) {
            return body(args);
        }
    }

    /// <summary>
    /// Resource loaded in Start; each line is "scene name, time limit, level number, target, next
    /// level, world number, world level, awesome number".
    /// </summary>
    private string fileName = "import.csv";
    /// <summary>
    /// Default only; Start overwrites it from the CSV row whose first field matches the loaded
    /// scene name.
    /// </summary>
    public float TimeLimit = 10f;
    public bool two_moonsters;
    public int level_number;
    /// <summary>
    /// Number of tofus needed to pass; the tofu counter shows targetNumber minus LocalTofuCounter.
    /// </summary>
    public int targetNumber;
    public string NextLevelName;
    public int WorldNumber = 1;
    public int WorldLevel = 1;
    /// <summary>
    /// MultiTofuCounter at or above this gives the top rank of 4 in SetLevelScore and ShowFrame.
    /// </summary>
    public int AwesomeNumber;
    private RaycastHit hit;
    public GameObject NextLevelButton;
    public GameObject RetryButton;
    public button_generic_tap SendToFaceBook;
    public GameObject Frame;
    public GameObject OkButton;
    public GameObject BackToMenu;
    public GameObject TofuCounter;
    public GameObject HighScoreCounter;
    public GameObject LevelDone;
    public BoingEffect LevelDoneBoing;
    public PackedSprite NapisObject;
    public PackedSprite MarkObject;
    public PackedSprite NewHighScore;
    public BoingEffect NewHighScoreBoing;
    private string thisLevelName;
    /// <summary>
    /// Tofus collected this run; Update resets it to 0 on the first frame.
    /// </summary>
    public int LocalTofuCounter;
    /// <summary>
    /// Each of these is worth 5 in the TotalTofu sum instead of 1, see Save.
    /// </summary>
    public int LocalFatTofuCounter;
    /// <summary>
    /// Each unit is worth 200 points in the tofu score.
    /// </summary>
    public int MultiTofuCounter;
    private int state;
    private bool isFirst = true;
    public Score_Manager time_score;
    public Score_Manager tofu_score;
    public Score_Manager tofu_count1;
    public Score_Manager tofu_count2;
    public Score_Manager points_score;
    public Score_Manager level_number_m;
    public Score_Manager tofu_counter2;
    public Score_Manager highscore_counter1;
    public PackedSprite highscoremark;
    public AudioClip theClip;
    public AudioClip theClip2;
    public AudioClip theClip3;
    public float theVolume = 1;
    private bool soundPlayed;
    public int AllTofusNumber;
    /// <summary>
    /// Set once the result frame has opened; Update then treats an OK or frame release as "leave
    /// the level" rather than "open the frame".
    /// </summary>
    private bool pushed;
    /// <summary>
    /// Elapsed time subtracted from TimeLimit to get the time score.
    /// </summary>
    public float timer;
    private bool level_done;
    public PackedSprite HighScoreMark;
    /// <summary>
    /// Holds the rank stored before this run's first Save, captured once through scoreOnce.
    /// </summary>
    public int oldScore;
    private PackedSprite OkButtonSprite;
    private PackedSprite RetryButtonSprite;
    private PackedSprite NextLevelButtonSprite;
    private PackedSprite BackToMenuSprite;
    private FadeInOut FadeSprite;
    private HintMgr hintMgr;
    public GameObject PreviousLaunchIndicatorPrefab;
    private PreviousLaunchIndicator previousLaunchIndicator;
    public bool GameMenuIsShowing;
    /// <summary>
    /// Static so it survives a scene reload: Update sets it before reloading, Awake copies it into
    /// launchData_WasAutoplay, and Start clears it, so Awake must run before Start for the copy to
    /// see it.
    /// </summary>
    public static bool AutoPlayHintOnLoad;
    /// <summary>
    /// Target read from the "world_3_3_10" CSV row whatever scene is loaded; Save compares that
    /// level's stored best score against it.
    /// </summary>
    private int level90Target;
    public int Fat3Counter;
    public int WallBounceCount;
    public int SlimeyPlatformCount;
    public int ShootCount;
    public int TrampolinaJumps;
    public Vector3 ShootPosition;
    /// <summary>
    /// Guards Save so its totals are added only once per run, and only after a positive rank.
    /// </summary>
    private bool LevelWasSaved;
    private bool scoreOnce;
    private bool awesomeOnce;
    /// <summary>
    /// Rank from SetLevelScore: 0 until the target is reached, then 1 to 4.
    /// </summary>
    private int saveLevelRank;
    private int numStarsEarned;
    /// <summary>
    /// Best score stored before this run; ShowFrame shows the new-high-score badge only when the
    /// run beats it.
    /// </summary>
    private int prevScoreInLevel;
    /// <summary>
    /// Filled by SetLaunchData and sent by SendInfoToDatabases.
    /// </summary>
    private float launchData_Position;
    private float launchData_Angle;
    private float launchData_Power;
    private float launchData_Time;
    /// <summary>
    /// True when this load was started by the autoplay hint; such runs send no analytics and may
    /// add no tofu to the total.
    /// </summary>
    private bool launchData_WasAutoplay;

    /// <summary>
    /// Moves only the z of the world position, keeping x and y. This class uses 105 when an element
    /// is hidden and 5 or 30 when it is shown.
    /// </summary>
    private static void SetDepth(Transform target, float depth) {
        Vector3 position = target.position;
        position.z = depth;
        target.position = position;
    }

    public virtual void SetLaunchData(float position, float angle, float power, float time) {
        launchData_Position = position;
        launchData_Angle = angle;
        launchData_Power = power;
        launchData_Time = time;
    }

    /// <summary>
    /// Forwards the same height to both the hint manager and the previous-launch indicator so they
    /// stay aligned.
    /// </summary>
    public virtual void SetMonsterHeight(float height) {
        hintMgr.SetHeight(height);
        previousLaunchIndicator.SetHeight(height);
    }

    /// <summary>
    /// Starts with every end-of-level element hidden and pushed to depth 105; the Show methods
    /// later turn them on and bring them forward.
    /// </summary>
    public virtual void Awake() {
        thisLevelName = Application.loadedLevelName;
        NextLevelButton.active = false;
        RetryButton.active = false;
        OkButton.active = false;
        TofuCounter.SetActiveRecursively(false);
        BackToMenu.active = false;
        NapisObject.Hide(true);
        Frame.active = false;
        SetDepth(Frame.transform, 105);
        SetDepth(highscore_counter1.transform, 105);
        SetDepth(highscoremark.transform, 105);
        HighScoreCounter.active = false;
        LevelDone.active = false;
        NewHighScore.Hide(true);
        // The indicator is created from a prefab for each scene and kept for the Show/Hide/Set
        // calls below.
        GameObject indicator = UnityEngine.Object.Instantiate(PreviousLaunchIndicatorPrefab) as GameObject;
        previousLaunchIndicator = indicator.GetComponent<PreviousLaunchIndicator>();
        hintMgr = GetComponent<HintMgr>();
        // HintMgr calls this with a bool in args[0], which becomes GameMenuIsShowing.
        hintMgr.SetMenuIsDisplayedDelegate(new Callable(args => {
            HintMenuIsDisplayed((bool)args[0]);
            return null;
        }));
        launchData_WasAutoplay = AutoPlayHintOnLoad;
        // These counters persist across scenes: they are read here and written back in OnDestroy.
        WallBounceCount = PlayerPrefs.GetInt("100_wall");
        SlimeyPlatformCount = PlayerPrefs.GetInt("100_slimy");
        ShootCount = PlayerPrefs.GetInt("ShootCount");
        TrampolinaJumps = PlayerPrefs.GetInt("TrampolinaJump");
        ShootPosition.x = PlayerPrefs.GetFloat("PlayerLevelX");
        ShootPosition.y = PlayerPrefs.GetFloat("PlayerLevelY");
        ShootPosition.z = PlayerPrefs.GetFloat("PlayerLevelZ");
    }

    /// <summary>
    /// Mirrors Awake, so changes made during the level, such as the ShootPosition reset in Update,
    /// are kept for the next scene.
    /// </summary>
    public virtual void OnDestroy() {
        PlayerPrefs.SetInt("100_wall", WallBounceCount);
        PlayerPrefs.SetInt("100_slimy", SlimeyPlatformCount);
        PlayerPrefs.SetInt("ShootCount", ShootCount);
        PlayerPrefs.SetInt("TrampolinaJump", TrampolinaJumps);
        PlayerPrefs.SetFloat("PlayerLevelX", ShootPosition.x);
        PlayerPrefs.SetFloat("PlayerLevelY", ShootPosition.y);
        PlayerPrefs.SetFloat("PlayerLevelZ", ShootPosition.z);
    }

    public virtual void Start() {
        // Awake has already copied the flag into launchData_WasAutoplay, so clearing it here
        // limits autoplay to one load.
        AutoPlayHintOnLoad = false;
        OkButtonSprite = OkButton.GetComponent<PackedSprite>();
        RetryButtonSprite = RetryButton.GetComponent<PackedSprite>();
        NextLevelButtonSprite = NextLevelButton.GetComponent<PackedSprite>();
        BackToMenuSprite = BackToMenu.GetComponent<PackedSprite>();
        LevelDoneBoing = LevelDone.GetComponent<BoingEffect>();
        NewHighScoreBoing = NewHighScore.GetComponent<BoingEffect>();
        SetupFacebookButton();
        SendToFaceBook.Show(false);
        level_done = false;
        // When a file line's first field equals the scene name, fields 1 to 7 set the level
        // settings; for a non-matching line only the "world_3_3_10" check is made.
        string importText = Utils.LoadTextFromResources(fileName);
        if (importText != null) {
            // Split on '\n' only, so a trailing '\r' stays on the last field of each line.
            string[] lines = importText.Split(new char[] { '\n' });
            foreach (string line in lines) {
                string[] fields = line.Split(new char[] { ',' });
                if (fields[0] == thisLevelName) {
                    TimeLimit = UnityScript.Lang.UnityBuiltins.parseFloat(fields[1]);
                    level_number = UnityScript.Lang.UnityBuiltins.parseInt(fields[2]);
                    targetNumber = UnityScript.Lang.UnityBuiltins.parseInt(fields[3]);
                    NextLevelName = fields[4];
                    WorldNumber = UnityScript.Lang.UnityBuiltins.parseInt(fields[5]);
                    WorldLevel = UnityScript.Lang.UnityBuiltins.parseInt(fields[6]);
                    AwesomeNumber = UnityScript.Lang.UnityBuiltins.parseInt(fields[7]);
                }
                // Checked on every line, so level90Target is known in every level, not just that
                // one.
                if (fields[0] == "world_3_3_10") level90Target = UnityScript.Lang.UnityBuiltins.parseInt(fields[3]);
            }
        } else Debug.LogError("*** Could not open the import file!  Bad stuff will happen!");
        if (NextLevelName == "world_3_1_02" && AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(31);
        // Counts loads of the same level, keyed by its next-level name: a different name resets
        // the count to 0, the same one adds 1. E.g. the 20th reload in a row gives 20; the
        // achievement calls fire only at exactly 20, 50 and 100.
        string savedRetryLevel = PlayerPrefs.GetString("SavedRetryLevel");
        if (savedRetryLevel != NextLevelName) {
            PlayerPrefs.SetString("SavedRetryLevel", NextLevelName);
            PlayerPrefs.SetInt("SavedRetryCount", 0);
        } else {
            int retryCount = PlayerPrefs.GetInt("SavedRetryCount");
            retryCount = retryCount + 1;
            if (retryCount == 20) {
                if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(11);
            } else if (retryCount == 50) {
                if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(12);
            } else if (retryCount == 100 && AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(13);
            PlayerPrefs.SetInt("SavedRetryCount", retryCount);
        }
        // Reads the stored y (best rank) to pick the high-score mark frame and z (best score) to
        // compare against this run's score.
        Vector3 levelData = PlayerPrefsSecure.GetVector3(Application.loadedLevelName);
        if (levelData.y == 4) {
            HighScoreMark.StopAnim();
            HighScoreMark.PlayAnim("1");
        } else {
            HighScoreMark.StopAnim();
            HighScoreMark.PlayAnim("0");
        }
        prevScoreInLevel = (int)levelData.z;
        level_number_m.score = level_number;
        level_number_m.Restart();
        tofu_counter2.score = targetNumber;
        tofu_counter2.Restart();
        SetDepth(tofu_counter2.transform, 105);
        // Saved as e.g. "World_2_3_menu" for world 2, level group 3; world 4 is not recorded.
        if (WorldNumber != 4) PlayerPrefs.SetString("Total_Last_Played", "World_" + WorldNumber + "_" + WorldLevel + "_menu");
        Fat3Counter = 0;
        GameObject fadeObject = GameObject.Find("Fade_Graphics");
        FadeSprite = fadeObject.GetComponent<FadeInOut>();
        hintMgr.SetGameLevelNumber(level_number);
        // SelrivoBase communication is off while a level runs. It is switched back on only when
        // leaving through the menu branch.
        SelrivoBase.EnableSelrivoBaseCommunication(false);
    }

    public virtual void SetupFacebookButton() {
        GameObject button = GameObject.Find("SendToFacebook");
        SendToFaceBook = button.GetComponent<button_generic_tap>();
        // A tap on the button calls SendHighScoreToFaceBook.
        SendToFaceBook.SetDelegate(new Callable(args => {
            SendHighScoreToFaceBook();
            return null;
        }));
    }

    public virtual void Update() {
        // Done on the first Update instead of in Start, so tofus placed by other objects' Start
        // methods are counted too.
        if (isFirst) {
            GameObject[] tofus = GameObject.FindGameObjectsWithTag("tofu");
            AllTofusNumber = tofus.Length;
            isFirst = false;
            LocalTofuCounter = 0;
            MultiTofuCounter = 0;
            pushed = false;
        }
        // Counts down while the counter is visible; once the remainder hits 0 the level is done,
        // the counter hides and the "level done" element appears. E.g. target 5 with 3 collected
        // shows 2.
        if (TofuCounter.active && !level_done) {
            tofu_counter2.score = targetNumber - LocalTofuCounter;
            if (tofu_counter2.score <= 0) {
                level_done = true;
                HideTofuCounter();
                tofu_counter2.score = 0;
                LevelDone.active = true;
                LevelDoneBoing.Boing();
            }
            tofu_counter2.Restart();
        }
        // Autoplay reloads the same scene with the static flag set, so the next Awake marks that
        // run as autoplay.
        if (hintMgr.AutoPlaySelected()) {
            AutoPlayHintOnLoad = true;
            int moveCamera = PlayerPrefs.GetInt("MoveCamera");
            moveCamera = moveCamera + 1;
            PlayerPrefs.SetInt("MoveCamera", moveCamera);
            FadeSprite.LoadLevelName = thisLevelName;
            FadeSprite.RefadeOut2();
        }
        // All five states are read before any branch so one frame's input is handled consistently.
        int okState = ButtonUtil.State(OkButton);
        int retryState = ButtonUtil.State(RetryButton);
        int nextState = ButtonUtil.State(NextLevelButton);
        int menuState = ButtonUtil.State(BackToMenu);
        int frameState = ButtonUtil.State(Frame);
        // PRESSED and ABORTED only switch the push/unpush animation; actions happen only on
        // RELEASED below.
        if (okState == ButtonUtil.BUTTON_PRESSED) {
            SceneManager.instance.isFinger = false;
            OkButtonSprite.PlayAnim("Push");
        }
        if (retryState == ButtonUtil.BUTTON_PRESSED) {
            SceneManager.instance.isFinger = false;
            RetryButtonSprite.PlayAnim("Push");
        }
        if (nextState == ButtonUtil.BUTTON_PRESSED) {
            SceneManager.instance.isFinger = false;
            NextLevelButtonSprite.PlayAnim("Push");
        }
        if (menuState == ButtonUtil.BUTTON_PRESSED) {
            SceneManager.instance.isFinger = false;
            BackToMenuSprite.PlayAnim("Push");
        }
        if (okState == ButtonUtil.BUTTON_ABORTED) {
            OkButtonSprite.StopAnim();
            OkButtonSprite.PlayAnim("Unpush");
        }
        if (retryState == ButtonUtil.BUTTON_ABORTED) {
            RetryButtonSprite.StopAnim();
            RetryButtonSprite.PlayAnim("Unpush");
        }
        if (nextState == ButtonUtil.BUTTON_ABORTED) {
            NextLevelButtonSprite.StopAnim();
            NextLevelButtonSprite.PlayAnim("Unpush");
        }
        if (menuState == ButtonUtil.BUTTON_ABORTED) {
            BackToMenuSprite.StopAnim();
            BackToMenuSprite.PlayAnim("Unpush");
        }
        // Leaving the level after the frame is open. Below target reloads the same scene; every
        // tenth level goes to a special scene; otherwise the next level named in the CSV is
        // loaded.
        if ((okState == ButtonUtil.BUTTON_RELEASED || frameState == ButtonUtil.BUTTON_RELEASED) && pushed) {
            SceneManager.instance.isFinger = false;
            // Resets the stored shoot position, which OnDestroy saves.
            ShootPosition = new Vector3(2.9f, 17f, 0f);
            // The counter is set to 0 here; the failed-run branch below then raises it to 1.
            PlayerPrefs.SetInt("MoveCamera", 0);
            if (AchievementsManager.instance) AchievementsManager.instance.SaveState();
            if (LocalTofuCounter < targetNumber) {
                int moveCamera = PlayerPrefs.GetInt("MoveCamera");
                moveCamera = moveCamera + 1;
                PlayerPrefs.SetInt("MoveCamera", moveCamera);
                FadeSprite.LoadLevelName = Application.loadedLevelName;
                FadeSprite.RefadeOut();
            } else if (level_number % 10 == 0) {
                if (level_number == 90) {
                    FadeSprite.LoadLevelName = "menu_fake";
                    PlayerPrefs.SetString("Total_Credits_Level", "menu_menu");
                    PlayerPrefs.SetInt("GameComplete", 1);
                    FadeSprite.fadeOut();
                } else if (level_number == 100) {
                    FadeSprite.LoadLevelName = "menu_menu";
                    FadeSprite.fadeOut();
                } else if (DeviceInfo.IsFirstGen) {
                    FadeSprite.LoadLevelName = "menu_memory";
                    PlayerPrefs.SetString("FadeLevel", "inst_" + (level_number / 10));
                    PlayerPrefs.SetString("Total_Level", NextLevelName);
                    FadeSprite.fadeOut();
                } else {
                    FadeSprite.LoadLevelName = "menu_memory";
                    PlayerPrefs.SetString("FadeLevel", "inst_" + (level_number / 10));
                    PlayerPrefs.SetString("Total_Level", NextLevelName);
                    Application.LoadLevel("inst_" + (level_number / 10));
                }
            } else {
                FadeSprite.LoadLevelName = NextLevelName;
                FadeSprite.fadeOut();
            }
            // Stops the frame here so no retry, next or menu release is handled after a scene
            // change has started.
            return;
        }
        if (retryState == ButtonUtil.BUTTON_RELEASED) {
            SceneManager.instance.isFinger = false;
            // Retrying without reaching AwesomeNumber ends the run of consecutive awesome levels.
            if (MultiTofuCounter < AwesomeNumber) PlayerPrefs.SetInt("5AwesomeCount", 0);
            int moveCamera = PlayerPrefs.GetInt("MoveCamera");
            moveCamera = moveCamera + 1;
            PlayerPrefs.SetInt("MoveCamera", moveCamera);
            FadeSprite.LoadLevelName = thisLevelName;
            FadeSprite.RefadeOut2();
        } else if (nextState == ButtonUtil.BUTTON_RELEASED && !pushed) {
            SceneManager.instance.isFinger = false;
            ShowFrame();
            NextLevelButtonSprite.StopAnim();
            NextLevelButtonSprite.PlayAnim("Unpush");
            pushed = true;
        } else if (menuState == ButtonUtil.BUTTON_RELEASED || InputManager.isBackButtonPressed() && !PopupMgr.WasPopupShowingThisFrame()) {
            SceneManager.instance.isFinger = false;
            // Re-enables the communication that Start turned off, since the player is leaving
            // gameplay for a menu.
            SelrivoBase.EnableSelrivoBaseCommunication(true);
            if (DeviceInfo.IsFirstGen) {
                FadeSprite.LoadLevelName = "menu_memory";
                PlayerPrefs.SetString("FadeLevel", "world_" + WorldNumber + "_" + WorldLevel + "_menu");
                FadeSprite.fadeOut();
            } else Application.LoadLevel("world_" + WorldNumber + "_" + WorldLevel + "_menu");
        }
    }

    /// <summary>
    /// Runs only while the frame is hidden, so the scoring, saving and sound happen once. Save runs
    /// first so its stored values are in place when this method reads the level data again.
    /// </summary>
    public virtual void ShowFrame() {
        if (!Frame.active) {
            Save();
            Frame.active = true;
            SetDepth(Frame.transform, 5);
            tofu_score.score = 200 * MultiTofuCounter;
            // Remaining time times 100, floored at 0: TimeLimit 10 and timer 3.5 give 650; a timer
            // of 12 gives 0.
            time_score.score = (int)((TimeLimit - timer <= 0 ? 0 : TimeLimit - timer) * 100);
            if (time_score.score >= 1000 && AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(16);
            tofu_count1.score = LocalTofuCounter;
            tofu_count2.score = AllTofusNumber;
            tofu_score.Restart();
            time_score.Restart();
            tofu_count1.Restart();
            tofu_count2.Restart();
            int totalScore = tofu_score.score + time_score.score;
            // The new-high-score badge replaces "level done" only for a passing run that beats the
            // score stored before this run; autoplay runs never offer the share button.
            if (totalScore > prevScoreInLevel && LocalTofuCounter >= targetNumber) {
                LevelDone.active = false;
                NewHighScore.Hide(false);
                NewHighScoreBoing.Boing();
                if (!launchData_WasAutoplay) SendToFaceBook.Show(true);
            }
            points_score.score = totalScore;
            points_score.StartCount();
            // Read after Save, so y already holds the best rank including this run.
            Vector3 levelData = PlayerPrefsSecure.GetVector3(Application.loadedLevelName);
            int stars = 0;
            // Branches are tested in order: the awesome count first, then exactly the target, then
            // below target, then all tofus, with 2 stars as the remaining case. The stored y is
            // only ever raised.
            if (MultiTofuCounter >= AwesomeNumber) {
                if (two_moonsters && AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(20);
                GameObject wind = GameObject.Find("Wind");
                if (wind != null && AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(9);
                // When the "5Awesome" pref is 0, each new level finished awesome, different from
                // the last one counted, raises 5AwesomeCount; at 5 the achievement call is made
                // without storing the count.
                if (PlayerPrefs.GetInt("5Awesome") == 0) {
                    if (PlayerPrefs.GetString("LastSavedAwesomeLevel") != Application.loadedLevelName) {
                        int awesomeCount = PlayerPrefs.GetInt("5AwesomeCount");
                        awesomeCount = awesomeCount + 1;
                        if (awesomeCount == 5) {
                            if (AchievementsManager.instance != null) AchievementsManager.instance.SetAchievementCompleted(0);
                        } else {
                            PlayerPrefs.SetString("LastSavedAwesomeLevel", Application.loadedLevelName);
                            PlayerPrefs.SetInt("5AwesomeCount", awesomeCount);
                        }
                    }
                } else {
                    PlayerPrefs.SetString("LastSavedAwesomeLevel", Application.loadedLevelName);
                    PlayerPrefs.SetInt("5AwesomeCount", 0);
                }
                stars = 4;
                MarkObject.StopAnim();
                MarkObject.PlayAnim("4");
                NapisObject.StopAnim();
                NapisObject.PlayAnim("4");
                if (!(levelData.y > 4)) levelData.y = 4;
            } else if (LocalTofuCounter == targetNumber) {
                stars = 1;
                MarkObject.StopAnim();
                MarkObject.PlayAnim("1");
                NapisObject.StopAnim();
                NapisObject.PlayAnim("1");
                if (!(levelData.y > 1)) levelData.y = 1;
                PlayerPrefs.SetString("LastSavedAwesomeLevel", Application.loadedLevelName);
                PlayerPrefs.SetInt("5AwesomeCount", 0);
            } else if (LocalTofuCounter < targetNumber) {
                stars = 0;
                MarkObject.StopAnim();
                MarkObject.PlayAnim("0");
                NapisObject.StopAnim();
                NapisObject.PlayAnim("0");
                if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(37);
                PlayerPrefs.SetString("LastSavedAwesomeLevel", Application.loadedLevelName);
                PlayerPrefs.SetInt("5AwesomeCount", 0);
            } else if (LocalTofuCounter == AllTofusNumber) {
                PlayerPrefs.SetString("LastSavedAwesomeLevel", Application.loadedLevelName);
                PlayerPrefs.SetInt("5AwesomeCount", 0);
                stars = 3;
                MarkObject.StopAnim();
                MarkObject.PlayAnim("3");
                NapisObject.StopAnim();
                NapisObject.PlayAnim("3");
                if (!(levelData.y > 3)) levelData.y = 3;
            } else {
                PlayerPrefs.SetString("LastSavedAwesomeLevel", Application.loadedLevelName);
                PlayerPrefs.SetInt("5AwesomeCount", 0);
                stars = 2;
                MarkObject.StopAnim();
                MarkObject.PlayAnim("2");
                NapisObject.StopAnim();
                NapisObject.PlayAnim("2");
                if (!(levelData.y > 2)) levelData.y = 2;
            }
            // Writes back the possibly raised rank while keeping x and z as Save left them.
            PlayerPrefsSecure.SetVector3(Application.loadedLevelName, levelData);
            if (LocalTofuCounter >= targetNumber) OkButton.active = true;
            // Clip per outcome: theClip2 for 4 stars, theClip3 for 0, theClip for the rest.
            if (!soundPlayed) {
                soundPlayed = true;
                if (stars == 4) SoundManager.PlayOnce(theClip2, theVolume, 1);
                else if (stars == 0) SoundManager.PlayOnce(theClip3, theVolume, 1);
                else SoundManager.PlayOnce(theClip, theVolume, 1);
            }
            numStarsEarned = stars;
            BoingEffect frameBoing = Frame.GetComponent<BoingEffect>();
            frameBoing.Boing();
            NapisObject.Hide(true);
            pushed = true;
            GameMenuIsShowing = true;
            // The score is passed in because the coroutine may run after later fields change.
            StartCoroutine_Auto(SendInfoToDatabases(totalScore));
        }
    }

    /// <summary>
    /// Counterpart of ShowFrame's visibility; depth 105 matches the hidden position set in Awake.
    /// </summary>
    public virtual void HideFrame() {
        Frame.active = false;
        SetDepth(Frame.transform, 105);
    }

    /// <summary>
    /// Shown at most once per level: it is skipped if already active or after the target is
    /// reached.
    /// </summary>
    public virtual void ShowTofuCounter() {
        if (!TofuCounter.active && !level_done) {
            TofuCounter.SetActiveRecursively(true);
            BoingEffect boing = TofuCounter.GetComponent<BoingEffect>();
            boing.Boing();
            SetDepth(tofu_counter2.transform, 30);
            Vector3 levelData = PlayerPrefsSecure.GetVector3(thisLevelName);
            // A stored best score of 0 is treated as no previous score, so the high-score counter
            // stays hidden.
            if (levelData.z != 0) {
                highscore_counter1.score = (int)levelData.z;
                if (levelData.y == 4) {
                    HighScoreMark.StopAnim();
                    HighScoreMark.PlayAnim("1");
                } else {
                    HighScoreMark.StopAnim();
                    HighScoreMark.PlayAnim("0");
                }
                highscore_counter1.Restart();
                HighScoreCounter.active = true;
                boing = HighScoreCounter.GetComponent<BoingEffect>();
                boing.Boing();
                SetDepth(highscore_counter1.transform, 30);
                SetDepth(HighScoreMark.transform, 30);
            }
        }
    }

    public virtual void HideTofuCounter() {
        TofuCounter.active = false;
        SetDepth(tofu_counter2.transform, 105);
    }

    public virtual void ShowBackToMenu() {
        BackToMenu.active = true;
    }

    public virtual void HideBackToMenu() {
        BackToMenu.active = false;
    }

    public virtual void ShowRetryButton() {
        if (!RetryButton.active) {
            RetryButton.active = true;
            BoingEffect boing = RetryButton.GetComponent<BoingEffect>();
            boing.Boing();
        }
    }

    public virtual void HideRetryButton() {
        RetryButton.active = false;
    }

    public virtual void ShowNextButton() {
        if (!NextLevelButton.active) {
            NextLevelButton.active = true;
            BoingEffect boing = NextLevelButton.GetComponent<BoingEffect>();
            boing.Boing();
        }
    }

    /// <summary>
    /// Only reacts while hidden, so repeated calls do not replay the boing.
    /// </summary>
    public virtual void ShowNapis() {
        if (NapisObject.IsHidden()) {
            NapisObject.Hide(false);
            BoingEffect boing = NapisObject.GetComponent<BoingEffect>();
            boing.Boing();
        }
    }

    public virtual void HideNextButton() {
        NextLevelButton.active = false;
    }

    /// <summary>
    /// Shows the indicator only when PreviousLaunchIndicator reports an earlier launch, otherwise
    /// hides it.
    /// </summary>
    public virtual void ShowPreviousLaunchIndicator() {
        if (PreviousLaunchIndicator.HadPreviousLaunch()) previousLaunchIndicator.Show();
        else previousLaunchIndicator.Hide();
    }

    public virtual void HidePreviousLaunchIndicator() {
        previousLaunchIndicator.Hide();
    }

    public virtual void SetPreviousLaunchIndicator(float position, float angle) {
        previousLaunchIndicator.Set(position, angle);
    }

    public virtual void HintMenuIsDisplayed(bool isShowing) {
        GameMenuIsShowing = isShowing;
    }

    /// <summary>
    /// Sends nothing for autoplay runs. Analytics events need an initialized Flurry, while the
    /// launch event and debug form depend only on the autoplay check and the debug flag.
    /// </summary>
    public virtual IEnumerator SendInfoToDatabases(int scoreToSend) {
        if (!launchData_WasAutoplay) {
            if (Flurry.IsInitialized()) {
                string lvlStr = null;
                // Levels up to 20 are logged alone; higher ones fall into blocks of 5, e.g. 37
                // gives (36/5)*5 = 35 and "36-40", and 21 gives "21-25".
                if (level_number <= 20) lvlStr = level_number.ToString();
                else {
                    int levelIncr = 5;
                    int lvlBase = (level_number - 1) / levelIncr * levelIncr;
                    lvlStr = (lvlBase + 1).ToString() + "-" + (lvlBase + levelIncr).ToString();
                }
                string eventParams = "world:" + WorldNumber + ";level:" + level_number + ";jujubees:" + LocalTofuCounter + ";score:" + scoreToSend + ";launch_time:" + launchData_Time;
                Flurry.LogEvent("ALevelEnded_" + lvlStr, eventParams);
                Flurry.LogEvent("LevelEnded", eventParams);
            }
            // A brace-delimited key:value string built by concatenation, including the stars set
            // earlier in ShowFrame.
            string json = " { position:" + launchData_Position + ", angle:" + launchData_Angle + ", power:" + launchData_Power + ", time:" + launchData_Time + ", world:" + WorldNumber + ", level:" + level_number + ", jujubees:" + LocalTofuCounter + ", score:" + scoreToSend + ", stars:" + numStarsEarned + " }";
            SelrivoBase.PostEvent("launch", string.Empty, json, SelrivoBaseEventQueue.Spam);
            // The form post happens only with the debug flag on; yielding the request keeps the
            // coroutine alive until it completes.
            if (GameDebug.ShowMonsterLaunchInfo) {
                string submitHighScoreURL = "http://dev.highscores.example/submithighscore.php";
                WWWForm submitForm = new WWWForm();
                submitForm.AddField("LaunchedPosition", launchData_Position.ToString());
                submitForm.AddField("LaunchedAngle", launchData_Angle.ToString());
                submitForm.AddField("LaunchedPower", launchData_Power.ToString());
                submitForm.AddField("LaunchedTime", launchData_Time.ToString());
                submitForm.AddField("device", iPhoneSettings.generation.ToString());
                submitForm.AddField("build", BjjSystemUtils.GetBuildVersion());
                submitForm.AddField("unity", Application.unityVersion);
                submitForm.AddField("timestamp", Utils.GetTimeStamp().ToString());
                submitForm.AddField("GameWorld", WorldNumber);
                submitForm.AddField("GameLevel", Application.loadedLevelName);
                submitForm.AddField("GameScore", scoreToSend);
                submitForm.AddField("LevelNumStars", numStarsEarned);
                WWW w = new WWW(submitHighScoreURL, submitForm);
                yield return w;
            }
        }
    }

    /// <summary>
    /// Updates all persistent results for the run once: the best score and TotalScore, TotalTofu,
    /// best rank and per-group rank sums, unlocking of the next level, and achievement checks.
    /// Nothing is written while saveLevelRank is 0.
    /// </summary>
    public virtual void Save() {
        if (!LevelWasSaved) {
            SetLevelScore();
            if (saveLevelRank > 0) {
                LevelWasSaved = true;
                int tofuPoints = 200 * MultiTofuCounter;
                int timePoints = (int)((TimeLimit - timer <= 0 ? 0 : TimeLimit - timer) * 100);
                Vector3 levelData = PlayerPrefsSecure.GetVector3(Application.loadedLevelName);
                int levelScore = tofuPoints + timePoints;
                // Stores the higher of the old and new best score at once; e.g. 1450 against a
                // stored 1200 keeps 1450.
                PlayerPrefsSecure.SetVector3(Application.loadedLevelName, new Vector3(1, levelData.y, levelScore <= levelData.z ? levelData.z : levelScore));
                if (!(levelScore <= levelData.z)) {
                    // Adds only the improvement, 250 in that example, so TotalScore stays the sum
                    // of per-level bests.
                    int totalScore = Utils.AddToPlayerPrefsSecure("TotalScore", (int)(levelScore - levelData.z));
                    if (SyrorexSecurity.CheckInvalidPlayerPrefsIntCritical("TotalScore")) {
                        // The local copy's z is raised only when the check returns true; the later
                        // rank write takes z from this copy.
                        levelData.z = levelScore;
                        if (AchievementsManager.instance != null) AchievementsManager.instance.UpdateLeaderboardScore(LEADERBOARDNAMES.SCORE, totalScore);
                        SelrivoBase.PostEvent("new_high_score", string.Empty, "{level:" + level_number + ", total_score:" + totalScore + "}", SelrivoBaseEventQueue.NonCritical);
                        if (PlayerPrefsSecure.HadUnverifiedVector3(Application.loadedLevelName)) {
                            SyrorexSecurity.PostInvalidPlayerPref(Application.loadedLevelName, 0, string.Empty);
                            PlayerPrefsSecure.RemoveUnverifiedVector3(Application.loadedLevelName);
                        }
                    }
                }
                // Tofus count unless this is an autoplay run and the autoplay hint was already
                // used; fat tofus count 5 each, e.g. 7 collected with 2 fat gives 7 - 2 + 10 = 15.
                if (!launchData_WasAutoplay || !hintMgr.HasAutoPlayHintBeenUsed()) {
                    int tofuEarned = LocalTofuCounter;
                    tofuEarned = tofuEarned - LocalFatTofuCounter + LocalFatTofuCounter * 5;
                    Utils.AddToPlayerPrefsSecure("TotalTofu", tofuEarned);
                    SyrorexSecurity.CheckInvalidPlayerPrefsIntCritical("TotalTofu");
                }
                if (launchData_WasAutoplay) hintMgr.MarkAutoPlayHintUsed();
                if (!scoreOnce) {
                    oldScore = (int)levelData.y;
                    scoreOnce = true;
                }
                string completeKey = "World_" + WorldNumber + "_" + WorldLevel + "_Complete";
                string completeSumKey = "World_" + WorldNumber + "_" + WorldLevel + "_CompleteSum";
                // The sum grows by the rank gained, e.g. a stored rank of 1 raised to 4 adds 3, so
                // replaying without improving adds nothing.
                if (!(saveLevelRank <= levelData.y)) {
                    int completeSum = PlayerPrefs.GetInt(completeSumKey);
                    completeSum = (int)(completeSum + (saveLevelRank - levelData.y));
                    PlayerPrefs.SetInt(completeSumKey, completeSum);
                }
                PlayerPrefsSecure.SetVector3(Application.loadedLevelName, new Vector3(1, levelData.y <= saveLevelRank ? saveLevelRank : levelData.y, levelData.z));
                // x is 0 when the next level has never been unlocked; unlocking it bumps the
                // completed-level count for this group once.
                if (PlayerPrefsSecure.GetVector3(NextLevelName).x == 0) {
                    PlayerPrefsSecure.SetVector3(NextLevelName, new Vector3(1f, 0f, 0f));
                    int completedLevels = PlayerPrefs.GetInt(completeKey);
                    completedLevels = completedLevels + 1;
                    PlayerPrefs.SetInt(completeKey, completedLevels);
                    if (level_number <= 90 && AchievementsManager.instance != null) AchievementsManager.instance.AddCompletedLevelsCount();
                }
                int perfectWorlds = 0;
                int world11 = PlayerPrefs.GetInt("World_1_1_CompleteSum");
                int world12 = PlayerPrefs.GetInt("World_1_2_CompleteSum");
                int world13 = PlayerPrefs.GetInt("World_1_3_CompleteSum");
                int world21 = PlayerPrefs.GetInt("World_2_1_CompleteSum");
                int world22 = PlayerPrefs.GetInt("World_2_2_CompleteSum");
                int world23 = PlayerPrefs.GetInt("World_2_3_CompleteSum");
                int world31 = PlayerPrefs.GetInt("World_3_1_CompleteSum");
                int world32 = PlayerPrefs.GetInt("World_3_2_CompleteSum");
                int world33 = PlayerPrefs.GetInt("World_3_3_CompleteSum");
                // A group counts as perfect when its rank sum is exactly 40.
                if (world11 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(30);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world12 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(29);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world13 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(28);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world21 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(27);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world22 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(26);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world23 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(25);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world31 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(24);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world32 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(23);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (world33 == 40) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(22);
                    perfectWorlds = perfectWorlds + 1;
                }
                if (perfectWorlds == 9) {
                    if (AchievementsManager.instance) AchievementsManager.instance.SetAchievementCompleted(33);
                    perfectWorlds = perfectWorlds + 1;
                }
                // These checks run only when the stored best score of "world_3_3_10" is at least
                // level90Target.
                if (!(PlayerPrefsSecure.GetVector3("world_3_3_10").z < level90Target)) {
                    // Integer division of the nine sums by 90, e.g. sums totalling 270 give 3 and
                    // 269 give 2.
                    int averageRank = (world11 + world12 + world13 + world21 + world22 + world23 + world31 + world32 + world33) / 90;
                    if (AchievementsManager.instance != null) {
                        if (averageRank >= 3 && PlayerPrefs.GetInt("All_Levels_Superowo") == 0) AchievementsManager.instance.SetAchievementCompleted(34);
                        if (averageRank >= 2 && PlayerPrefs.GetInt("2_starsaa") == 0) AchievementsManager.instance.SetAchievementCompleted(35);
                        if (averageRank >= 1 && PlayerPrefs.GetInt("Just_Fineaa") == 0) AchievementsManager.instance.SetAchievementCompleted(36);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaves saveLevelRank unchanged below target. With target 5, 8 tofus in all and
    /// MultiTofuCounter below AwesomeNumber: 5 collected gives 1, 8 gives 3, 6 gives 2.
    /// </summary>
    public virtual void SetLevelScore() {
        if (LocalTofuCounter >= targetNumber) {
            if (MultiTofuCounter >= AwesomeNumber) saveLevelRank = 4;
            else if (LocalTofuCounter == targetNumber) saveLevelRank = 1;
            else if (LocalTofuCounter == AllTofusNumber) saveLevelRank = 3;
            else saveLevelRank = 2;
        }
    }

    /// <summary>
    /// Builds e.g. "New High Score on Level 12: 1450!" from the shown points total; nothing is
    /// posted without an AchievementsManager instance.
    /// </summary>
    public virtual void SendHighScoreToFaceBook() {
        if (AchievementsManager.instance != null) {
            string levelText = "Level " + level_number;
            string message = "New High Score on " + levelText + ": " + points_score.score + "!";
            AchievementsManager.instance.PostScoreInfoToFacebook(message);
        }
    }
}
