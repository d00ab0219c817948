/*
 * Shows one modal popup at a time through static methods, backed by the single scene instance that
 * registers itself in Awake. ShowPopup fills in the title and text, plays a title animation named
 * after the style, shows the buttons for that style, restores a blocking collider and stores a
 * callback. A button press hides the popup and calls the callback with true for Yes or Ok and
 * false for No or X. Because the state is static, callers can ask whether a popup is up without
 * holding a reference.
 */
using UnityEngine;

[System.Serializable]
public class PopupMgr : MonoBehaviour {

	public PackedSprite Background;
	
	public PackedSprite Title;
	
	public TextMesh Text;
	public TextMesh TitleText;
	
	public button_generic_tap YesButton;
	public button_generic_tap NoButton;
	public button_generic_tap OkButton;
	public button_generic_tap XButton;
	
	public PopupMgr_Gears Gears;
	
	
	private static bool isPopupShowing = false;
	private static bool isUsingSpinner = false;
	/// <summary>
	/// The rendered frame in which the popup last closed, or -1 while one is open.
	/// </summary>
	private static int frameNumberClosed = -1;
	
	private static PopupMgr instance;
	
	private static PopupMgrStyle popupStyle;
	
	private static bool didAlertYesNoLastFrame;
	
	/// <summary>
	/// Called once, with a single bool argument, when a button closes the popup.
	/// </summary>
	private static Boo.Lang.ICallable callbackFunc;
	
	private BoxCollider blockingCollider;
	private Vector3 blockingColliderSize;
	
	/// <summary>
	/// Adapts a parameterless method to the ICallable that the buttons take; it ignores the
	/// arguments and returns null.
	/// </summary>
	private class MethodCallable : Boo.Lang.ICallable {
		private System.Action method;
		
		public MethodCallable(System.Action method) {
			this.method = method;
		}
		
		public object Call(object[] args) {
			method();
			return null;
		}
	}
	
	public static bool IsPopupShowing(){
		return isPopupShowing;
	}
	
	/// <summary>
	/// Also true during the rendered frame in which the popup closed, so input handled in that same
	/// frame can be ignored.
	/// </summary>
	public static bool WasPopupShowingThisFrame(){
		var retVal = isPopupShowing;
		if(!retVal){
			retVal = frameNumberClosed == Time.renderedFrameCount;	
		}
		
		return retVal;
	}
	
	public static void ShowPopup(string title, string text, PopupMgrStyle style, Boo.Lang.ICallable callback) {
		
		// A second call while a popup is open is dropped, and its callback is never called.
		if(isPopupShowing){
			Debug.LogError("Popup already showing!");
			return;
		}
		
		if(instance != null) {
			instance.Title.StopAnim();
			instance.Title.PlayAnim(style.ToString());
			instance.TitleText.text = title;
			instance.Text.text = text;
			
			// The process style keeps the title hidden and shows only the gears, with no buttons,
			// so it closes only through HidePopup.
			if(style != PopupMgrStyle.process) {
				instance.Title.Hide(false);
			}
			
			instance.Background.Hide(false);
			
			// Hide shrinks the collider to zero; restoring the size saved in Awake makes it block
			// input again.
			instance.blockingCollider.size = instance.blockingColliderSize;
			
			switch(style){	
				case PopupMgrStyle.help:
					instance.XButton.Show(true);
					break;
				case PopupMgrStyle.oops:
					instance.XButton.Show(true);
					break;
				case PopupMgrStyle.confirm:
					instance.XButton.Show(true);
					instance.YesButton.Show(true);
					instance.NoButton.Show(true);
					break;
				case PopupMgrStyle.done:
					instance.XButton.Show(true);
					instance.OkButton.Show(true);
					break;
				case PopupMgrStyle.process:
					instance.Gears.Show(true);
					break;
			}
			
			callbackFunc = callback;
			
			popupStyle = style;
			frameNumberClosed = -1;
			isPopupShowing = true;
			
		}else {
			// With no instance in the scene, the popup counts as shown and closed at once, and the
			// callback receives false.
			frameNumberClosed = Time.renderedFrameCount;
			isPopupShowing = false;
			
			if(callback != null) {
				callback.Call(new object[]{ false });
			}
		}
	}
	
	public static void ShowPopup(string title, string text, PopupMgrStyle style) {
		ShowPopup(title, text, style, null);
	}
	
	/// <summary>
	/// Closes without calling the callback; the stored callback stays until the next ShowPopup
	/// replaces it.
	/// </summary>
	public static void HidePopup() {
		if(isPopupShowing){
			if(instance != null) {
				instance.Hide();
			}else {
				isPopupShowing = false;
				frameNumberClosed = Time.renderedFrameCount;
			}
		}
	}

	
	public void Awake () {
		instance = gameObject.GetComponent<PopupMgr>();
		
		// Needs a BoxCollider on this object; its starting size becomes the size used while a
		// popup is open.
		blockingCollider = collider as BoxCollider;
		blockingColliderSize = blockingCollider.size;
		
		XButton.SetDelegate(new MethodCallable(NoCallback));
		OkButton.SetDelegate(new MethodCallable(YesCallback));
		YesButton.SetDelegate(new MethodCallable(YesCallback));
		NoButton.SetDelegate(new MethodCallable(NoCallback));
	}
	
	public void OnDestroy() {
		instance = null;
	}
	
	// Use this for initialization
	public void Start () {
		Hide();
		isPopupShowing = false;
	}
	
	public void Hide() {
		Title.Hide(true);
		Background.Hide(true);
		
		Text.text = string.Empty;
		TitleText.text = string.Empty;
		
		Gears.Show(false);
		
		blockingCollider.size = Vector3.zero;
		
		XButton.Show(false);
		OkButton.Show(false);
		YesButton.Show(false);
		NoButton.Show(false);
		
		isPopupShowing = false;
		frameNumberClosed = Time.renderedFrameCount;
	}
	
	public void HideAndCallCallback(bool callbackResult) {
		// Hide comes first so the callback can open a new popup. The stored callback is cleared
		// before the call, so one that a new popup stores is kept.
		Hide();
		if(callbackFunc != null) {
			Boo.Lang.ICallable callback = callbackFunc;
			callbackFunc = null;
	        callback.Call(new object[]{ callbackResult });
        }
	}
	
	public void YesCallback() {
		HideAndCallCallback(true);
	}
	
	public void NoCallback() {
		HideAndCallCallback(false);
	}
}
