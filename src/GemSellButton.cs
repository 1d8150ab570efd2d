/*
 * Sell button whose item is the owned copy of the gem in its linked list row.
 */
using UnityEngine;

public class GemSellButton : SellButton
{
	public GemListItem gemListItem;

	protected override InvGameItem Item
	{
		get 
		{
			return gemListItem.GameItem;
		}
	}
}
