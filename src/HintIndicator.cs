using UnityEngine;

/// <summary>
/// Marks where and how to launch: placed at the hint's position and height, turned to its angle.
/// Notify tells it whether the player's current aim matches the hint.
/// </summary>
[System.Serializable]
public class HintIndicator : MonoBehaviour {

	public float PositionTolerance = 0.5f;
	public float AngleTolerance = 3;
	public float PowerTolerance = 0.05f;

	private PackedSprite sprite;
	private float position;
	private float angle;
	private float power;
	private int monster;
	private bool isSecondHint;
	private float height;
	private bool matches;

	public virtual void Awake() {
		sprite = GetComponent<PackedSprite>();
		sprite.Hide(true);
	}

	public virtual void Setup(float position, float angle, float power, int monster, bool isSecondHint) {
		this.position = position;
		this.angle = angle;
		this.power = power;
		this.monster = monster;
		this.isSecondHint = isSecondHint;
		Place();
	}

	public virtual void SetHeight(float height) {
		this.height = height;
		Place();
	}

	/// <summary>
	/// The first hint gives the position only; the second also the angle and the power.
	/// </summary>
	public virtual void Notify(float curPosition, float curAngle, float curPower) {
		matches = Mathf.Abs(curPosition - position) <= PositionTolerance
			&& (!isSecondHint || (Mathf.Abs(curAngle - angle) <= AngleTolerance && Mathf.Abs(curPower - power) <= PowerTolerance));
		PlayLook();
	}

	public virtual bool Matches() {
		return matches;
	}

	public virtual void Show(bool show) {
		sprite.Hide(!show);
		if (show)
			PlayLook();
	}

	private void Place() {
		Vector3 pos = transform.position;
		pos.x = position;
		pos.y = height;
		transform.position = pos;
		transform.eulerAngles = new Vector3(0, 0, isSecondHint ? angle : 0);
	}

	// Animations are named by monster and state, e.g. "0_Aim" or "2_Match".
	private void PlayLook() {
		sprite.StopAnim();
		sprite.PlayAnim(monster + (matches ? "_Match" : "_Aim"));
	}
}
