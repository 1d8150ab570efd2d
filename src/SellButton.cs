/*
 * Sells the item in the linked inventory slot after a confirmation prompt, and refuses equipped
 * items with an alert.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class SellButton : MonoBehaviour {

    public UIInventorySlot slot;

    /// <summary>
    /// Virtual so a subclass can supply the item from another source.
    /// </summary>
    protected virtual InvGameItem Item
    {
        get { return slot.SlotItem;}
    }

	private void OnClick () {
        if (Item.Equiped)
        {
            AlertManager.ShowAlertLang("Screens:Alert.Inventory.Sell");            
        }
        else
        {
            // Statistics events are sent when the prompt opens, before the player confirms or
            // cancels.
            Funds sellPrice = Item.SellPrice;

            Statistics.AddFundsReceiveEvent(RewardSource.Sell, Item.baseItemID, sellPrice);
            Statistics.AddFlurryFundsEvent("FundsReceive", sellPrice, "RewardSource", RewardSource.Sell, "ItemId", Item.baseItemID);
            AlertManager.ShowAlertOkCancel
            (
                Language.Get("Screens:Alert.Inventory.SellConfirm.Title"),
                Language.GetFormatted("Screens:Alert.Inventory.Sell.SellFormat", Item.name, sellPrice.ToPriceStr()),
                SellItem
            );
        }
	}

    /// <summary>
    /// Runs only on confirm, reading Item from the slot again at that time.
    /// </summary>
    private void SellItem()
    {
        AccountState.CurrentHero.HeroInventory.SellItem(Item);
        EffectsManager.instance.PlaySFX("CoinsSFX");
    }
	
}
