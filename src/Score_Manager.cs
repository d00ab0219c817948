using UnityEngine;

/// <summary>
/// A number shown in a TextMesh. Restart shows the score at once; StartCount counts up to it.
/// </summary>
[System.Serializable]
public class Score_Manager : MonoBehaviour {

	public int score;
	public TextMesh Text;
	public float CountSeconds = 1;

	private float shown;
	private bool counting;

	public virtual void Restart() {
		counting = false;
		shown = score;
		Display();
	}

	public virtual void StartCount() {
		shown = 0;
		counting = true;
		Display();
	}

	public virtual void Update() {
		if (counting) {
			shown += score * Time.deltaTime / CountSeconds;
			if (shown >= score) {
				shown = score;
				counting = false;
			}
			Display();
		}
	}

	// The text is looked up when first shown, even on an object that is not awake yet.
	private void Display() {
		if (Text == null)
			Text = GetComponent<TextMesh>();
		if (Text != null)
			Text.text = ((int)shown).ToString();
	}
}
