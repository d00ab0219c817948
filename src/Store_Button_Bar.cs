using UnityEngine;
using Boo.Lang;

/// <summary>
/// The store's bar of item buttons: when one of them opens its store item, the others close theirs.
/// A scene that leads to the store can name the button that opens first.
/// </summary>
[System.Serializable]
public class Store_Button_Bar : MonoBehaviour, ICallable {

	public Store_Item_Button[] Buttons;

	private static string startupButton;
	private string buttonToOpen;

	public static void SetStartupButton(string buttonName) {
		startupButton = buttonName;
	}

	public virtual void Start() {
		buttonToOpen = startupButton;
		startupButton = null;
		foreach (Store_Item_Button button in Buttons)
			button.SetStoreItemShowingDelegate(this);
	}

	public virtual void Update() {
		// Opened on the first frame, once every button has made its store item in Start.
		if (buttonToOpen != null) {
			foreach (Store_Item_Button button in Buttons) {
				if (button.gameObject.name == buttonToOpen)
					button.ForceToggle(true);
			}
			buttonToOpen = null;
		}
	}

	// Called by a button with (showing, its game object) each time its item opens or closes.
	public object Call(object[] args) {
		if ((bool)args[0]) {
			foreach (Store_Item_Button button in Buttons) {
				if (button.gameObject != (GameObject)args[1] && button.IsToggled())
					button.ForceToggle(false);
			}
		}
		return null;
	}
}
