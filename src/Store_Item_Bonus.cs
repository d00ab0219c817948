/*
 * Wires three tap buttons to purchase and link actions, and marks the sibling store item
 * unavailable at Start when there is no achievements manager or it reports no in-app purchase
 * support. Both buy buttons share one handler, which requests product 0 unless bonus pack 1 is
 * already unlocked; if it is, a popup explains the refusal instead.
 */
using System;
using UnityEngine;

[Serializable]
public class Store_Item_Bonus : MonoBehaviour
{
	public button_generic_tap BuyBonusButton;
	public button_generic_tap BuyBonusButton_TextVersion;
	public button_generic_tap VisitSyrorexButton;
	public int BonusPackNumber;

	public Store_Item_Bonus()
	{
		BonusPackNumber = 1;
	}

	public virtual void Awake()
	{
		BuyBonusButton.SetDelegate(new CallableAction(Buy));
		BuyBonusButton_TextVersion.SetDelegate(new CallableAction(Buy));
		VisitSyrorexButton.SetDelegate(new CallableAction(VisitSyrorex));
	}

	public virtual void Start()
	{
		if ((UnityEngine.Object)AchievementsManager.instance == (UnityEngine.Object)null || !AchievementsManager.instance.SupportsIAP())
		{
			Store_Item_Base storeItemBase = ((UnityEngine.Component)this).gameObject.GetComponent<Store_Item_Base>();
			storeItemBase.SetStoreItemAvailable(false);
		}
	}

	public virtual void Buy()
	{
		// Without a manager instance, a tap does nothing at all, not even a popup.
		if ((bool)AchievementsManager.instance)
		{
			if (!AchievementsManager.instance.IsBonusPackUnlocked(1))
			{
				AchievementsManager.instance.BuyProduct(0, 1, null);
			}
			else
			{
				PopupMgr.ShowPopup("Whoops...", "You have already purchased\nThe First Bonus Pack!", PopupMgrStyle.oops);
			}
		}
	}

	public virtual void VisitSyrorex()
	{
		Application.OpenURL("http://www.game-studio.example/");
	}

	public virtual void Main()
	{
	}
}
