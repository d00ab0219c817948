/*
 * Runs a back button: each frame it reads the touch state of hitObject through ButtonUtil and
 * plays Push on press or Unpush on cancel. On release, or on the back key, it leaves for
 * levelToLoad. First-generation devices go through the Fade_Graphics fader via menu_memory and
 * store the real target under FadeLevel, while other devices load the level at once.
 */
using System;

[System.Serializable]
public class button_back : UnityEngine.MonoBehaviour{
    public string levelToLoad;
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    /// <summary>
    /// A value serialized on the component replaces this default string.
    /// </summary>
    public button_back() { this.levelToLoad = "wpisz nazwe levelu"; }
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
            if(DeviceInfo.IsFirstGen) {
                UnityEngine.GameObject fade_Graphics; FadeInOut component;
                fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
                component = fade_Graphics.GetComponent<FadeInOut>();
                // The target passes through LoadLevelName only to be saved as FadeLevel; it is
                // then overwritten so the fade lands on menu_memory first.
                component.LoadLevelName = this.levelToLoad;
                UnityEngine.PlayerPrefs.SetString("FadeLevel", component.LoadLevelName);
                component.LoadLevelName = "menu_memory";
                component.fadeOut();
            }
            else {
                UnityEngine.Application.LoadLevel(this.levelToLoad);
            }
        }
    }
    public virtual void Main() {
    }
}
