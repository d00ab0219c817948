using UnityEngine;

/// <summary>
/// The game's security helpers: checks of signed player prefs, and reports of values that failed.
/// </summary>
[System.Serializable]
public class SyrorexSecurity : MonoBehaviour {

	/// <summary>
	/// Hidden strings are not decoded here: the text comes back as given.
	/// </summary>
	public static string doXor(string text) {
		return text;
	}

	/// <summary>
	/// False when the stored int failed its signature: the value is reported, dropped from the
	/// unverified list and set to zero. True otherwise.
	/// </summary>
	public static bool CheckInvalidPlayerPrefsIntCritical(string key) {
		PlayerPrefsSecure.GetInt(key);
		if (!PlayerPrefsSecure.HadUnverifiedInt(key))
			return true;
		PostInvalidPlayerPref(key, PlayerPrefsSecure.GetUnverifiedInt(key), "critical");
		PlayerPrefsSecure.RemoveUnverifiedInt(key);
		PlayerPrefsSecure.SetInt(key, 0);
		return false;
	}

	public static void PostInvalidPlayerPref(string levelName, int value, string extra) {
		SelrivoBase.PostEvent("invalid_player_pref", string.Empty,
			"{key:" + levelName + ", value:" + value + ", extra:" + extra + "}", SelrivoBaseEventQueue.Critical);
	}

	/// <summary>
	/// Reset hooks around the erase of all user data; this class keeps no state of its own.
	/// </summary>
	public static void ResetAll() {
	}

	public static void AfterResetAllData() {
	}
}
