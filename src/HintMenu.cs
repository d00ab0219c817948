using UnityEngine;

/// <summary>
/// The menu of hint levels 1 to 3. Levels the player can't afford are disabled; the level chosen is
/// kept until the menu is hidden.
/// </summary>
[System.Serializable]
public class HintMenu : MonoBehaviour {

	// One button per hint level, level 1 first.
	public button_generic_tap[] LevelButtons;

	private bool isShowing;
	private int selectedHintLevel;

	public virtual void Awake() {
		for (int i = 0; i < LevelButtons.Length; i++) {
			int level = i + 1;
			LevelButtons[i].SetDelegate(new CallableAction(() => Select(level)));
		}
	}

	public virtual void Start() {
		if (!isShowing)
			ShowButtons(false);
	}

	public virtual bool IsShowing() {
		return isShowing;
	}

	public virtual bool HasSelectedAHintLevel() {
		return selectedHintLevel > 0;
	}

	public virtual object GetLastSelectedHintLevel() {
		return selectedHintLevel;
	}

	/// <summary>
	/// Levels already bought are free; a higher one is offered when the balance covers the
	/// difference in cost.
	/// </summary>
	public virtual void Show(int purchasedHintLevel, int totalTofu) {
		isShowing = true;
		selectedHintLevel = 0;
		ShowButtons(true);
		for (int i = 0; i < LevelButtons.Length; i++) {
			int level = i + 1;
			int cost = HintCommon.HintLevel2Cost(level) - HintCommon.HintLevel2Cost(purchasedHintLevel);
			LevelButtons[i].SetDisabled(level > purchasedHintLevel && cost > totalTofu);
		}
	}

	public virtual void Hide() {
		isShowing = false;
		selectedHintLevel = 0;
		ShowButtons(false);
	}

	private void Select(int level) {
		if (isShowing)
			selectedHintLevel = level;
	}

	private void ShowButtons(bool show) {
		foreach (button_generic_tap button in LevelButtons)
			button.Show(show);
	}
}
