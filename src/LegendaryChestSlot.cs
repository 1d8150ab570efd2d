/*
 * Fixed legendary gear chest tile. Awake sets its item and price text, viewing opens the Legendary
 * contents list, and buying uses the ChestSlot flow.
 */
using UnityEngine;
using Epic.DataCommon.Types;
using Epic.DataCommon;

public class LegendaryChestSlot : ChestSlot
{
    protected override void Awake()
    {
        item = InvGameItem.Create((ushort)BaseItemType.GearChestLegendary, 1);
        priceLabel.text = Language.GetFormatted("Screens:LegendaryChestShop.Description", item.baseItem.BuyPrice.ToPriceStr());
    }

    protected override void OnViewClick()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.ChestItemsList, MysteryChestType.Legendary);
    }
}
