// Stand-in for the Prime31 in-app purchase plugin (IAP, IAPProduct). Billing is a service that is not
// rebuilt: the store here sells nothing for money. Billing counts as supported, a product request answers
// with every product asked for, priced and named as the game's own tables have it, and a purchase fails as
// a cancelled one does. Only a test may make purchases go through, by setting testPurchasesSucceed itself;
// nothing in the game or the example sets it.
using System;
using System.Collections.Generic;
using System.Globalization;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class IAPProduct
{
    public string productId;
    public string title;
    public string price;
    public string description;
    public string currencyCode;
}

public static class IAP
{
    /// <summary>Set only by a test's own call: then a purchase succeeds instead of being cancelled.</summary>
    public static bool testPurchasesSucceed;

    public static void init(string androidPublicKey)
    {
        GoogleIABManager.BillingSupported();
    }

    /// <summary>The price of a product that the game's tables do not price: a promotion's default (PromotionManager).</summary>
    private const float PlainPrice = 0.99f;

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        completionHandler(new List<string>(androidSkus).ConvertAll(Product));
    }

    /// <summary>
    /// A product as the store lists it: a pack (ResourcesHelper) at its price and with its name in the resources
    /// shop (ResourcesShopLoader), a promotion at its price and with its texts (PromotionData), else its id at a
    /// plain price; in US dollars.
    /// </summary>
    private static IAPProduct Product(string productId)
    {
        ResourcesShopItemType type = ResourcesHelper.GetTypeFromId(productId, true);
        PromotionData promotion = type.GetPromotion();
        bool pack = type.IsCrystalPack() || type.IsGoldPack();
        IAPProduct product = new IAPProduct();
        product.productId = productId;
        product.title = pack ? Language.Get(ResourcesShopLoader.packagesNames[(byte)type], "Screens") : promotion != null ? promotion.Title : productId;
        product.description = promotion != null ? promotion.Description : product.title;
        product.price = (pack ? ResourcesHelper.GetResourcesPrice(type) : promotion != null ? promotion.Price : PlainPrice).ToString("0.00", CultureInfo.InvariantCulture);
        product.currencyCode = "USD";
        return product;
    }

    /// <summary>Answers (true, null) only when a test has set testPurchasesSucceed, else (false, "cancelled").</summary>
    public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        completionHandler(testPurchasesSucceed, testPurchasesSucceed ? null : "cancelled");
    }
}
