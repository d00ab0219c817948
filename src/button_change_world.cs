/*
 * Handles one or two world-change buttons on a menu. On release of the first button, WorldNumber
 * picks a star check: 1 or 3 compare the three world-1 sums with World1 (75), and 2 compares all
 * six world-1 and world-2 sums with World2 (150). A shortfall picks an _alt menu unless
 * GameDebug.UnlockAllLevels is set. The result is written back into levelToLoad and handed to the
 * Fade_Graphics FadeInOut on every device. With isDualButton set, a second hitObject2 and sprite2
 * pair, using Push2 and Unpush2, fades to levelToLoad2 with no star check.
 */
using System;

[System.Serializable]
public class button_change_world : UnityEngine.MonoBehaviour{
    public string levelToLoad;
    public string levelToLoad2;
    public UnityEngine.GameObject hitObject;
    public UnityEngine.GameObject hitObject2;
    public PackedSprite sprite;
    public PackedSprite sprite2;
    public int WorldNumber;
    public bool isDualButton;
    private int World1;
    private int World2;
    public button_change_world() {
        this.levelToLoad = "wpisz nazwe levelu";
        this.levelToLoad2 = "wpisz nazwe levelu";
        this.WorldNumber = 1;
        this.World1 = 75;
        this.World2 = 150;
    }
    public virtual void Awake() {
    }
    public virtual void Update() {
        // Declared at method scope because both buttons reuse them.
        UnityEngine.GameObject fade_Graphics; FadeInOut component;
        int state = ButtonUtil.State(this.hitObject);
        if(state == ButtonUtil.BUTTON_PRESSED) {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("Push");
        }
        else if(state == ButtonUtil.BUTTON_ABORTED) {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("Unpush");
        }
        else if(state == ButtonUtil.BUTTON_RELEASED) {
            // WorldNumber 3 leads to a world_2 menu and 2 to a world_3 menu, while 1 repeats the
            // world-2 check. Any other value keeps the current levelToLoad.
            if(this.WorldNumber == 3) {
                string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                int a1 = UnityEngine.PlayerPrefs.GetInt(con1);
                int a2 = UnityEngine.PlayerPrefs.GetInt(con2);
                int a3 = UnityEngine.PlayerPrefs.GetInt(con3);
                int missingStars = checked(this.World1 - a1 - a2 - a3);
                if(missingStars > 0 && ! GameDebug.UnlockAllLevels) {
                    // levelToLoad is overwritten, so after the first release with WorldNumber 1, 2
                    // or 3 the serialized value no longer applies.
                    this.levelToLoad = "world_2_menu_alt";
                }
                else {
                    this.levelToLoad = "world_2_menu";
                }
            }
            else {
                if(this.WorldNumber == 2) {
                    string con4 = "World_2_1_CompleteSum"; string con5 = "World_2_2_CompleteSum"; string con6 = "World_2_3_CompleteSum";
                    string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                    int a11 = UnityEngine.PlayerPrefs.GetInt(con4);
                    int a12 = UnityEngine.PlayerPrefs.GetInt(con5);
                    int a13 = UnityEngine.PlayerPrefs.GetInt(con6);
                    int a1 = UnityEngine.PlayerPrefs.GetInt(con1);
                    int a2 = UnityEngine.PlayerPrefs.GetInt(con2);
                    int a3 = UnityEngine.PlayerPrefs.GetInt(con3);
                    // For example world 1 at 75 and world 2 at 80 gives 150 - 155 = -5, so
                    // world_3_menu is chosen.
                    int missingStars = checked(this.World2 - a11 - a12 - a13 - a1 - a2 - a3);
                    if(missingStars > 0 && ! GameDebug.UnlockAllLevels) {
                        this.levelToLoad = "world_3_menu_alt";
                    }
                    else {
                        this.levelToLoad = "world_3_menu";
                    }
                }
                else {
                    if(this.WorldNumber == 1) {
                        string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                        int a11 = UnityEngine.PlayerPrefs.GetInt(con1);
                        int a12 = UnityEngine.PlayerPrefs.GetInt(con2);
                        int a13 = UnityEngine.PlayerPrefs.GetInt(con3);
                        int missingStars = checked(this.World1 - a11 - a12 - a13);
                        if(missingStars > 0 && ! GameDebug.UnlockAllLevels) {
                            this.levelToLoad = "world_2_menu_alt";
                        }
                        else {
                            this.levelToLoad = "world_2_menu";
                        }
                    }
                }
            }
            fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
            component = fade_Graphics.GetComponent<FadeInOut>();
            component.LoadLevelName = this.levelToLoad;
            component.fadeOut();
        }
        // The second button is read in the same frame after the first. If both report a release,
        // LoadLevelName ends up as levelToLoad2.
        if(this.isDualButton) {
            int state2 = ButtonUtil.State(this.hitObject2);
            if(state2 == ButtonUtil.BUTTON_PRESSED) {
                this.sprite2.StopAnim();
                this.sprite2.PlayAnim("Push2");
            }
            else if(state2 == ButtonUtil.BUTTON_ABORTED) {
                this.sprite2.StopAnim();
                this.sprite2.PlayAnim("Unpush2");
            }
            else if(state2 == ButtonUtil.BUTTON_RELEASED) {
                fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
                component = fade_Graphics.GetComponent<FadeInOut>();
                component.LoadLevelName = this.levelToLoad2;
                component.fadeOut();
            }
        }
    }
    public virtual void Main() {
    }
}
