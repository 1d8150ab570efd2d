/*
 * Chest tile that switches between a crystal-priced and a gold-priced gear chest. The static
 * crystalChestShows flag keeps the last choice across instances. ShowCrystalChest swaps the shown
 * model, title, price text and sale icon, and also the item that the base buy flow uses. Only the
 * gold chest has a hero-level requirement here.
 */
using UnityEngine;
using Epic.DataCommon.Types;
using Epic.DataCommon;

public class GearChestSlot : ChestSlot
{
    const int goldChestLevelRestrict = 10;

    public GameObject crystalChest;
    public GameObject goldChest;
    public GameObject saleIcon;
    public UILabel titleLabel;
    static public bool crystalChestShows = true;

    InvGameItem crystalItem;
    InvGameItem goldItem;

    protected override void Awake()
    {
        // ShowCrystalChest below replaces item with crystalItem or goldItem, so this first value
        // only lasts until then.
        item = InvGameItem.Create(231, 1);
        crystalItem = InvGameItem.Create((ushort)BaseItemType.GearChestCrystal, 1);
        goldItem = InvGameItem.Create(231, 1);

        ShowCrystalChest(crystalChestShows);
    }

    public void ArrowClick()
    {
        ShowCrystalChest(!crystalChestShows);
    }

    void ShowCrystalChest(bool show)
    {
        crystalChestShows = show;
        crystalChest.SetActive(crystalChestShows);
        goldChest.SetActive(!crystalChestShows);

        bool showSale = false;

        if (crystalChestShows)
        {
            item = crystalItem;

            titleLabel.text = Language.Get("Screens:Shop.GearChest.Title");
            priceLabel.text = Language.GetFormatted("Screens:Shop.GearChest.Description", item.baseItem.BuyPrice.ToPriceStr());
            // The sale icon follows the stored price record of whichever chest is shown.
            showSale = Storage.ChestItem(StorageKey.GearChestCrystalPrice).IsSale;
        }
        else
        {
            item = goldItem;

            titleLabel.text = Language.Get("Screens:Shop.GoldGearChest.Title");
            priceLabel.text = Language.GetFormatted("Screens:Shop.GoldGearChest.Description", item.baseItem.BuyPrice.ToPriceStr());
            showSale = Storage.ChestItem(StorageKey.GearChestRegularPrice).IsSale;
        }

        saleIcon.SetActive(showSale);
    }

    protected override void OnViewClick()
    {
        // The crystal chest view lists the Common chest contents, and the gold chest view lists
        // the Epic ones.
        ScreenController.LoadScreen(NPC.ScreenNames.ChestItemsList, crystalChestShows ? MysteryChestType.Common : MysteryChestType.Epic);
    }

    protected override void OnBuyClick()
    {
        bool canBuy = true;

        // Below level 10 the gold chest shows an error alert instead of the purchase flow, while
        // the crystal chest has no level limit.
        if (!crystalChestShows && (AccountState.CurrentHeroLevel < goldChestLevelRestrict))
        {
            canBuy = false;
        }

        if (canBuy)
        {
            base.OnBuyClick();
        }
        else
        {
            AlertManager.ShowAlert(Language.Get("Errors:GoldChest.LvlRequire.Title"), Language.Get("Errors:GoldChest.LvlRequire.Description"));
        }
    }
}
