/*
 * Back button for the credits screen: press and cancel animate as on the other back buttons. A
 * release, or the back key when no popup showed this frame, returns to the scene saved in
 * PlayerPrefs under Total_Credits_Level, which button_credits writes before opening the credits.
 */
using System;

[System.Serializable]
public class button_back_credits : UnityEngine.MonoBehaviour{
    public string levelToLoad;
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    public button_back_credits() { this.levelToLoad = "wpisz nazwe levelu"; }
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
            // First-generation devices fade out through the Fade_Graphics FadeInOut to the saved
            // scene; others load it directly.
            if(DeviceInfo.IsFirstGen) {
                UnityEngine.GameObject fade_Graphics; FadeInOut component;
                fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
                component = fade_Graphics.GetComponent<FadeInOut>();
                component.LoadLevelName = UnityEngine.PlayerPrefs.GetString("Total_Credits_Level");
                component.fadeOut();
            }
            else {
                UnityEngine.Application.LoadLevel(UnityEngine.PlayerPrefs.GetString("Total_Credits_Level"));
            }
        }
    }
    public virtual void Main() {
    }
}
