/*
 * Shows one resource package in a shop list and runs its purchase. Set fills the entry from a
 * package type with a given icon and price text, while SetProduct fills it from a store product,
 * taking the type from the product id and the icon from that type. Both go through SetProductInfo,
 * which stores the type and title that the purchase handlers read later. ButtonClicked starts a
 * purchase through PurchasesTool, and OnSuccessBuyResources announces the received funds and, when
 * purchases are enabled, records statistics events.
 */
using UnityEngine;

public class ResourcesShopItem : MonoBehaviour
{
	public UILabel title;

	public EmoticonsLabel description;

	public UILabel price;

	public UISprite icon;

	public UISprite recomendedIcon;

	public UISprite saleIcon;

	public UILabel buyButtonLabel;

	private Epic.DataCommon.Types.ResourcesShopItemType itemType;

	private IAPProduct iapProduct;

	private string packageTitle = string.Empty;

	public void Set(Epic.DataCommon.Types.ResourcesShopItemType type, string iconSprite, string priceText)
	{
		SetProductInfo(type);
		icon.spriteName = iconSprite;
		buyButtonLabel.text = Language.Get("General:General.Buy");
		price.text = priceText;
	}

	private void SetProductInfo(Epic.DataCommon.Types.ResourcesShopItemType type)
	{
		itemType = type;
		// The package's name key is found by indexing packagesNames with the type's byte value.
		title.text = Language.Get(ResourcesShopLoader.packagesNames[(byte)type], "Screens");
		// Kept so the statistics event on a successful purchase can report the title.
		packageTitle = title.text;
		bool isRecomended;
		bool isSale;
		string description;
		ResourcesShopLoader.ProductInfo(type, out description, out isRecomended, out isSale);
		this.description.text = description;
		recomendedIcon.gameObject.SetActive(isRecomended);
		saleIcon.gameObject.SetActive(isSale);
	}

	public void SetProduct(IAPProduct iapProduct)
	{
		this.iapProduct = iapProduct;
		SetProductInfo(Epic.DataCommon.Helpers.ResourcesHelper.GetTypeFromId(iapProduct.productId, true));
		// Types below 6 map to crystal icons numbered from 1, the rest to gold icons numbered from
		// 1, e.g. type 2 gives "crystals_03" and type 7 gives "gold_02".
		icon.spriteName = (byte)itemType < 6 ? "crystals_0" + ((byte)itemType + 1) : "gold_0" + ((byte)itemType - 5);
		price.text = iapProduct.price + " " + iapProduct.currencyCode ?? string.Empty;
		price.text = price.text.Trim();
	}

	private void UpdatePanel()
	{
		var panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.HardRefresh();
	}

	private void ButtonClicked()
	{
		Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Buy package {0}.", (byte)itemType);
		// This branch reads iapProduct, so SetProduct must have run first; the other branch passes
		// an empty product id and parses the displayed price text.
		if (AccountState.PurchasesEnabled)
			PurchasesTool.BuyProduct(itemType, iapProduct.productId, Epic.DataCommon.Types.StringHelper.GetFloatFromCustomString(iapProduct.price),
				OnSuccessBuyResources, false);
		else
			PurchasesTool.BuyProduct(itemType, string.Empty, Epic.DataCommon.Types.StringHelper.GetFloatFromCustomString(price.text), OnSuccessBuyResources, true);
	}

	private void OnSuccessBuyResources(ExitGames.Client.Photon.OperationResponse response)
	{
		Epic.DataCommon.Types.Funds funds = Epic.DataCommon.Helpers.ResourcesHelper.GetPackageFunds(itemType);
		AlertManager.ShowAlert(Language.Get("Screens:ResourcesShop.PurchaseCompleted"), Language.GetFormatted("Screens:ResourcesShop.SuccessfullyPurchased", funds.ToPriceStr()));
		// The sound depends on whether the package gives gold.
		EffectsManager.instance.PlaySFX(funds.Gold > 0 ? "CoinsSFX" : "CrystalSFX");
		if (AccountState.PurchasesEnabled)
		{
			string currencyCode = "USD";
			float price = Epic.DataCommon.Helpers.ResourcesHelper.GetResourcesPrice(itemType);
			// The price becomes whole hundredths, e.g. 4.99 gives 499.
			int peeniesPrice = Mathf.RoundToInt(price * 100f);
			RealMoneyPurchase purchaseType = funds.Gold > 0 ? RealMoneyPurchase.Gold : RealMoneyPurchase.Premium;
			Statistics.AddRealPurchaseEvent(purchaseType, itemType, currencyCode, peeniesPrice);
			Statistics.AddFlurryEvent("Real money purchase", "PurchaseType", purchaseType, "PackageID", itemType, "PackageTitle", packageTitle, "Currency", currencyCode, "Price", price);
			Statistics.AddFundsReceiveEvent(RewardSource.ResourcePackage, (byte)itemType, funds);
		}
		Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Buy package {0}.", (int)(byte)itemType);
	}
}
