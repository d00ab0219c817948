/*
 * On release, pushes the sprite's GameObject to z = 100, keeping x and y, and calls Reload on the
 * three button_play_movie references.
 */
using System;

[System.Serializable]
public class button_close_frame : UnityEngine.MonoBehaviour{
    public UnityEngine.GameObject hitObject;
    public PackedSprite sprite;
    public button_play_movie butt1;
    public button_play_movie butt2;
    public button_play_movie butt3;
    public button_close_frame() {
    }
    public virtual void Awake() {
    }
    public virtual void Update() {
        // Only a release is handled; press and cancel play no animation.
        if(ButtonUtil.State(this.hitObject) == ButtonUtil.BUTTON_RELEASED) {
            UnityEngine.Vector3 pos;
            pos = this.sprite.gameObject.transform.position;
            pos.z = 100;
            this.sprite.gameObject.transform.position = pos;
            // All three references must be assigned, since each is called without a null check.
            this.butt1.Reload();
            this.butt2.Reload();
            this.butt3.Reload();
        }
    }
    public virtual void Main() {
    }
}
