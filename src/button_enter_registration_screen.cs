/*
 * Opens a registration scene when the button_generic_tap on the same GameObject fires. Awake sets
 * OnPress as that tap's delegate and caches the FadeInOut from Fade_Graphics. OnPress shows a
 * popup if SelrivoBase reports no login, or an existing registration without
 * GameDebug.AllowReRegister, and otherwise fades to LevelName.
 */
using System;

[System.Serializable]
public class button_enter_registration_screen : UnityEngine.MonoBehaviour{
    public string LevelName;
    private FadeInOut fadeInOut;
    public button_enter_registration_screen() {
    }
    public virtual void Awake() {
        button_generic_tap tap;
        tap = this.gameObject.GetComponent<button_generic_tap>();
        // CallableAction wraps OnPress so it fits the ICallable delegate slot.
        tap.SetDelegate(new CallableAction(this.OnPress));
        UnityEngine.GameObject fade_Graphics;
        fade_Graphics = UnityEngine.GameObject.Find("Fade_Graphics");
        this.fadeInOut = fade_Graphics.GetComponent<FadeInOut>();
    }
    public virtual void OnPress() {
        if(! SelrivoBase.IsLoggedIn()) {
            PopupMgr.ShowPopup("Whoops...", "Sorry, Registration Server Cannot be\nContacted. Please Try Again Later!", PopupMgrStyle.oops);
        }
        else {
            if(SelrivoBase.IsRegisteredWithSelrivoBase() && ! GameDebug.AllowReRegister) {
                PopupMgr.ShowPopup("Whoops...", "It appears that you have already registered!", PopupMgrStyle.oops);
            }
            else {
                // A null or empty LevelName only logs a warning, so the press has no visible
                // result.
                if(this.LevelName != null && this.LevelName != string.Empty) {
                    this.fadeInOut.LoadLevelName = this.LevelName;
                    this.fadeInOut.fadeOut();
                }
                else {
                    UnityEngine.Debug.LogWarning(("No LevelName specified for button."));
                }
            }
        }
    }
    public virtual void Main() {
    }
}
