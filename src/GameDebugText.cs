using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The debug text: logged lines, and the newest value of each watched name.
/// </summary>
[System.Serializable]
public class GameDebugText : MonoBehaviour {

	public static List<string> Lines = new List<string>();
	public static Dictionary<string, string> Values = new Dictionary<string, string>();

	public static void LogError(string message) {
		Lines.Add(message);
		Debug.LogError(message);
	}

	/// <summary>
	/// A line for the debug text only, kept out of the player log.
	/// </summary>
	public static void PrivLog(string message) {
		Lines.Add(message);
	}

	public static void UpdateValue(string name, string value) {
		Values[name] = value;
	}
}
