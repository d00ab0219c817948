/*
 * Back button that returns to the world menu saved in PlayerPrefs under Total_Level. It switches
 * to an _alt menu when too few stars are stored. On release, or on the back key when no popup
 * showed this frame, it reads the target. If the target is world_2_menu or world_3_menu, it
 * compares the summed World_x_y_CompleteSum values with World1 (75) or World2 (150).
 * First-generation devices then fade out through the Fade_Graphics FadeInOut, and others load the
 * scene directly.
 */
using System;

[System.Serializable]
public class button_back_to_tofu : UnityEngine.MonoBehaviour{
    public string levelToLoad;
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    /// <summary>
    /// World1 is compared with the three world-1 sums; World2 is compared with all six sums of
    /// worlds 1 and 2.
    /// </summary>
    private int World1;
    private int World2;
    public button_back_to_tofu() {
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
            // Any saved name other than the two world menus is used unchanged.
            component.LoadLevelName = UnityEngine.PlayerPrefs.GetString("Total_Level");
            if(component.LoadLevelName == "world_2_menu") {
                string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                int a1 = UnityEngine.PlayerPrefs.GetInt(con1);
                int a2 = UnityEngine.PlayerPrefs.GetInt(con2);
                int a3 = UnityEngine.PlayerPrefs.GetInt(con3);
                // Stars still missing; with 30, 25 and 10 stored, missingStars = 75 - 65 = 10 > 0, so
                // the locked menu is loaded. checked throws OverflowException if the stored sums are
                // extreme.
                int missingStars = checked(this.World1 - a1 - a2 - a3);
                if(missingStars > 0) {
                    component.LoadLevelName = "world_2_menu_alt";
                }
                else {
                    // At zero or fewer missing stars the plain menu name is kept.
                    component.LoadLevelName = "world_2_menu";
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
                    // World 3 needs all six sums to reach 150; world 1 at 75 plus world 2 at 60
                    // gives 150 - 135 = 15 > 0, so world_3_menu_alt loads.
                    int missingStars = checked(this.World2 - a4 - a5 - a6 - a1 - a2 - a3);
                    if(missingStars > 0) {
                        component.LoadLevelName = "world_3_menu_alt";
                    }
                    else {
                        component.LoadLevelName = "world_3_menu";
                    }
                }
            }
            // The fade here goes straight to the target, with no menu_memory step or FadeLevel
            // key.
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
