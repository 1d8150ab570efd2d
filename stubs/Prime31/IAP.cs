// Stand-in for the Prime31 in-app purchase plugin (IAP, IAPProduct). Billing is a service that is not
// rebuilt: the store here sells nothing for money. Billing counts as supported, a product request answers
// that none of the products is on sale (an empty list), and a purchase fails as a cancelled one does.
// Only a test may make purchases go through, by setting testPurchasesSucceed itself; nothing in the game
// or the example sets it.
using System;
using System.Collections.Generic;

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

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        completionHandler(new List<IAPProduct>());
    }

    /// <summary>Answers (true, null) only when a test has set testPurchasesSucceed, else (false, "cancelled").</summary>
    public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        completionHandler(testPurchasesSucceed, testPurchasesSucceed ? null : "cancelled");
    }
}
