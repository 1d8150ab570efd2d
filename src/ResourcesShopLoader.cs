/*
 * Resource shop screen that lists crystal and gold packages from an in-app product list, or from a
 * built-in list of six crystal and six gold packages when purchases are disabled. Products must be
 * set through SetProductList before Open for them to appear, and they are kept sorted by price.
 * Each created row goes into a gold or a crystal list. LoadGold and LoadCrystals show one list,
 * hide the other and re-lay out the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class ResourcesShopLoader : UIScreen
{
    public GameObject shopItemPrefab;
    public UIGrid shopContent;
    public UIDraggablePanel dragPanel;
    public UICheckbox goldCheckbox;
    public UICheckbox crystalsCheckbox;
	
    private List<GameObject> goldItemList = new List<GameObject>();
    private List<GameObject> crystalItemList = new List<GameObject>();
    /// <summary>
    /// Index order matters: entries 0 to 5 are crystal packages and entries 6 to 11 are gold. This
    /// matches the casts to ResourcesShopItemType and the "greater than 5" gold checks below.
    /// </summary>
    static public string[] packagesNames = new string[]
    {
         "ResourcesShop.Package.StackOfCrystals",
         "ResourcesShop.Package.BagOfCrystals",
         "ResourcesShop.Package.ChestOfCrystals",
         "ResourcesShop.Package.CartOfCrystals",
         "ResourcesShop.Package.ShipOfCrystals",
         "ResourcesShop.Package.ZeppelinOfCrystals",
         "ResourcesShop.Package.StackOfGold",
         "ResourcesShop.Package.BagOfGold",
         "ResourcesShop.Package.ChestOfGold",
         "ResourcesShop.Package.CartOfGold",
         "ResourcesShop.Package.ShipOfGold",
         "ResourcesShop.Package.ZeppelinOfGold"
    };
	
    static List<IAPProduct> products = null;

    string[] prices = new string[]{ "1.99 USD", "4.99 USD", "9.99 USD", "19.99 USD", "49.99 USD", "99.99 USD"};

    static public void SetProductList(List<IAPProduct> prods)
    {
        // A null list is ignored and leaves any earlier list in place. Otherwise the given list is
        // stored and sorted in place.
        if (prods == null)
            return;

        ResourcesShopLoader.products = prods;
        ResourcesShopLoader.products.Sort(CompareProducts);
    }

    void AddHardcodedShopItems()
    {
        for (int i = 0; i < packagesNames.Length; i++)
        {
            bool isGold = i > 5;
            // For example, i = 0 gives "crystals_01" and "1.99 USD", i = 6 gives "gold_01" with
            // prices[0], and i = 11 gives "gold_06" with "99.99 USD".
            string id = string.Format("{0}_0{1}", isGold ? "gold" : "crystals", isGold ? i - 5 : i + 1);
            string price = isGold ? prices[i - 6] : prices[i];
            ResourcesShopItemType type = (ResourcesShopItemType)(byte)i;

            GameObject obj = NewResourceItem(isGold);

            obj.GetComponent<ResourcesShopItem>().Set(type, id, price);
        }
    }

    static public int CompareProducts(IAPProduct p1, IAPProduct p2)
    {
        // Products are ordered by ascending parsed price. Only -1, 0 or 1 is returned, taken from
        // the sign of the float difference, so gaps smaller than one still order correctly.
        float diff = p1.price.GetFloatFromCustomString() - p2.price.GetFloatFromCustomString();

        if (diff < 0)
            return -1;
        else if (diff > 0)
            return 1;
        return 0;
    }

    void InitItems()
    {
        title = Language.Get("Screens:ResourcesShop.Title");

        // With purchases enabled but no product list set, no rows are created.
        if (AccountState.PurchasesEnabled)
        {
            if (products != null)
            {           
                foreach (var p in products)
                {
                    // Products whose id contains "gold" join the gold list, and all others count
                    // as crystals.
                    GameObject obj = NewResourceItem(p.productId.Contains("gold"));

                    obj.GetComponent<ResourcesShopItem>().SetProduct(p);
                }
            }
        }
        else
        {
            AddHardcodedShopItems();
        }
    }
	
    static public void ProductInfo(ResourcesShopItemType keyItem, out string amountString, out bool showRecommended, out bool showSale)
    {
        StorageKey key = ResourcesHelper.ConvertItemToStorageKey(keyItem);

        ResourcesShopStorageItem storage = Storage.ResourcesShopItem(key);
        int amount = storage.Value;
        int bonus = storage.Bonus;
        // Indexes above 5 are gold packages and get one prefix symbol, while crystal packages get
        // the other.
        string sing = ((byte)keyItem > 5) ? "$" : "€";
        // With the "#" format, 12500 reads "12,500", and a bonus above 0 is appended as " +
        // bonus".
        amountString = bonus > 0 ? string.Format("{0}{1:###,###,###} + {2:###,###,###}", sing, amount, bonus) : string.Format("{0}{1:###,###,###}", sing, amount);

        ItemStatusLabel status = storage.Status;
        // Status is a flag set, so both labels can show at once.
        showRecommended = (status & ItemStatusLabel.Recommended) == ItemStatusLabel.Recommended;
        showSale = (status & ItemStatusLabel.Sale) == ItemStatusLabel.Sale;
    }

    GameObject NewResourceItem(bool isGold)
    {
        GameObject item = NGUITools.AddChild(shopContent.gameObject, shopItemPrefab);
        item.transform.parent = shopContent.transform;

        if (isGold)
        {
            goldItemList.Add(item);
        }
        else
        {
            crystalItemList.Add(item);
        }

        return item;
    }

    override public void Open(object[] param)
    {
        InitItems();
        LoadCrystals();

        // Only an explicit false first parameter opens on gold, while no parameters or true open
        // on crystals. LoadCrystals runs first, so crystal rows are visible from the start.
        if (param.Length > 0 && (bool)param[0] == false)
        {
            goldCheckbox.isChecked = true;
        }
        else
        {
            crystalsCheckbox.isChecked = true;
        }
    }

    override public void ScreenWillAppear()
    {
        base.ScreenWillAppear();
    }

    public void LoadGold()
    {
        foreach (var item in crystalItemList)
        {
            item.SetActive(false);
        }

        foreach (var item in goldItemList)
        {
            item.SetActive(true);
        }

        shopContent.Reposition();
        dragPanel.ResetPosition();
    }

    public void LoadCrystals()
    {
        foreach (var item in goldItemList)
        {
            item.SetActive(false);
        }

        foreach (var item in crystalItemList)
        {
            item.SetActive(true);
        }

        shopContent.Reposition();
        dragPanel.ResetPosition();
    }

}
