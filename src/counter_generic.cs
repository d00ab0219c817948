using UnityEngine;
using Boo.Lang;

/// <summary>
/// A number shown in a TextMesh, with optional up and down buttons that change it by Step and tell
/// the delegate the new number.
/// </summary>
[System.Serializable]
public class counter_generic : MonoBehaviour {

	public TextMesh Text;
	public button_generic_tap UpButton;
	public button_generic_tap DownButton;
	public int Step = 100;

	private int number;
	private float shown;
	private float speed;
	private ICallable NumberChangedDelegate;

	public virtual void Awake() {
		if (UpButton != null)
			UpButton.SetDelegate(new CallableAction(Up));
		if (DownButton != null)
			DownButton.SetDelegate(new CallableAction(Down));
	}

	public virtual int GetNumber() {
		return number;
	}

	/// <summary>
	/// The number changes at once; the display runs to it over the given seconds (0: at once).
	/// </summary>
	public virtual void SetNumber(int newNumber, float time) {
		number = newNumber;
		if (time <= 0) {
			shown = number;
			speed = 0;
		}
		else
			speed = Mathf.Abs(number - shown) / time;
		Display();
	}

	public virtual void SetDelegate(ICallable @delegate) {
		NumberChangedDelegate = @delegate;
	}

	public virtual void Up() {
		ChangeBy(Step);
	}

	public virtual void Down() {
		ChangeBy(number >= Step ? -Step : -number);
	}

	private void ChangeBy(int amount) {
		SetNumber(number + amount, 0);
		if (NumberChangedDelegate != null)
			NumberChangedDelegate.Call(new object[]{ number });
	}

	public virtual void Update() {
		if (shown != number) {
			float move = speed * Time.deltaTime;
			shown = Mathf.Abs(number - shown) <= move ? number : shown + (number > shown ? move : -move);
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
