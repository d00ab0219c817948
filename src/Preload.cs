using UnityEngine;

[System.Serializable]
public class Preload : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		// This scene only forwards to the menu, so the menu scene name must match the build
		// settings.
		Application.LoadLevel("menu_menu");
	}
}
