/*
 * Drives one level-select button. On its first Update it reads the level's saved record to decide
 * whether the button is unlocked and which status animation to show. After that, each frame it
 * pulses the bubble sprite and, if unlocked, starts loading the level when the hit object is
 * released. The scene must hold a "Fade_Graphics" object with a FadeInOut component, because Start
 * and the release path look it up by name and use it directly.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadLevelButton : MonoBehaviour
{
    public LoadLevelButton()
    {
        this.levelToLoad = "wpisz nazwe levelu";
        this.MapsInArea = 10;
        this.FirstTime = true;
    }

    public virtual void Awake()
    {
        // Random.Range(int,int) gives a whole number from 0 to 29, so each button starts its pulse
        // at a different phase.
        this.Timer = (float)UnityEngine.Random.Range(0, 30);
    }

    public virtual void Start()
    {
        GameObject fade_Graphics = GameObject.Find("Fade_Graphics");
        FadeInOut component = fade_Graphics.GetComponent<FadeInOut>();
        component.LoadLevelName = this.levelToLoad;
        component.fadeIn();
    }

    public virtual void Update()
    {
        // Runs once, on the first Update rather than in Start. The record is keyed by levelToLoad:
        // x == 1 marks the level as unlocked and y picks the rating animation.
        if (this.FirstTime)
        {
            this.Unlocked = false;
            Vector3 record = PlayerPrefsSecure.GetVector3(this.levelToLoad);
            if (record.x == 1f || this.AllwaysActive || GameDebug.UnlockAllLevels)
            {
                this.Unlocked = true;
            }
            else
            {
                this.Unlocked = false;
            }
            if (this.Unlocked)
            {
                // Only y values 0 through 4 change the animation; any other value leaves the
                // sprite's current animation playing.
                if (record.y == 0f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("Tofu");
                }
                if (record.y == 1f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("1Star");
                }
                if (record.y == 2f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("2Star");
                }
                if (record.y == 3f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("3Star");
                }
                if (record.y == 4f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("Superstar");
                }
            }
            else
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("Lock");
                // Turning the bubble off here also stops the pulse below for locked buttons.
                this.BubbleObject.active = false;
            }
            this.FirstTime = false;
        }
        if (this.BubbleObject.active)
        {
            // Together the two additions advance Timer by four times smoothDeltaTime per frame.
            this.Timer = this.Timer + Time.smoothDeltaTime;
            this.Timer = this.Timer + Time.smoothDeltaTime * 3f;
            // Scale x and y move in opposite directions between 0.98 and 1.02. At Timer = π/2,
            // pulse is 0.02, giving x 1.02 and y 0.98.
            float pulse = Mathf.Sin(this.Timer) * 0.02f;
            Vector3 scale = this.BubbleObject.transform.localScale;
            scale.x = 1f + pulse;
            this.BubbleObject.transform.localScale = scale;
            scale = this.BubbleObject.transform.localScale;
            scale.y = 1f - pulse;
            this.BubbleObject.transform.localScale = scale;
        }
        if (this.Unlocked)
        {
            int state = ButtonUtil.State(this.hitObject);
            if (state == ButtonUtil.BUTTON_RELEASED)
            {
                PlayerPrefs.SetFloat("PlayerLevelX", 2.9f);
                PlayerPrefs.SetFloat("PlayerLevelY", 17f);
                PlayerPrefs.SetFloat("PlayerLevelZ", 0f);
                PlayerPrefs.SetInt("MoveCamera", 0);
                GameObject fade_Graphics = GameObject.Find("Fade_Graphics");
                FadeInOut component = fade_Graphics.GetComponent<FadeInOut>();
                component.LoadLevelName = this.levelToLoad;
                // The tutorial path is taken only for "world_1_1_01" when "Total_Last_Played" is
                // empty. Every other case stores the target in "FadeLevel" and routes through
                // "menu_memory".
                if (this.levelToLoad != "world_1_1_01" || !(PlayerPrefs.GetString("Total_Last_Played") == string.Empty))
                {
                    PlayerPrefs.SetString("FadeLevel", component.LoadLevelName);
                    component.LoadLevelName = "menu_memory";
                    // Non-first-gen devices load the stored level directly and push LoadingLvl to
                    // z = 5. First-gen devices fade out to "menu_memory" instead, leaving
                    // "FadeLevel" for the next step.
                    if (!DeviceInfo.IsFirstGen)
                    {
                        Application.LoadLevel(PlayerPrefs.GetString("FadeLevel"));
                        Vector3 position = this.LoadingLvl.transform.position;
                        position.z = 5f;
                        this.LoadingLvl.transform.position = position;
                    }
                    else
                    {
                        component.fadeOut();
                    }
                }
                else
                {
                    component.BlackToTutorial();
                }
            }
        }
    }

    public virtual void Main()
    {
    }

    /// <summary>
    /// Serves both as the PlayerPrefsSecure key for this level's record and as the scene name
    /// handed to FadeInOut.
    /// </summary>
    public string levelToLoad;

    public GameObject hitObject;

    public int MapsInArea;

    public GameObject BubbleObject;

    private float Timer;

    /// <summary>
    /// Set once in the first Update; it gates the release check on every later frame.
    /// </summary>
    private bool Unlocked;

    public PackedSprite StatusObject;

    private bool FirstTime;

    public bool AllwaysActive;

    public GameObject LoadingLvl;
}
