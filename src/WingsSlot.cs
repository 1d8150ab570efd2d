/*
 * Drives one wings shop entry. SetItem fills the title, icon, level lock, description and price,
 * and sets a button whose sprite and label depend on the mode. Clicks go through OnActionClick,
 * which asks for purchase confirmation in Buy mode or forwards to the owning WingsShop to equip or
 * unequip. Buying sends a network request and subscribes to the buy response. The handler
 * unsubscribes, adds the returned item to the hero inventory and equips it through the shop.
 * SetItem must run before any click, because it stores the shop and mode that the click handlers
 * use.
 */
using UnityEngine;
using Epic.DataCommon;
using ExitGames.Client.Photon;

public class WingsSlot : MonoBehaviour
{
	/// <summary>
	/// Key of the response parameter that holds the bought item's data.
	/// </summary>
	private const byte DataParameterCode = 198;

	public UISprite icon;
	public GameObject previewLabel;
	public UISprite background;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public EmoticonsLabel priceLabel;
	public UIButton buyButton;
	public UILabel buyLabelActive;
	public UILabel buyLabelInactive;
	public UISprite buyButtonSprite;
	public GameObject reqiredLevelBlock;
	public UILabel requiredLevelLabel;
	[HideInInspector]
	public InvGameItem gameItem;

	private Mode mode;
	private WingsShop shop;

	public enum Mode
	{
		Buy,
		Equip,
		Unequip
	}

	private void OnDestroy()
	{
		// Drops a pending buy subscription if the slot is destroyed before a response arrives.
		CustomNetwork.onBuyItemHandler -= OnBuyItemHandler;
	}

	public void SetItem(InvGameItem item, Mode mode, WingsShop shop)
	{
		this.mode = mode;
		this.shop = shop;

		gameItem = item;

		titleLabel.text = item.name;
		item.SetItemLabelColorByQualityType(titleLabel);

		icon.atlas = item.baseItem.iconAtlas;
		icon.spriteName = item.baseItem.iconName;

		// Example: a minHeroLevel of 10 with hero level 8 locks the slot, while hero level 10
		// unlocks it.
		bool isLocked = item.baseItem.minHeroLevel > AccountState.CurrentHeroLevel;
		if (requiredLevelLabel != null)
		{
			requiredLevelLabel.text = string.Format(Language.Get("Screens:ItemShop.List.Item.RequiredLevel"), item.baseItem.minHeroLevel);
			requiredLevelLabel.gameObject.SetActive(isLocked);
			reqiredLevelBlock.SetActive(isLocked);
		}

		buyButton.isEnabled = !isLocked;
		
		buyLabelActive.gameObject.SetActive(!isLocked);
		buyLabelInactive.gameObject.SetActive(isLocked);

		System.Collections.Generic.List<InvStat> stats = item.CalculateStats(null);
		// The first stat is converted by GetJumpDistance into format argument 0, up to two more
		// stats fill arguments 1 and 2, and any further stats are ignored.
		if (stats.Count <= 1)
			descriptionLabel.text = string.Format(item.description, GetJumpDistance((int)stats[0].amount));
		else if (stats.Count <= 2)
			descriptionLabel.text = string.Format(item.description, GetJumpDistance((int)stats[0].amount), stats[1].amount);
		else
			descriptionLabel.text = string.Format(item.description, GetJumpDistance((int)stats[0].amount), stats[1].amount, stats[2].amount);

		if (mode == Mode.Buy)
		{
			string description = string.Empty;
			// Crystals come first, then gold. Zero amounts are skipped, and two spaces separate
			// them only when both are present; for example, 5 crystals and 200 gold give the
			// crystal prefix and 5, two spaces, then the gold prefix and 200.
			if (item.baseItem.crystals > 0)
				description += "€ " + item.baseItem.crystals;
			if (item.baseItem.gold > 0)
				description += (description.Length > 0 ? "  " : string.Empty) + "$ " + item.baseItem.gold;
			priceLabel.text = description;
		}
		else
		{
			priceLabel.gameObject.SetActive(false);
		}
		
		string btnSpriteName = string.Empty;
		string btnLabelName = string.Empty;
		switch (mode)
		{
			case Mode.Buy:
				btnSpriteName = "blue_btn";
				btnLabelName = "Buy";
				SetPreviewMode(false);
				break;

			case Mode.Equip:
				btnSpriteName = "orange_btn";
				btnLabelName = "Equip";
				SetPreviewMode(false);
				break;

			case Mode.Unequip:
				btnSpriteName = "orange_btn";
				btnLabelName = "Unequip";
				// Unequip is the only mode that turns the highlight on, marking the worn slot.
				SetPreviewMode(true);
				break;
		}
		
		// A locked slot shows the inactive sprite whatever its mode, and keeps its inactive label.
		if(buyButton.isEnabled)
		{
			buyButtonSprite.spriteName = btnSpriteName;
			buyButtonSprite.MakePixelPerfect();
			buyLabelActive.text = Language.Get("Screens:WingsShop.List.Item." + btnLabelName);
		}
		else
		{
			buyButtonSprite.spriteName = "buy_btn_nact";
			buyButtonSprite.MakePixelPerfect();
		}
	}

	public void SetPreviewMode(bool isPreview)
	{
		// A level-locked slot never shows the preview label or highlight, because its required
		// level block is active.
		bool isActive = isPreview && !reqiredLevelBlock.activeSelf;
		previewLabel.SetActive(isActive);

		if(isActive)
		{
			background.color = new Color(0.985f, 0.74f, 0.28f);
		}
		else
		{
			background.color = new Color(1.0f, 1.0f, 1.0f);
		}
	}

	public void OnPreview()
	{
		shop.Preview(this);
	}

	public void OnActionClick()
	{
		if (mode == Mode.Buy)
		{
			// The confirmation appears only when CheckPrice returns true; Cancel gets a null
			// action.
			if(AlertManager.CheckPrice(gameItem.baseItem.BuyPrice, null))
				AlertManager.ShowAlert(Language.Get("Screens:Shop.BuyConfirm.Title"), Language.GetFormatted("Screens:Shop.BuyConfirm.Text", gameItem.name, gameItem.baseItem.BuyPrice.ToPriceStr()), new DelegateButton.ButtonAction[] { Confirm, null }, new string[] { Language.Get("Screens:Alert.Buy"), Language.Get("General.Cancel") }, OnClickSound.SoundType.Click);
		}
		else
		{
			if (mode == Mode.Equip)
				shop.Equip(this);
			else
				shop.Unequip();
		}
	}

	private void Confirm()
	{
		CustomNetwork.RequestBuyItem(gameItem.baseItemID);
		// The handler is removed on the first response, so each confirmed purchase handles one
		// response.
		CustomNetwork.onBuyItemHandler += OnBuyItemHandler;
		AlertManager.ShowLoadingAlert(null, 30);
	}

	private void OnBuyItemHandler(OperationResponse response)
	{
		AlertManager.HideAlert();
		CustomNetwork.onBuyItemHandler -= OnBuyItemHandler;
		
		Log.i("Buy item response code: " + response.ReturnCode + "  " + response.ToStringFull());
		
		// A non-zero return code counts as failure, and the slot stays in Buy mode.
		if(response.ReturnCode != 0)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Wings item not bought: {0}.", response.ReturnCode);
			AlertManager.ShowAlertLang("Screens:WingsShop.BuyFailed");
			return;
		}
		
		object data = response.Parameters[DataParameterCode];
		ItemResponseData itemResponseData = ItemResponseData.Deserialize(data);
		
		if (itemResponseData != null)
		{
			// The slot takes the server-created item, adds it to the inventory, then equips it
			// through the shop, which switches this slot to Unequip.
			gameItem = new InvGameItem(itemResponseData);
			AccountState.CurrentHero.HeroInventory.AddItem(gameItem);
			Statistics.AddShopEvent(gameItem.baseItem, gameItem.baseItem.BuyPrice);
			shop.Equip(this);
			
			AlertManager.ShowAlert(Language.Get("Screens:WingsShop.List.Item.BuySuccess.Title"), Language.GetFormatted("Screens:Shop.BuySuccess.Text", "[fbbc47]" + gameItem.name + "[-]"));
		}
		else
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Received wings item is null: {0}.", response.ReturnCode);
		}
	}
    
	private int GetJumpDistance(int wingJumpAmount)
	{
		// Maps the wing jump amount to a distance: 1 gives 25, 2 gives 50, 3 gives 100, and any
		// other value gives -1.
		switch(wingJumpAmount)
		{
			case 1:
				return 25;
				
			case 2:
				return 50;
				
			case 3:
				return 100;
				
			default:
			return -1;
		}
    }
}
