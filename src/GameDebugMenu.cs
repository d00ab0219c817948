using UnityEngine;

/// <summary>
/// The debug menu; while it is open, game input is ignored.
/// </summary>
[System.Serializable]
public class GameDebugMenu : MonoBehaviour {

	public static bool IsActive = false;

	public static bool IsDebugMenuActive() {
		return IsActive;
	}
}
