/*
 * Opens the credits: on release it stores menu_options under Total_Credits_Level, then fades out
 * to menu_credits through the Fade_Graphics FadeInOut. Press and cancel only animate.
 */
using System;

[System.Serializable]
public class button_credits : UnityEngine.MonoBehaviour{
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    public button_credits() {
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
        else if(state == ButtonUtil.BUTTON_RELEASED) {
            // button_back_credits reads this key to return, so it must be written before the fade
            // starts.
            UnityEngine.PlayerPrefs.SetString("Total_Credits_Level", "menu_options");
            UnityEngine.GameObject fade_Graphics; FadeInOut component;
            fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
            component = fade_Graphics.GetComponent<FadeInOut>();
            component.LoadLevelName = "menu_credits";
            component.fadeOut();
        }
    }
    public virtual void Main() {
    }
}
