/*
 * Handles a main-menu button. It plays the Push and Unpush animations as the hit object is pressed
 * or aborted. On release it either opens Game Center achievements or sets up the FadeInOut object
 * to leave the menu. Start fades in, marks "Total_Level" as "menu_menu", and hides a Game Center
 * button when isGameCenterAvailable returns true.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadLevelButtonMenu : MonoBehaviour
{
    public LoadLevelButtonMenu()
    {
        this.levelToLoad = "wpisz nazwe levelu";
        this.MapsInArea = 10;
        this.FirstTime = true;
    }

    public virtual void Start()
    {
        GameObject fade_Graphics = GameObject.Find("Fade_Graphics");
        FadeInOut component = fade_Graphics.GetComponent<FadeInOut>();
        component.LoadLevelName = this.levelToLoad;
        component.fadeIn();
        PlayerPrefs.SetString("Total_Level", "menu_menu");
        if (this.isGameCenterButt && GameCenterBinding.isGameCenterAvailable())
        {
            // Both the object itself and all its children are deactivated.
            base.gameObject.active = false;
            base.gameObject.SetActiveRecursively(false);
        }
    }

    public virtual void Update()
    {
        int state = ButtonUtil.State(this.hitObject);
        if (state == ButtonUtil.BUTTON_PRESSED)
        {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("Push");
        }
        else if (state == ButtonUtil.BUTTON_ABORTED)
        {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("Unpush");
        }
        else if (state == ButtonUtil.BUTTON_RELEASED)
        {
            if (!this.isGameCenterButt)
            {
                PlayerPrefs.SetFloat("PlayerLevelX", 2.9f);
                PlayerPrefs.SetFloat("PlayerLevelY", 17f);
                PlayerPrefs.SetFloat("PlayerLevelZ", 0f);
                PlayerPrefs.SetInt("MoveCamera", 0);
                GameObject fade_Graphics = GameObject.Find("Fade_Graphics");
                FadeInOut component = fade_Graphics.GetComponent<FadeInOut>();
                component.LoadLevelName = this.levelToLoad;
                // isTofuButton and isStartButton are checked independently. A tofu button that is
                // not also a start button therefore reaches the final else as well and calls
                // fadeOut a second time.
                if (this.isTofuButton)
                {
                    PlayerPrefs.SetString("Total_Level", "menu_menu");
                    component.fadeOut();
                }
                if (this.isStartButton)
                {
                    // A start button resumes the last played level when one is stored; with none
                    // it plays the intro. First-gen devices save the target in "FadeLevel" and
                    // fade out to "menu_memory"; others load it at once.
                    if (PlayerPrefs.GetString("Total_Last_Played") != string.Empty)
                    {
                        component.LoadLevelName = PlayerPrefs.GetString("Total_Last_Played");
                        if (DeviceInfo.IsFirstGen)
                        {
                            PlayerPrefs.SetString("FadeLevel", component.LoadLevelName);
                            component.LoadLevelName = "menu_memory";
                            component.fadeOut();
                        }
                        else
                        {
                            Application.LoadLevel(component.LoadLevelName);
                        }
                    }
                    else
                    {
                        component.BlackToIntro();
                    }
                }
                else
                {
                    component.fadeOut();
                }
            }
            else
            {
                GameCenterBinding.showAchievements();
            }
        }
    }

    public virtual void Main()
    {
    }

    /// <summary>
    /// Scene name given to FadeInOut; a start button replaces it with the last played level when
    /// one exists.
    /// </summary>
    public string levelToLoad;

    private RaycastHit hit;

    public GameObject hitObject;

    public int MapsInArea;

    public GameObject BubbleObject;

    public PackedSprite sprite;

    private float Timer;

    private bool FirstTime;

    public bool isStartButton;

    public bool isTofuButton;

    /// <summary>
    /// When set, a release shows achievements and skips all of the level-loading steps.
    /// </summary>
    public bool isGameCenterButt;
}
