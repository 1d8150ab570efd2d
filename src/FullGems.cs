/*
 * Popup for when gems exceed the cap. It lists one row per gem kind the hero owns. After each sale
 * it either rebuilds the list with the remaining excess or closes itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class FullGems : FullPopup 
{
	private GemListItem GetSlot(GameObject obj)
	{
		return obj.GetComponentInChildren<GemListItem>();
	}

	protected override void SoldItem(NotificationCenter.Notification notification)
	{
		// Example: a cap of 50 with 53 gems rebuilds the list and reports 3 to sell; at 50 or
		// fewer the popup closes.
		if (Inventory.GemsCount > Inventory.maxGems)
		{
			ClearItems();
			LoadItems();
			itemsConunLabel.text = Language.GetFormattedFromSheet("Gems.Full.Sell", "Screens", Inventory.maxGems, Inventory.GemsCount - Inventory.maxGems);
		}
		else
		{
			PopUpController.ClosePopUp(false);
		}
	}

	public override void LoadItems()
	{
        List<InvGameItem> itemsToShow = new List<InvGameItem>(AccountState.CurrentHero.HeroInventory.Items);

        itemsToShow.RemoveAll((InvGameItem obj)=> { return (obj.baseItem.slot != Epic.DataCommon.Types.SlotType.Gem); });

        HashSet<int> cachedIds = new HashSet<int>();

		int itemNumber = 0;
		for (int i = 0; i < itemsToShow.Count; i++)
		{
		    // Duplicates of a base id are skipped, so all copies of one gem share a single row.
		    if (cachedIds.Contains(itemsToShow[i].baseItemID))
		        continue;

		    cachedIds.Add(itemsToShow[i].baseItemID);
			GameObject obj = UIManager.AddUIObjectScaled(invItemPrefab, scrollView);
			NGUITools.SetLayer(obj, LayerMask.NameToLayer("Alert"));
			// Rows step down 100 units from 110: 110, 10, -90.
			obj.transform.localPosition = new Vector3(0, 110 - 100 * itemNumber, 0);

            GetSlot(obj).SetData(itemsToShow[i].baseItem, true);
			itemNumber++;
		}
	}
}
