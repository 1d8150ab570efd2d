using Epic.DataCommon.Types;
using ExitGames.Client.Photon;

/// <summary>
/// Buys a resource pack or a promotion: the store takes the payment (the billing plugin), then the
/// server is told (BuyResources) and credits the pack; the caller's handler gets the server's reply.
/// A pack bought without the store (purchases switched off) goes straight to the server.
/// </summary>
public static class PurchasesTool
{
    public const string ProductIdPrefix = CurrentBundleVersion.identifier + ".";

    public class Purchase
    {
        public ResourcesShopItemType type;
        public string productId;
        public float price;
        public OperationHandler onSuccess;
    }

    /// <summary>
    /// A purchase paid in the store that the server has not answered yet; it is sent again when a
    /// scene starts (Initialize), so a lost connection does not lose it.
    /// </summary>
    public static Purchase UnfinishedPurchase { get; private set; }

    private static Purchase sending;

    public static string FullProductID(string name)
    {
        return ProductIdPrefix + name;
    }

    public static void Initialize()
    {
        if (UnfinishedPurchase != null && sending == null)
        {
            Send(UnfinishedPurchase);
        }
    }

    public static void BuyProduct(ResourcesShopItemType type, string productId, float price, OperationHandler onSuccess, bool withoutStore = false)
    {
        Purchase purchase = new Purchase();
        purchase.type = type;
        purchase.productId = productId;
        purchase.price = price;
        purchase.onSuccess = onSuccess;

        if (withoutStore)
        {
            Send(purchase);
            return;
        }

        Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Store purchase {0}.", productId);
        IAP.purchaseConsumableProduct(productId, (didSucceed, error) =>
        {
            if (!didSucceed)
            {
                Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Store purchase {0} failed: {1}.", productId, error);
                return;
            }
            UnfinishedPurchase = purchase;
            Send(purchase);
        });
    }

    private static void Send(Purchase purchase)
    {
        sending = purchase;
        AlertManager.ShowLoadingAlert();
        CustomNetwork.onBuyResourcesHandler += OnBuyResourcesHandler;
        CustomNetwork.BuyResources((byte)purchase.type, purchase.productId, string.Empty, purchase.price);
    }

    private static void OnBuyResourcesHandler(OperationResponse response)
    {
        CustomNetwork.onBuyResourcesHandler -= OnBuyResourcesHandler;
        AlertManager.HideLoadingAlert();
        Purchase purchase = sending;
        sending = null;
        // The server has answered, so the purchase is not sent again, whatever it said.
        UnfinishedPurchase = null;

        if (response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Buy resources {0} failed {1}.", purchase.type, response.ReturnCode);
            AlertManager.ShowOperationFailedAlert();
            return;
        }
        purchase.onSuccess(response);
    }
}
