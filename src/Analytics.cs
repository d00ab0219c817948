/*
 * Holds an API key field and two static entry points whose bodies are empty.
 */
using UnityEngine;

[System.Serializable]
public class Analytics : MonoBehaviour {

	public string selrivoBaseApiKey;

	public static void Post(string name, string @params, bool postToFlurry) {
	}
	
	public static void Get(string name) {
	}
}
