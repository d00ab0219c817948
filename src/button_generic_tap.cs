/*
 * Reusable tap button. Awake caches the PackedSprite, an optional BoingEffect and the starting
 * local position. Update turns ButtonUtil states on its own GameObject into press and unpress
 * animations. On release, or on the back key when enabled, it calls the delegate set through
 * SetDelegate. Show and SetDisabled change visibility and the disabled look, and a hidden or
 * disabled button ignores input. CallableAction adapts a System.Action to the Boo ICallable that
 * the delegate field holds.
 */
using System;

[System.Serializable]
public class button_generic_tap : UnityEngine.MonoBehaviour{
    public string ButtonPressAnimName;
    public string ButtonUnPressAnimName;
    public string ButtonDisabledName;
    public Boo.Lang.ICallable ButtonPressDelegate;
    /// <summary>
    /// When set, a release also plays the unpress animation before the delegate runs.
    /// </summary>
    public bool UnpressOnSelection;
    public bool RespondToBackButton;
    private PackedSprite sprite;
    private bool isDisabled;
    private BoingEffect boing;
    private UnityEngine.Vector3 origPos;
    public button_generic_tap() {
        this.ButtonPressAnimName = "Press";
        this.ButtonUnPressAnimName = "UnPress";
        this.ButtonDisabledName = "Disabled";
    }
    public virtual void Show(object show) {
        // show goes through Boo's ToBool, so any value Boo treats as true reveals the button.
        this.sprite.Hide(!Boo.Lang.Runtime.RuntimeServices.ToBool(show));
        if(Boo.Lang.Runtime.RuntimeServices.ToBool(show)) {
            this.sprite.StopAnim();
            this.sprite.PlayAnim(this.ButtonUnPressAnimName);
            if(null != this.boing) {
                this.boing.Boing();
            }
            // Revealing restores only x and z of the original local position; y is left as it is.
            UnityEngine.Vector3 position1;
            position1 = gameObject.transform.localPosition;
            position1.x = this.origPos.x;
            gameObject.transform.localPosition = position1;
            UnityEngine.Vector3 position2;
            position2 = gameObject.transform.localPosition;
            position2.z = this.origPos.z;
            gameObject.transform.localPosition = position2;
        }
        else {
            UnityEngine.Vector3 position3;
            position3 = gameObject.transform.position;
            // Hiding also moves the button to world x 1024, besides hiding the sprite.
            position3.x = 1024;
            gameObject.transform.position = position3;
        }
    }
    public virtual void SetDisabled(bool disabled) {
        // Setting the current state again does nothing, so no animation restarts and no boing
        // plays.
        if(disabled != this.isDisabled) {
            this.isDisabled = disabled;
            this.sprite.StopAnim();
            if(disabled) {
                this.sprite.PlayAnim(this.ButtonDisabledName);
            }
            else {
                this.sprite.PlayAnim(this.ButtonUnPressAnimName);
                if(null != this.boing) {
                    this.boing.Boing();
                }
            }
        }
    }
    public virtual bool IsDisabled() {
        return this.isDisabled;
    }
    public virtual void SetDelegate(Boo.Lang.ICallable @delegate) {
        this.ButtonPressDelegate = @delegate;
    }
    public virtual void Awake() {
        // Show, SetDisabled and Update all use sprite, so Awake must have run first; the
        // BoingEffect may be absent.
        this.sprite = this.gameObject.GetComponent<PackedSprite>();
        this.origPos = this.gameObject.transform.localPosition;
        this.boing = this.gameObject.GetComponent<BoingEffect>();
    }
    public virtual void Update() {
        if(!this.sprite.IsHidden() && ! this.isDisabled) {
            int state = ButtonUtil.State(this.gameObject);
            if(state == ButtonUtil.BUTTON_PRESSED) {
                this.sprite.StopAnim();
                this.sprite.PlayAnim(this.ButtonPressAnimName);
            }
            else if(state == ButtonUtil.BUTTON_ABORTED) {
                this.sprite.StopAnim();
                this.sprite.PlayAnim(this.ButtonUnPressAnimName);
            }
            else if(state == ButtonUtil.BUTTON_RELEASED || this.RespondToBackButton && InputManager.isBackButtonPressed()) {
                if(this.UnpressOnSelection) {
                    this.sprite.StopAnim();
                    this.sprite.PlayAnim(this.ButtonUnPressAnimName);
                }
                // With no delegate set, a release only animates.
                if(this.ButtonPressDelegate != null) {
                    this.ButtonPressDelegate.Call(new object[]{});
                }
            }
        }
    }
    public virtual void Main() {
    }
}

/// <summary>
/// Wraps a System.Action as an ICallable; Call ignores its arguments and returns null.
/// </summary>
internal sealed class CallableAction : Boo.Lang.ICallable {
    private readonly System.Action action;
    public CallableAction(System.Action action) {
        this.action = action;
    }
    public object Call(object[] args) {
        this.action();
        return null;
    }
}
