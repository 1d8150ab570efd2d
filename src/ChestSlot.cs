/*
 * Base for shop chest tiles. Subclasses set item in Awake. OnBuyClick checks pocket space and
 * price, asks for confirmation, buys through the current hero's inventory and hands a successful
 * result to the owning Shop.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Epic.DataCommon;
using ExitGames.Client.Photon;

public class ChestSlot : MonoBehaviour
{
    public Shop shop;
    public EmoticonsLabel priceLabel;

    protected InvGameItem item;

    virtual protected void Awake()
    {
    }

    virtual protected void OnViewClick()
    {

    }

    virtual protected void OnBuyClick()
    {
        string alertStr = Language.Get("Screens:Shop.BuyConfirm.Text");
        // Check for gem chest only - gear chest cannot be delivered to a character's pocket
        bool useCharacters = item.baseItem.slot != SlotType.Gem && item.baseItem.slot != SlotType.GemChest;

        // The check is strictly greater: with a max of 20 and 23 pocket items the popup opens and
        // reports 20 and 3 items to sell, while exactly 20 still goes on to the price check.
        if (useCharacters && Inventory.PocketItemsCount > Inventory.maxInvItems)
        {
            FullInventory window = PopUpController.OpenPopUp(Popups.InventoryFull, false, "Alert", false).GetComponent<FullInventory>();
            window.itemsConunLabel.text = Language.GetFormattedFromSheet("Inventory.Full.SellItems", "Screens", Inventory.maxInvItems, Inventory.PocketItemsCount - Inventory.maxInvItems);
        }
        else if (AlertManager.CheckPrice(item.baseItem.BuyPrice))
        {
            // A gold price and any price that is neither gold nor crystal use the coin sound.
            OnClickSound.SoundType sType = (item.baseItem.BuyPrice.IsGold()) ? OnClickSound.SoundType.Coins :
                (item.baseItem.BuyPrice.IsCrystal()) ? OnClickSound.SoundType.Crystal : OnClickSound.SoundType.Coins;
            // The second button action is null, so cancel only closes the alert, while Confirm
            // runs the purchase.
            AlertManager.ShowAlert(Language.Get("Screens:Shop.BuyConfirm.Title"), string.Format(alertStr, item.name, EnumExtensions.ToPriceStr(item.baseItem.BuyPrice)),
                                    new DelegateButton.ButtonAction[] { Confirm, null },
                                    new string[] { Language.Get("Screens:Alert.Buy"), Language.Get("General.Cancel") }, sType);
        }
    }

    protected void Confirm()
    {
        AccountState.CurrentHero.HeroInventory.BuyItem(item.baseItem, OnBuyItem);
    }

    /// <summary>
    /// Any nonzero return code drops the result, and only success forwards to shop.OnBuyItem.
    /// </summary>
    protected void OnBuyItem(OperationResponse response, List<InvGameItem> items)
    {
        if (response.ReturnCode != 0)
        {
            return;
        }

        shop.OnBuyItem(item, items);
    }
}
