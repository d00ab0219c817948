using UnityEngine;
using Boo.Lang;

/// <summary>
/// The part every store item shares: it is shown or put off screen, and it passes its showing and
/// its availability on to the delegates.
/// </summary>
[System.Serializable]
public class Store_Item_Base : MonoBehaviour {

	// Hidden items are parked at this x, out of the touch area.
	public float OffscreenX = 1000;

	private ICallable ShowDelegate;
	private ICallable AvailabilityDelegate;
	private Vector3 shownPosition;
	private bool isShowing;

	public virtual void Awake() {
		shownPosition = transform.localPosition;
	}

	// Parked once every script of the item has woken, unless it was opened first.
	public virtual void Start() {
		if (!isShowing) {
			Vector3 position = shownPosition;
			position.x = OffscreenX;
			transform.localPosition = position;
		}
	}

	public virtual void SetShowDelegate(ICallable @delegate) {
		ShowDelegate = @delegate;
	}

	public virtual void SetAvailabilityDelegate(ICallable @delegate) {
		AvailabilityDelegate = @delegate;
	}

	public virtual void SetStoreItemAvailable(bool available) {
		if (AvailabilityDelegate != null)
			AvailabilityDelegate.Call(new object[]{ available });
	}

	public virtual bool IsShowing() {
		return isShowing;
	}

	public virtual void Show(bool show) {
		isShowing = show;
		Vector3 position = shownPosition;
		if (!show)
			position.x = OffscreenX;
		transform.localPosition = position;
		if (ShowDelegate != null)
			ShowDelegate.Call(new object[]{ show });
	}
}
