using UnityEngine;

/// <summary>
/// What the hint levels cost.
/// </summary>
[System.Serializable]
public class HintCommon : MonoBehaviour {

	// Level 0 (no hint) is free; each higher level costs more. Levels past the table cost as much
	// as the last one.
	public static int[] HintCosts = { 0, 100, 250, 500 };

	public static int HintLevel2Cost(int hintLevel) {
		if (GameDebug.HintCostCheat || hintLevel <= 0)
			return 0;
		return HintCosts[System.Math.Min(hintLevel, HintCosts.Length - 1)];
	}
}
