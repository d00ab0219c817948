/*
 * Fills the store's landing page with the player's stored totals and links to achievements,
 * leaderboards and a Facebook sharing toggle. Awake hooks Show into the sibling Store_Item_Base
 * and connects each button to its handler. The Facebook toggle mirrors the achievements manager's
 * flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Store_Item_Landing : MonoBehaviour
{
	public counter_generic YourScoreCounter;
	public counter_generic HintsAvailableCounter;
	public counter_generic PartsCollected;
	public counter_generic CapturedJujubeesCounter;
	public button_generic_toggle PostToFacebookToggle;
	public button_generic_tap ViewAchievementsButton;
	public button_generic_tap ViewLeaderboardsButton;
	public PackedSprite OpenFeintIcon;
	private bool isShowing;

	public Store_Item_Landing()
	{
	}

	public virtual void Show(bool show)
	{
		// Calls that repeat the current state are ignored, so the counters are read once when the
		// page goes from hidden to shown.
		if (show != isShowing)
		{
			if (show)
			{
				// Score and tofu are read through PlayerPrefsSecure, while hints and parts are
				// read from plain PlayerPrefs.
				int score = PlayerPrefsSecure.GetInt("TotalScore");
				YourScoreCounter.SetNumber(score, 0f);
				int hints = UnityEngine.PlayerPrefs.GetInt("TotalHints");
				HintsAvailableCounter.SetNumber(hints, 0f);
				int parts = UnityEngine.PlayerPrefs.GetInt("TotalParts");
				PartsCollected.SetNumber(parts, 0f);
				int tofu = PlayerPrefsSecure.GetInt("TotalTofu");
				CapturedJujubeesCounter.SetNumber(tofu, 0f);
				if (AchievementsManager.instance != null)
				{
					PostToFacebookToggle.ForceToggle(AchievementsManager.instance.IsSecretSendToFacebook());
				}
			}
			isShowing = show;
		}
	}

	public virtual void Awake()
	{
		// On every platform except Android, the icon is moved to x = 1000 in world space, and its
		// y and z are kept.
		if (Application.platform != RuntimePlatform.Android)
		{
			float offscreenX = 1000f;
			Vector3 iconPosition = OpenFeintIcon.gameObject.transform.position;
			iconPosition.x = offscreenX;
			OpenFeintIcon.gameObject.transform.position = iconPosition;
		}
		Store_Item_Base storeItemBase = gameObject.GetComponent<Store_Item_Base>();
		storeItemBase.SetShowDelegate(new CallableAction<bool>(Show));
		PostToFacebookToggle.SetDelegate(new CallableAction<bool>(PostToFacebookToggled));
		ViewAchievementsButton.SetDelegate(new CallableAction(ViewAchievements));
		ViewLeaderboardsButton.SetDelegate(new CallableAction(ViewLeaderboards));
	}

	public virtual void ViewAchievements()
	{
		if (AchievementsManager.instance != null)
		{
			AchievementsManager.instance.ViewAchievements();
		}
	}

	public virtual void ViewLeaderboards()
	{
		if (AchievementsManager.instance != null)
		{
			AchievementsManager.instance.ViewLeaderboards();
		}
	}

	public virtual void PostToFacebookToggled(bool toggled)
	{
		if (AchievementsManager.instance != null)
		{
			// The manager is asked to toggle only when its flag differs from the requested state,
			// so a report of the state it already holds changes nothing.
			if (toggled != AchievementsManager.instance.IsSecretSendToFacebook())
			{
				AchievementsManager.instance.ToggleSecretSendToFacebook();
			}
		}
	}

	public virtual void Main()
	{
	}
}
