/*
 * Drives one of three outro-movie buttons, picked by the isMovie1/2/3 flags; a button unlocks once
 * PlayerPrefs "TotalParts" reaches the score of the matching Score_Manager limit. Start and Reload
 * both read "GameComplete": at 0 they hide the button and the limit markers and show the TV
 * sprites' base frames. Otherwise they compare parts with each limit, choose the unlocked or "Off"
 * look, and set isOff. Update rechecks the limits each frame, clears isOff when one is met, and on
 * release plays the movie and records an achievement.
 */
using System;
using UnityEngine;

[Serializable]
 public class button_play_movie : MonoBehaviour {
	public GameObject hitObject;
	public PackedSprite sprite;
	
	public bool isMovie1;
	public bool isMovie2;
	public bool isMovie3;
	public PackedSprite tv1;
	public PackedSprite tv2;
	public PackedSprite tv3;

	public Score_Manager limit1;
	public Score_Manager limit2;
	public Score_Manager limit3;
	
	/// <summary>
	/// Starts true, so the button ignores taps until Start, Reload or Update finds a met limit.
	/// </summary>
	private bool isOff = true;
	
	public virtual void Awake() {
		}

	
	/// <summary>
	/// Same checks as Start, but when GameComplete is non-zero it also reactivates this object and
	/// the marker of a movie that is still locked. Start never does that.
	/// </summary>
	public virtual void Reload() {
		// A missing key reads as 0, so a fresh profile takes this branch.
		if(PlayerPrefs.GetInt("GameComplete") == 0) {
			gameObject.active = false;
			limit1.gameObject.SetActiveRecursively(false);
			limit2.gameObject.SetActiveRecursively(false);
			limit3.gameObject.SetActiveRecursively(false);
			tv1.StopAnim();
			tv1.PlayAnim("1");
			tv2.StopAnim();
			tv2.PlayAnim("2");
			tv3.StopAnim();
			tv3.PlayAnim("3");
		}
		else {
			gameObject.active = true;
			// Example: with TotalParts at 12 and limit1.score at 10, a movie-1 button shows tv1
			// frame "4" and sprite "Unpush" and hides the limit1 marker; at 9 parts it shows "1"
			// and "Off" and shows the marker.
			var parts = PlayerPrefs.GetInt("TotalParts");
			if (isMovie1) {
				if (parts >= limit1.score) {
					tv1.StopAnim();
					tv1.PlayAnim("4");		
					sprite.StopAnim();
					sprite.PlayAnim("Unpush");	
					isOff = false;
					limit1.gameObject.SetActiveRecursively(false);
				}
				else {
					tv1.StopAnim();
					tv1.PlayAnim("1");
					sprite.StopAnim();
					sprite.PlayAnim("Off");
					isOff = true;
					limit1.gameObject.SetActiveRecursively(true);
			}}
			// Each flag is checked separately; if more than one is set, the last matching block
			// decides isOff and the sprite animation.
			if (isMovie2) {
				if (parts >= limit2.score) {
					tv2.StopAnim();
					tv2.PlayAnim("5");		
					sprite.StopAnim();
					sprite.PlayAnim("Unpush");	
					isOff = false;
					limit2.gameObject.SetActiveRecursively(false);
				}
				else {
					tv2.StopAnim();
					tv2.PlayAnim("2");
					sprite.StopAnim();
					sprite.PlayAnim("Off");
					isOff = true;
					limit2.gameObject.SetActiveRecursively(true);
			}}
			if (isMovie3) {
				if (parts >= limit3.score) {
					tv3.StopAnim();
					tv3.PlayAnim("6");		
					sprite.StopAnim();
					sprite.PlayAnim("Unpush");	
					isOff = false;
					limit3.gameObject.SetActiveRecursively(false);
				}
				else {
					tv3.StopAnim();
					tv3.PlayAnim("3");
					sprite.StopAnim();
					sprite.PlayAnim("Off");
					isOff = true;
					limit3.gameObject.SetActiveRecursively(true);
			}}

			
		}

				
	}

	public virtual void Start() {
	if(PlayerPrefs.GetInt("GameComplete") == 0) {
			gameObject.active = false;
			limit1.gameObject.SetActiveRecursively(false);
			limit2.gameObject.SetActiveRecursively(false);
			limit3.gameObject.SetActiveRecursively(false);
			tv1.StopAnim();
			tv1.PlayAnim("1");
			tv2.StopAnim();
			tv2.PlayAnim("2");
			tv3.StopAnim();
			tv3.PlayAnim("3");
		}
		else {
			var parts = PlayerPrefs.GetInt("TotalParts");

			if (isMovie1) {
				if (parts >= limit1.score) {
					tv1.StopAnim();
					tv1.PlayAnim("4");		
					sprite.StopAnim();
					sprite.PlayAnim("Unpush");	
					isOff = false;
					limit1.gameObject.SetActiveRecursively(false);
				}
				else {
					tv1.StopAnim();
					tv1.PlayAnim("1");
					sprite.StopAnim();
					sprite.PlayAnim("Off");
					isOff = true;
			}}
			if (isMovie2) {
				if (parts >= limit2.score) {
					tv2.StopAnim();
					tv2.PlayAnim("5");		
					sprite.StopAnim();
					sprite.PlayAnim("Unpush");	
					isOff = false;
					limit2.gameObject.SetActiveRecursively(false);
				}
				else {
					tv2.StopAnim();
					tv2.PlayAnim("2");
					sprite.StopAnim();
					sprite.PlayAnim("Off");
					isOff = true;
			}}
			if (isMovie3) {
				if (parts >= limit3.score) {
					tv3.StopAnim();
					tv3.PlayAnim("6");		
					sprite.StopAnim();
					sprite.PlayAnim("Unpush");	
					isOff = false;
					limit3.gameObject.SetActiveRecursively(false);
				}
				else {
					tv3.StopAnim();
					tv3.PlayAnim("3");
					sprite.StopAnim();
					sprite.PlayAnim("Off");
					isOff = true;
			}}
		
		}
	}
	
	
	public virtual void Update() {
	// PlayerPrefs is read every frame, so parts gained elsewhere unlock the button without a
	// Reload.
	var parts = PlayerPrefs.GetInt("TotalParts");
		
		// These checks can only clear isOff; only Start or Reload turns a button back off.
		if(isMovie1  && parts >= limit1.score) {
						isOff = false;}

		
		if(isMovie2  && parts >= limit2.score) {
						isOff = false;}
		
		if(isMovie3  && parts >= limit3.score) {
						isOff = false;}

	if (!isOff) {
		int buttonState = ButtonUtil.State(hitObject);
		if (buttonState == ButtonUtil.BUTTON_PRESSED) {
			sprite.StopAnim();
			sprite.PlayAnim("Push");
		} else if (buttonState == ButtonUtil.BUTTON_ABORTED) {
			sprite.StopAnim();
			sprite.PlayAnim("Unpush");
		} else if (buttonState == ButtonUtil.BUTTON_RELEASED) {
			sprite.StopAnim();
			sprite.PlayAnim("Unpush");
				// The first set flag wins, in the order 1, 2, 3, so each tap plays at most one
				// movie and completes one achievement.
				if (isMovie1) {
				MovieUtils.Play("outro1.mp4", true);
				AchievementsManager.instance.SetAchievementCompleted(45);
			} else if (isMovie2) {
				MovieUtils.Play("outro2.mp4", true);
				AchievementsManager.instance.SetAchievementCompleted(44);
			} else if (isMovie3) {
				MovieUtils.Play("outro3.mp4", true);
				AchievementsManager.instance.SetAchievementCompleted(43);
			}
			
		}
	}
	}
	
	public virtual void Main() {
			}
	
}
