/*
 * Awake hides every screen. BeginScreens starts at screen 0, but only when idle (current is -1).
 * Update adds up frame time and, once SecondsPerScreen has passed, hides the old screen and shows
 * the next. Stepping past the last screen sets current back to -1 and loads LevelName.
 */
using UnityEngine;

/// <summary>
/// Shows its loading screens one after another, then loads its level.
/// </summary>
[System.Serializable]
public class LoadLevelWithLoadingScreen : MonoBehaviour {

	public PackedSprite[] Screens;
	public float SecondsPerScreen = 2;
	public string LevelName;

	private int current = -1;
	private float timer;

	public virtual void Awake() {
		foreach (PackedSprite screen in Screens)
			screen.Hide(true);
	}

	public virtual void BeginScreens() {
		if (current < 0)
			ShowScreen(0);
	}

	public virtual void Update() {
		if (current < 0)
			return;
		timer += Time.deltaTime;
		if (timer >= SecondsPerScreen)
			ShowScreen(current + 1);
	}

	private void ShowScreen(int index) {
		if (current >= 0 && current < Screens.Length)
			Screens[current].Hide(true);
		current = index;
		timer = 0;
		if (index < Screens.Length)
			Screens[index].Hide(false);
		else {
			current = -1;
			Application.LoadLevel(LevelName);
		}
	}
}
