/*
 * Wraps a store product for the shop: the constructor copies the product's fields, looks up the
 * shop item type for its id in the Android platform table, and parses the display price string
 * into a float.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class IAPProductInfo : IAPProduct
{
    public IAPProductInfo(IAPProduct prod)
    {
        productId = prod.productId;
        title = prod.title;
        price = prod.price;
        description = prod.description;
        currencyCode = prod.currencyCode;
        ItemType = ResourcesHelper.GetTypeFromId(DevicePlatformType.Android, productId, true);

        priceFloat = StringHelper.GetFloatFromCustomString(price);
    }

    public ResourcesShopItemType ItemType { get; private set; }
    public float priceFloat { get; private set; }

    /// <summary>
    /// Returns the price string exactly as the store gave it, with any currency formatting, while
    /// priceFloat holds the parsed number.
    /// </summary>
    public string PriceText
    {
        get
        {
            return price;
        }
    }

    public override string ToString()
    {
        return string.Format("[IAPProduct[: productId: {0}, title: {1}, price: {2}, description: {3}, priceCurrencyCode: {4}]",
            productId, title, price, description, currencyCode);
    }
}
