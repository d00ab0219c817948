using UnityEngine;

/// <summary>
/// Plays one-shot sounds through a single audio source that lives across levels, unless sound is
/// off.
/// </summary>
[System.Serializable]
public class SoundManager : MonoBehaviour {

	private static bool soundEnabled = true;
	private static AudioSource source;

	public static void PlayOnce(AudioClip clip, float volume, float pitch) {
		if (!soundEnabled || clip == null)
			return;
		if (!source) {
			GameObject go = new GameObject("SoundManager");
			DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
	}

	public static void EnableSound(bool enable) {
		soundEnabled = enable;
		AudioListener.volume = enable ? 1 : 0;
	}

	public static bool IsSoundEnabled() {
		return soundEnabled;
	}
}
