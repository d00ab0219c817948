/*
 * Turns a toggle button into the tab for one store item. Start instantiates the item prefab, takes
 * its Store_Item_Base and subscribes to its availability reports. Toggling on shows the item only
 * while it is available; otherwise a popup appears and the toggle is forced back off. Toggling off
 * hides the item.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class Store_Item_Button : MonoBehaviour
{
	public GameObject StoreItemPrefab;
	public string StoreNotAvailableTitle;
	public string StoreNotAvailableText;
	private button_generic_toggle button;
	private Store_Item_Base storeItem;
	private bool storeItemIsAvailable;
	private ICallable StoreItemShowingDelegate;

	public Store_Item_Button()
	{
		StoreNotAvailableTitle = "oops";
		StoreNotAvailableText = "Store Item Not Available!";
		// Items count as available until the item reports otherwise through StoreItemIsAvailable.
		storeItemIsAvailable = true;
	}

	public virtual void SetStoreItemShowingDelegate(ICallable @delegate)
	{
		StoreItemShowingDelegate = @delegate;
	}

	public virtual void ForceToggle(bool toggle)
	{
		button.ForceToggle(toggle);
	}

	public virtual bool IsToggled()
	{
		return button.IsToggled();
	}

	public virtual void Start()
	{
		button = gameObject.GetComponent<button_generic_toggle>();
		button.SetDelegate(new CallableAction<bool>(ButtonDelegate));
		if (StoreItemPrefab != null)
		{
			GameObject instance = UnityEngine.Object.Instantiate(StoreItemPrefab) as GameObject;
			storeItem = instance.GetComponent<Store_Item_Base>();
			storeItem.SetAvailabilityDelegate(new CallableAction<bool>(StoreItemIsAvailable));
		}
	}

	public virtual void ButtonDelegate(bool toggled)
	{
		if (storeItem != null)
		{
			if (toggled)
			{
				if (storeItemIsAvailable)
				{
					storeItem.Show(toggled);
				}
				else
				{
					PopupMgr.ShowPopup(StoreNotAvailableTitle, StoreNotAvailableText, PopupMgrStyle.oops);
					ForceToggle(false);
				}
			}
			else
			{
				storeItem.Show(toggled);
			}
		}
		if (StoreItemShowingDelegate != null)
		{
			// A refused toggle-on is not passed to the showing delegate, so listeners never hear
			// of a show that did not happen. Hides are always passed on, with the toggle state and
			// this game object.
			if (!toggled || storeItemIsAvailable)
			{
				StoreItemShowingDelegate.Call(new object[]
				{
					toggled,
					gameObject
				});
			}
		}
	}

	public virtual void StoreItemIsAvailable(bool available)
	{
		storeItemIsAvailable = available;
	}

	public virtual void Main()
	{
	}
}
