/*
 * Marks the sibling store item unavailable at Start when there is no achievements manager instance
 * or the manager reports that in-app purchases are not supported.
 */
using System;
using UnityEngine;

[Serializable]
public class Store_Item_SelrivoBees : MonoBehaviour
{
	public Store_Item_SelrivoBees()
	{

	}

	public virtual void Start()
	{
		if (AchievementsManager.instance == (UnityEngine.Object)null || !AchievementsManager.instance.SupportsIAP())
		{
			Store_Item_Base storeItemBase = ((UnityEngine.Component)this).gameObject.GetComponent<Store_Item_Base>();
			storeItemBase.SetStoreItemAvailable(false);
		}
	}

	public virtual void Main()
	{
	}
}
