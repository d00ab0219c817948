/*
 * Connects its tap button to a purchase request whose product number is chosen by the Item
 * setting: buy500 through buy25000 map in order to products 1 through 6.
 */
using System;
using UnityEngine;

[Serializable]
public class Store_Jujubees_Selection : MonoBehaviour
{
	public BuyJujubeesItem Item;

	public Store_Jujubees_Selection()
	{

	}

	public virtual void Start()
	{
		button_generic_tap button = gameObject.GetComponent<button_generic_tap>();
		button.SetDelegate(new CallableAction(ButtonPressedDelegate));
	}

	public virtual void ButtonPressedDelegate()
	{
		// An Item value outside these six cases sends no request.
		if (Item == BuyJujubeesItem.buy500)
		{
			AchievementsManager.instance.BuyProduct(1, 1, null);
		}
		else if (Item == BuyJujubeesItem.buy2500)
		{
			AchievementsManager.instance.BuyProduct(2, 1, null);
		}
		else if (Item == BuyJujubeesItem.buy5000)
		{
			AchievementsManager.instance.BuyProduct(3, 1, null);
		}
		else if (Item == BuyJujubeesItem.buy7500)
		{
			AchievementsManager.instance.BuyProduct(4, 1, null);
		}
		else if (Item == BuyJujubeesItem.buy10000)
		{
			AchievementsManager.instance.BuyProduct(5, 1, null);
		}
		else if (Item == BuyJujubeesItem.buy25000)
		{
			AchievementsManager.instance.BuyProduct(6, 1, null);
		}
	}

	public virtual void Main()
	{
	}
}
