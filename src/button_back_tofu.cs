/*
 * Back button that returns to the world menu stored under Total_Level in PlayerPrefs. It swaps in
 * world_2_menu_alt or world_3_menu_alt when the summed World_x_y_CompleteSum values fall short of
 * World1 (75) or World2 (150). A release, or the back key when no popup showed this frame,
 * triggers it. First-generation devices fade out through the Fade_Graphics FadeInOut, and others
 * load the scene at once.
 */
using System;

[System.Serializable]
public class button_back_tofu : UnityEngine.MonoBehaviour{
    public string levelToLoad;
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    private int World1;
    private int World2;
    public button_back_tofu() {
        this.levelToLoad = "wpisz nazwe levelu";
        this.World1 = 75;
        this.World2 = 150;
    }
    public virtual void Awake() {
    }
    public virtual void Update() {
        int state = ButtonUtil.State(this.hitObject);
        if(state == ButtonUtil.BUTTON_PRESSED) {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("Push");
        }
        else if(state == ButtonUtil.BUTTON_ABORTED) {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("Unpush");
        }
        else if(state == ButtonUtil.BUTTON_RELEASED || InputManager.isBackButtonPressed() && ! PopupMgr.WasPopupShowingThisFrame()) {
            UnityEngine.GameObject fade_Graphics; FadeInOut component;
            fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
            component = fade_Graphics.GetComponent<FadeInOut>();
            // The saved name is the default target; only the two world menus are checked further.
            component.LoadLevelName = UnityEngine.PlayerPrefs.GetString("Total_Level");
            if(component.LoadLevelName == "world_2_menu") {
                string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                int a1 = UnityEngine.PlayerPrefs.GetInt(con1);
                int a2 = UnityEngine.PlayerPrefs.GetInt(con2);
                int a3 = UnityEngine.PlayerPrefs.GetInt(con3);
                // With sums 20, 20 and 20, missingStars is 75 - 60 = 15, so the _alt menu replaces
                // world_2_menu; at 0 or below the saved name stays as read.
                int missingStars = checked(this.World1 - a1 - a2 - a3);
                if(missingStars > 0) {
                    component.LoadLevelName = "world_2_menu_alt";
                }
            }
            else {
                if(component.LoadLevelName == "world_3_menu") {
                    string con4 = "World_2_1_CompleteSum"; string con5 = "World_2_2_CompleteSum"; string con6 = "World_2_3_CompleteSum";
                    string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                    int a4 = UnityEngine.PlayerPrefs.GetInt(con4);
                    int a5 = UnityEngine.PlayerPrefs.GetInt(con5);
                    int a6 = UnityEngine.PlayerPrefs.GetInt(con6);
                    int a1 = UnityEngine.PlayerPrefs.GetInt(con1);
                    int a2 = UnityEngine.PlayerPrefs.GetInt(con2);
                    int a3 = UnityEngine.PlayerPrefs.GetInt(con3);
                    // All six world-1 and world-2 sums count here; for example 140 in total leaves
                    // 10 missing and selects world_3_menu_alt.
                    int missingStars = checked(this.World2 - a4 - a5 - a6 - a1 - a2 - a3);
                    if(missingStars > 0) {
                        component.LoadLevelName = "world_3_menu_alt";
                    }
                }
            }
            // Only first-generation devices use the fader; the rest switch scenes immediately.
            if(DeviceInfo.IsFirstGen) {
                component.fadeOut();
            }
            else {
                UnityEngine.Application.LoadLevel(component.LoadLevelName);
            }
        }
    }
    public virtual void Main() {
    }
}
