/*
 * Toggles the Facebook login through AchievementsManager.instance and shows the state on its
 * sprite: In_ animations while logged out, Out_ ones while logged in. Start picks the resting
 * animation. Update re-reads the login state each frame, plays the matching Push on press, and on
 * release logs in or out. isDoingFacebookStuff is set by a release or cancel and cleared by a
 * press. While it is set, the untouched state replays the resting animation.
 */
using System;

[System.Serializable]
public class button_facebook : UnityEngine.MonoBehaviour{
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    public int isSoundActive;
    private bool isDoingFacebookStuff;
    public button_facebook() {
    }
    public virtual void Start() {
        // A missing instance counts as logged out.
        if(!AchievementsManager.instance || ! AchievementsManager.instance.IsFacebookLoggedIn()) {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("In_Unpush");
        }
        else {
            this.sprite.StopAnim();
            this.sprite.PlayAnim("Out_Unpush");
        }
    }
    public virtual void Update() {
        bool isLoggedIn = AchievementsManager.instance && AchievementsManager.instance.IsFacebookLoggedIn();
        int state = ButtonUtil.State(this.hitObject);
        if(state == ButtonUtil.BUTTON_PRESSED) {
            this.isDoingFacebookStuff = false;
            this.sprite.StopAnim();
            if(! isLoggedIn) {
                this.sprite.PlayAnim("In_Push");
            }
            else {
                this.sprite.PlayAnim("Out_Push");
            }
        }
        else if(state == ButtonUtil.BUTTON_ABORTED) {
            this.isDoingFacebookStuff = true;
            this.sprite.StopAnim();
            if(! isLoggedIn) {
                this.sprite.PlayAnim("In_Unpush");
            }
            else {
                this.sprite.PlayAnim("Out_Unpush");
            }
        }
        else if(state == ButtonUtil.BUTTON_RELEASED) {
            this.isDoingFacebookStuff = true;
            this.sprite.StopAnim();
            if(! isLoggedIn) {
                this.sprite.PlayAnim("In_Unpush");
                // isLoggedIn is also false when the instance is missing, and then no one logs in.
                if(AchievementsManager.instance) AchievementsManager.instance.LoginFacebook();
            }
            else {
                this.sprite.PlayAnim("Out_Unpush");
                // No instance check is needed here, because isLoggedIn is true only when the
                // instance exists.
                AchievementsManager.instance.LogOutFacebook();
            }
        }
        else if(state == ButtonUtil.BUTTON_UNTOUCHED) {
            // While the flag stays set, each untouched frame stops and replays the resting
            // animation, so a login change made elsewhere switches between In_ and Out_.
            if(this.isDoingFacebookStuff) {
                this.sprite.StopAnim();
                if(! isLoggedIn) {
                    this.sprite.PlayAnim("In_Unpush");
                }
                else {
                    this.sprite.PlayAnim("Out_Unpush");
                }
            }
        }
    }
    public virtual void Main() {
    }
}
