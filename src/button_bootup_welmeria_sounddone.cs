/*
 * Tap button whose release sets a flag that another script can poll through IsSoundDone; press and
 * cancel play Push and Unpush.
 */
using System;

[System.Serializable]
public class button_bootup_welmeria_sounddone : UnityEngine.MonoBehaviour{
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    private bool isSoundDone;
    public button_bootup_welmeria_sounddone() {
    }
    /// <summary>
    /// Show toggles only the sprite's visibility; Update does not check it.
    /// </summary>
    public virtual void Show(bool show) {
        this.sprite.Hide(! show);
    }
    public virtual bool IsSoundDone() {
        return this.isSoundDone;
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
            // Nothing in this class resets the flag, so once set IsSoundDone keeps returning true.
            this.isSoundDone = true;
        }
    }
    public virtual void Main() {
    }
}
