using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts: resource text, parenting, counters kept in the player prefs.
/// </summary>
[System.Serializable]
public class Utils : MonoBehaviour {

	/// <summary>
	/// The text of a file under Resources (the extension is dropped, as Resources.Load wants), or
	/// null when there is none.
	/// </summary>
	public static string LoadTextFromResources(string fileName) {
		TextAsset asset = Resources.Load(System.IO.Path.GetFileNameWithoutExtension(fileName), typeof(TextAsset)) as TextAsset;
		return asset != null ? asset.text : null;
	}

	/// <summary>
	/// Parents child to parent, keeping the child's local position, rotation and scale.
	/// </summary>
	public static void AttachLocal(Transform parent, Transform child) {
		Vector3 localPosition = child.localPosition;
		Quaternion localRotation = child.localRotation;
		Vector3 localScale = child.localScale;
		child.parent = parent;
		child.localPosition = localPosition;
		child.localRotation = localRotation;
		child.localScale = localScale;
	}

	public static int AddToPlayerPrefs(string key, int amount) {
		int total = PlayerPrefs.GetInt(key) + amount;
		PlayerPrefs.SetInt(key, total);
		return total;
	}

	public static int AddToPlayerPrefsSecure(string key, int amount) {
		int total = PlayerPrefsSecure.GetInt(key) + amount;
		PlayerPrefsSecure.SetInt(key, total);
		return total;
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static long GetTimeStamp() {
		return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Erases every player pref but the listed keys, which keep their value.
	/// </summary>
	public static void ErasePlayerPrefsExcept(string[] keysToKeep) {
		var kept = new System.Collections.Generic.List<System.Action>();
		foreach (string key in keysToKeep) {
			if (!PlayerPrefs.HasKey(key))
				continue;
			string s = PlayerPrefs.GetString(key);
			float f = PlayerPrefs.GetFloat(key);
			int i = PlayerPrefs.GetInt(key);
			if (s != string.Empty)
				kept.Add(() => PlayerPrefs.SetString(key, s));
			else if (f != 0)
				kept.Add(() => PlayerPrefs.SetFloat(key, f));
			else
				kept.Add(() => PlayerPrefs.SetInt(key, i));
		}
		PlayerPrefs.DeleteAll();
		foreach (System.Action restore in kept)
			restore();
	}
}
