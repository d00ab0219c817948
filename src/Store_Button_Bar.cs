using UnityEngine;

/// <summary>
/// The store's bar of item buttons. A scene that leads to the store can name the button that opens
/// first.
/// </summary>
[System.Serializable]
public class Store_Button_Bar : MonoBehaviour {

	public Store_Item_Button[] Buttons;

	private static string startupButton;
	private string buttonToOpen;

	public static void SetStartupButton(string buttonName) {
		startupButton = buttonName;
	}

	public virtual void Start() {
		buttonToOpen = startupButton;
		startupButton = null;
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
}
