using System;
using UnityEngine;

/// <summary>
/// Level button: shows lock or star status from the saved Vector3 for levelToLoad and loads the
/// level on release.
/// </summary>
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
        // Random phase 0 to 29 so bubbles on several buttons do not pulse together.
        this.Timer = (float)UnityEngine.Random.Range(0, 30);
    }

    public virtual void Start()
    {
        GameObject gameObject = GameObject.Find("Fade_Graphics");
        FadeInOut component = gameObject.GetComponent<FadeInOut>();
        // Sets the fade target before fadeIn so the fade object holds this button's level.
        component.LoadLevelName = this.levelToLoad;
        component.fadeIn();
    }

    public virtual void Update()
    {
        bool flag = true;
        if (this.FirstTime)
        {
            this.Unlocked = false;
            // x == 1 marks the level unlocked; y is the star count 0 to 4, and other y values
            // leave the status animation unchanged.
            Vector3 vector3 = PlayerPrefsSecure.GetVector3(this.levelToLoad);
            if (vector3.x == 1f || this.AllwaysActive || GameDebug.UnlockAllLevels)
            {
                this.Unlocked = true;
            }
            else
            {
                this.Unlocked = false;
            }
            if (this.Unlocked)
            {
                if (vector3.y == 0f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("Tofu");
                }
                if (vector3.y == 1f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("1Star");
                }
                if (vector3.y == 2f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("2Star");
                }
                if (vector3.y == 3f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("3Star");
                }
                if (vector3.y == 4f)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("Superstar");
                }
            }
            else
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("Lock");
                // A locked button's bubble is hidden, which also stops the pulse below.
                this.BubbleObject.active = false;
            }
            this.FirstTime = false;
        }
        // The pulse is applied only while the bubble is active, which the lock branch prevents for
        // locked levels.
        if (this.BubbleObject.active == flag)
        {
            this.Timer = this.Timer + Time.smoothDeltaTime;
            // Together the two lines advance the phase by 4 radians per second; x and y scale in
            // opposite directions by 2 percent.
            this.Timer = this.Timer + Time.smoothDeltaTime * 3f;
            float single = Mathf.Sin(this.Timer) * 0.02f;
            Vector3 scale = this.BubbleObject.transform.localScale;
            scale.x = 1f + single;
            this.BubbleObject.transform.localScale = scale;
            scale = this.BubbleObject.transform.localScale;
            scale.y = 1f - single;
            this.BubbleObject.transform.localScale = scale;
        }
        if (this.Unlocked)
        {
            int num = ButtonUtil.State(this.hitObject);
            if (num == ButtonUtil.BUTTON_RELEASED)
            {
                // Resets the player start position and camera flag that the next level reads.
                PlayerPrefs.SetFloat("PlayerLevelX", 2.9f);
                PlayerPrefs.SetFloat("PlayerLevelY", 17f);
                PlayerPrefs.SetFloat("PlayerLevelZ", 0f);
                PlayerPrefs.SetInt("MoveCamera", 0);
                GameObject gameObject = GameObject.Find("Fade_Graphics");
                FadeInOut component = gameObject.GetComponent<FadeInOut>();
                component.LoadLevelName = this.levelToLoad;
                // Goes to the tutorial only for world_1_1_01 when nothing has been played yet;
                // everything else goes through menu_memory.
                if (this.levelToLoad != "world_1_1_01" || !(PlayerPrefs.GetString("Total_Last_Played") == string.Empty))
                {
                    // FadeLevel keeps the real target while LoadLevelName points to menu_memory.
                    PlayerPrefs.SetString("FadeLevel", component.LoadLevelName);
                    component.LoadLevelName = "menu_memory";
                    if (!DeviceInfo.IsFirstGen)
                    {
                        // On non-first-gen devices the level loads at once, skipping the fade.
                        Application.LoadLevel(PlayerPrefs.GetString("FadeLevel"));
                        int num1 = 5;
                        Vector3 vector33 = this.LoadingLvl.transform.position;
                        vector33.z = (float)num1;
                        this.LoadingLvl.transform.position = vector33;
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

    public string levelToLoad;

    public GameObject hitObject;

    public int MapsInArea;

    public GameObject BubbleObject;

    private float Timer;

    private bool Unlocked;

    public PackedSprite StatusObject;

    private bool FirstTime;

    public bool AllwaysActive;

    public GameObject LoadingLvl;
}
