/*
 * Popup for when pocket items exceed the cap. It lists every pocket item in sorted order. After
 * each sale it either rebuilds the list with the remaining excess or closes, and then calls
 * onClose either way.
 */
using System.Collections.Generic;
using UnityEngine;

public class FullInventory : FullPopup
{

    public System.Action onClose;

	protected virtual void OnEnable()
	{
		// Escape is turned off for popups whenever this one is enabled.
		InputManager.PopupAllowEscape = false;
	}

	private UIInventorySlot GetSlot(GameObject obj)
	{
		return obj.GetComponentInChildren<UIInventorySlot>();
	}

	protected override void SoldItem(NotificationCenter.Notification notification)
	{
		if (Inventory.PocketItemsCount > Inventory.maxInvItems)
		{
			ClearItems();
			LoadItems();
			// Example: a cap of 20 with 23 items shows 20 and 3 items still to sell.
			itemsConunLabel.text = Language.GetFormattedFromSheet("Inventory.Full.SellItems", "Screens", Inventory.maxInvItems, Inventory.PocketItemsCount - Inventory.maxInvItems);
		}
		else
		{
			PopUpController.ClosePopUp(false);
		}

        // Runs after every sale, not only when the popup closes.
        if (onClose != null)
        {
            this.onClose();
        }

	}

	public override void LoadItems()
	{
		List<InvGameItem> itemsToShow = new List<InvGameItem>(AccountState.CurrentHero.HeroInventory.Items);
		// Items kept out of pockets are not listed.
		itemsToShow.RemoveAll(Inventory.IsKeptOutOfPockets);
		itemsToShow.Sort();

		int itemNumber = 0;
		for (int i = 0; i < itemsToShow.Count; i++)
		{
			GameObject obj = UIManager.AddUIObjectScaled(invItemPrefab, scrollView);
			NGUITools.SetLayer(obj, LayerMask.NameToLayer("Alert"));
			obj.transform.localPosition = new Vector3(0, 110 - 100 * itemNumber, 0);
			
			GetSlot(obj).SlotItem = itemsToShow[i];
			itemNumber++;
		}
	}
}
