/*
 * Drives a world-select button. On its first Update it reads the completed-level count and the
 * rating sum for its world and level from PlayerPrefs, shows the count, a rating or lock icon and
 * a chapter frame, and decides whether the button can be clicked. A level stays locked when its
 * sum is 0, unless AlwaysActive or GameDebug.UnlockAllLevels is set or the previous level of the
 * same world has 10 completed levels. After that, each release on the hit object stores the spawn
 * prefs and fades out to levelToLoad.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadLevelButtonWorldSelect : MonoBehaviour
{
    public LoadLevelButtonWorldSelect()
    {
        this.levelToLoad = "wpisz nazwe levelu";
        this.MapsInArea = 10;
        this.isFirst = true;
        this.WorldNumber = 1;
        this.WorldLevel = 1;
        this.CanClick = true;
    }

    public virtual void Awake()
    {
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
        if (this.isFirst)
        {
            this.isFirst = false;
            // With WorldNumber 2 and WorldLevel 3 the keys are "World_2_3_Complete" and
            // "World_2_3_CompleteSum". A missing key reads as 0, which counts as locked.
            string completeKey = "World_" + this.WorldNumber + "_" + this.WorldLevel + "_Complete";
            string completeSumKey = "World_" + this.WorldNumber + "_" + this.WorldLevel + "_CompleteSum";
            int completedLevels = PlayerPrefs.GetInt(completeKey);
            int sum = PlayerPrefs.GetInt(completeSumKey);
            // The count is played as an animation named by its digits, so a count of 7 plays the
            // animation "7".
            string numberAnim = string.Empty + completedLevels;
            this.NumberObject.StopAnim();
            this.NumberObject.PlayAnim(numberAnim);
            // Bands: 0 is locked, below 10 is tofu, 10 to 19 is one star, 20 to 29 two, 30 to 39
            // three, and exactly 40 is superstar. A sum of 0 on an always-active button falls into
            // the below-10 band. A sum above 40 matches no band and leaves the sprites unchanged.
            if (sum == 0 && !this.AlwaysActive && !GameDebug.UnlockAllLevels)
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("Lock");
                this.CanClick = false;
                if (this.ChapterObject != null)
                {
                    this.ChapterObject.StopAnim();
                    this.ChapterObject.PlayAnim("0");
                }
            }
            else if (sum < 10)
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("tofu");
                if (this.ChapterObject != null)
                {
                    this.ChapterObject.StopAnim();
                    this.ChapterObject.PlayAnim("1");
                }
            }
            else if (sum >= 10 && sum < 20)
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("1star");
                if (this.ChapterObject != null)
                {
                    this.ChapterObject.StopAnim();
                    this.ChapterObject.PlayAnim("1");
                }
            }
            else if (sum >= 20 && sum < 30)
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("2star");
                if (this.ChapterObject != null)
                {
                    this.ChapterObject.StopAnim();
                    this.ChapterObject.PlayAnim("1");
                }
            }
            else if (sum >= 30 && sum < 40)
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("3star");
                if (this.ChapterObject != null)
                {
                    this.ChapterObject.StopAnim();
                    this.ChapterObject.PlayAnim("1");
                }
            }
            else if (sum == 40)
            {
                this.StatusObject.StopAnim();
                this.StatusObject.PlayAnim("superstar");
                if (this.ChapterObject != null)
                {
                    this.ChapterObject.StopAnim();
                    this.ChapterObject.PlayAnim("1");
                }
            }
            // Unlocking through the previous level only resets the status sprite and CanClick, so
            // ChapterObject keeps its "0" frame. The first level of a world never unlocks this
            // way.
            if (!this.AlwaysActive && !GameDebug.UnlockAllLevels && sum == 0 && this.WorldLevel > 1)
            {
                string previousCompleteKey = "World_" + this.WorldNumber + "_" + (this.WorldLevel - 1) + "_Complete";
                int previousCompletedLevels = PlayerPrefs.GetInt(previousCompleteKey);
                if (previousCompletedLevels == 10)
                {
                    this.StatusObject.StopAnim();
                    this.StatusObject.PlayAnim("tofu");
                    this.CanClick = true;
                }
            }
        }
        if (this.CanClick)
        {
            int state = ButtonUtil.State(this.hitObject);
            if (state == ButtonUtil.BUTTON_RELEASED)
            {
                PlayerPrefs.SetFloat("PlayerLevelX", 2.9f);
                PlayerPrefs.SetFloat("PlayerLevelY", 17f);
                PlayerPrefs.SetFloat("PlayerLevelZ", 0f);
                PlayerPrefs.SetInt("MoveCamera", 0);
                GameObject fade_Graphics = GameObject.Find("Fade_Graphics");
                FadeInOut fadeInOut = fade_Graphics.GetComponent<FadeInOut>();
                fadeInOut.LoadLevelName = this.levelToLoad;
                // The same three position prefs and MoveCamera flag are written here as by the
                // level buttons before the fade starts.
                fadeInOut.fadeOut();
            }
        }
    }

    public virtual void Main()
    {
    }

    public string levelToLoad;

    public GameObject hitObject;

    public int MapsInArea;

    public PackedSprite NumberObject;

    public PackedSprite StatusObject;

    public PackedSprite ChapterObject;

    private bool isFirst;

    public int WorldNumber;

    public int WorldLevel;

    public bool AlwaysActive;

    /// <summary>
    /// Public and true by default. The first Update clears it only for a locked level, after which
    /// release input is ignored.
    /// </summary>
    public bool CanClick;
}
