/*
 * Trades the TotalTofu balance for TotalParts at GearCost tofu per part. Show refreshes the
 * counters when the page opens, and the purchase counter's delegate clamps the chosen amount and
 * previews the parts it buys. Trade deducts the amount, adds parts and queues the amount for a
 * Facebook post. It then reports the spend through SendTofuToSwarm. The item stays available only
 * while TotalTofu is at least 100.
 */
using System;
using UnityEngine;

[Serializable]
public class Store_Item_Trade : MonoBehaviour
{
	public counter_generic CurrentJujusCounter;
	public counter_generic PurchaseJujusCounter;
	public counter_generic GearsCounter;
	public button_generic_tap TradeButton;
	public button_generic_tap FacebookButton;
	public int GearCost;
	public AudioClip TradeClip;
	private bool isShowing;
	private Store_Item_Base storeItem;

	public Store_Item_Trade()
	{
		GearCost = 100;
	}

	public virtual void Show(bool show)
	{
		if (show != isShowing)
		{
			if (show)
			{
				int tofu = PlayerPrefsSecure.GetInt("TotalTofu");
				UnityEngine.Debug.Log("Jujubees: " + tofu);
				CurrentJujusCounter.SetNumber(tofu, 0f);
				PurchaseJujusCounter.SetNumber(0, 0f);
				GearsCounter.SetNumber(0, 0f);
				FacebookButton.Show(UnityEngine.PlayerPrefs.GetInt("TofuToSendToFacebook") > 0);
			}
			else
			{
				// Hiding rechecks the 100 threshold, since a trade may have brought the balance
				// below it.
				storeItem.SetStoreItemAvailable(PlayerPrefsSecure.GetInt("TotalTofu") >= 100);
			}
			isShowing = show;
		}
	}

	public virtual void Awake()
	{
		TradeButton.SetDelegate(new CallableAction(Trade));
		FacebookButton.SetDelegate(new CallableAction(SendToFacebook));
		PurchaseJujusCounter.SetDelegate(new CallableAction<int>(SetTradeAmount));
		storeItem = gameObject.GetComponent<Store_Item_Base>();
		storeItem.SetShowDelegate(new CallableAction<bool>(Show));
	}

	public virtual void Start()
	{
		storeItem.SetStoreItemAvailable(PlayerPrefsSecure.GetInt("TotalTofu") >= 100);
	}

	public virtual void Update()
	{
		// Availability is rechecked only on every fourth frame.
		if (UnityEngine.Time.frameCount % 4 == 0)
		{
			storeItem.SetStoreItemAvailable(UnityEngine.PlayerPrefs.GetInt("TotalTofu") >= 100);
		}
	}

	public virtual void SetTradeAmount(int amount)
	{
		// An amount above the balance is replaced by the balance rounded down to a multiple of 100
		// and written back, so a balance of 250 with 300 requested becomes 200. The parts preview
		// uses integer division: 250 at a cost of 100 shows 2.
		if (amount > CurrentJujusCounter.GetNumber())
		{
			amount = ClipNumber(CurrentJujusCounter.GetNumber());
			PurchaseJujusCounter.SetNumber(amount, 0f);
		}
		GearsCounter.SetNumber(amount / GearCost, 0f);
	}

	public virtual void Trade()
	{
		if (PurchaseJujusCounter.GetNumber() > 0 && CurrentJujusCounter.GetNumber() >= PurchaseJujusCounter.GetNumber())
		{
			// When the stored total fails this check, both counters are zeroed and nothing is
			// traded or saved.
			if (SyrorexSecurity.CheckInvalidPlayerPrefsIntCritical("TotalTofu"))
			{
				CurrentJujusCounter.SetNumber(checked(CurrentJujusCounter.GetNumber() - PurchaseJujusCounter.GetNumber()), 1f);
				PlayerPrefsSecure.SetInt("TotalTofu", CurrentJujusCounter.GetNumber());
				int gears = PurchaseJujusCounter.GetNumber() / GearCost;
				UnityEngine.Debug.Log("Player has purchased " + gears + " for " + PurchaseJujusCounter.GetNumber() + " jujubees!");
				int totalParts = Utils.AddToPlayerPrefs("TotalParts", gears);
				if (totalParts >= 100 && AchievementsManager.instance != null)
				{
					AchievementsManager.instance.SetAchievementCompleted(21);
				}
				Utils.AddToPlayerPrefs("TofuToSendToFacebook", PurchaseJujusCounter.GetNumber());
				FacebookButton.Show(true);
				SendTofuToSwarm(PurchaseJujusCounter.GetNumber());
				// Rerunning SetTradeAmount with the same amount clamps it against the new, lower
				// balance and refreshes the parts preview.
				SetTradeAmount(PurchaseJujusCounter.GetNumber());
			}
			else
			{
				CurrentJujusCounter.SetNumber(0, 1f);
				PurchaseJujusCounter.SetNumber(0, 1f);
			}
		}
	}

	public virtual void SendToFacebook()
	{
		int tofuToSend = UnityEngine.PlayerPrefs.GetInt("TofuToSendToFacebook");
		if (tofuToSend <= 0)
		{
			UnityEngine.Debug.LogError("Don't have gears to send, yet button was pressed! Should be invisible!");
		}
		if (AchievementsManager.instance != null)
		{
			AchievementsManager.instance.PostSwarmCommitInfoToFacebook(tofuToSend);
		}
		// The pending amount is cleared even when there is no manager to post it.
		UnityEngine.PlayerPrefs.SetInt("TofuToSendToFacebook", 0);
		FacebookButton.Show(false);
	}

	public static int ClipNumber(int number)
	{
		// Integer division followed by multiplication rounds down to a multiple of 100, so 1234
		// gives 1200. Negative values round toward zero.
		return checked(number / 100 * 100);
	}

	public virtual void SendTofuToSwarm(int tofu)
	{
		if (tofu > 0)
		{
			int totalTofu;
			if (AchievementsManager.instance != null)
			{
				if (tofu >= 100)
				{
					AchievementsManager.instance.SetAchievementCompleted(41);
				}
				if (tofu >= 1000)
				{
					AchievementsManager.instance.SetAchievementCompleted(40);
				}
				if (tofu >= 10000)
				{
					AchievementsManager.instance.SetAchievementCompleted(39);
				}
				totalTofu = PlayerPrefsSecure.GetInt("TotalTofu");
				// A balance of zero after the deduction, meaning everything was spent, completes
				// achievement 42.
				if (totalTofu == 0)
				{
					AchievementsManager.instance.SetAchievementCompleted(42);
				}
			}
			int totalSent = Utils.AddToPlayerPrefsSecure("TotalTofuSent", tofu);
			// The leaderboard update and event post happen only when the new sent total passes the
			// security check, but the sound plays either way.
			if (SyrorexSecurity.CheckInvalidPlayerPrefsIntCritical("TotalTofuSent"))
			{
				if (AchievementsManager.instance != null)
				{
					AchievementsManager.instance.UpdateLeaderboardScore(LEADERBOARDNAMES.JUJUBEES_SENT, totalSent);
				}
				SelrivoBase.PostEvent("jujubees_sent", string.Empty, "{ sent:" + tofu + ",total_sent:" + totalSent + "}", SelrivoBaseEventQueue.NonCritical);
			}
			SoundManager.PlayOnce(TradeClip, 1, 1);
		}
	}

	public virtual void Main()
	{
	}
}
