/*
 * World-select button that shows only when a stored progress value is at least 9 or
 * GameDebug.UnlockAllLevels is set. On release it opens levelToLoad. For world_2_1_menu and
 * world_3_1_menu it sums the stored World_x_y_CompleteSum values and, if they fall below 75 or
 * 150, substitutes an _alt menu, unless all levels are unlocked. First-generation devices save the
 * chosen scene as FadeLevel and fade to menu_memory, while others load it directly.
 */
using System;

[System.Serializable]
public class button_change_little_world : UnityEngine.MonoBehaviour{
    public string levelToLoad;
    public string levelToCheck;
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    private int World1;
    private int World2;
    public button_change_little_world() {
        this.levelToLoad = "wpisz nazwe levelu";
        // levelToCheck names the PlayerPrefs int read in Awake; a serialized value replaces this
        // default.
        this.levelToCheck = "World_WorldNumber_WorldLevel_Complete";
        this.World1 = 75;
        this.World2 = 150;
    }
    public virtual void Awake() {
        // GetInt returns 0 for a missing key, so an unset key hides the button unless levels are
        // unlocked.
        if(UnityEngine.PlayerPrefs.GetInt(this.levelToCheck) < 9 && ! GameDebug.UnlockAllLevels) {
          // Deactivating the sprite's GameObject takes the button out of view.
          this.sprite.gameObject.active = false;
        }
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
        else if(state == ButtonUtil.BUTTON_RELEASED) {
            UnityEngine.GameObject fade_Graphics; FadeInOut component;
            fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
            component = fade_Graphics.GetComponent<FadeInOut>();
            component.LoadLevelName = this.levelToLoad;
            // With UnlockAllLevels set, levelToLoad is used as given and no stars are checked.
            if(! GameDebug.UnlockAllLevels) {
                // Short of 75 world-1 stars the target becomes world_2_menu_alt; otherwise
                // levelToLoad stays.
                if(component.LoadLevelName == "world_2_1_menu") {
                    string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                    int a1 = UnityEngine.PlayerPrefs.GetInt(con1);
                    int a2 = UnityEngine.PlayerPrefs.GetInt(con2);
                    int a3 = UnityEngine.PlayerPrefs.GetInt(con3);
                    int missingStars = checked(this.World1 - a1 - a2 - a3);
                    if(missingStars > 0) {
                        component.LoadLevelName = "world_2_menu_alt";
                    }
                }
                else {
                    if(component.LoadLevelName == "world_3_1_menu") {
                        string con4 = "World_2_1_CompleteSum"; string con5 = "World_2_2_CompleteSum"; string con6 = "World_2_3_CompleteSum";
                        string con1 = "World_1_1_CompleteSum"; string con2 = "World_1_2_CompleteSum"; string con3 = "World_1_3_CompleteSum";
                        int a4 = UnityEngine.PlayerPrefs.GetInt(con4);
                        int a5 = UnityEngine.PlayerPrefs.GetInt(con5);
                        int a6 = UnityEngine.PlayerPrefs.GetInt(con6);
                        int a1 = UnityEngine.PlayerPrefs.GetInt(con1);
                        int a2 = UnityEngine.PlayerPrefs.GetInt(con2);
                        int a3 = UnityEngine.PlayerPrefs.GetInt(con3);
                        // For example world 1 at 70 and world 2 at 50 leaves 150 - 120 = 30
                        // missing, so world_3_menu_alt is chosen.
                        int missingStars = checked(this.World2 - a4 - a5 - a6 - a1 - a2 - a3);
                        if(missingStars > 0) {
                            component.LoadLevelName = "world_3_menu_alt";
                        }
                    }
                }
            }
            if(DeviceInfo.IsFirstGen) {
                // The real target is saved first because the next line overwrites LoadLevelName
                // with menu_memory.
                UnityEngine.PlayerPrefs.SetString("FadeLevel", component.LoadLevelName);
                component.LoadLevelName = "menu_memory";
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
