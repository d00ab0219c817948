using UnityEngine;

/// <summary>
/// The level's singleton: the throw and finger flags, and the running multiplier and pitch of the
/// hits.
/// </summary>
[System.Serializable]
public class SceneManager : MonoBehaviour {

	public static SceneManager instance;

	public bool isThrow;
	public bool isFinger;
	public bool isSmooth;

	public int localMultiplier = 1;
	public float m_Pitch = 1;
	// Each hit raises the pitch of the next one by this much.
	public float PitchStep = 0.1f;

	public virtual void Awake() {
		instance = this;
	}

	public virtual void Multi() {
		m_Pitch += PitchStep;
	}
}
