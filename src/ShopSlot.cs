/*
 * One shop slot that shows an item for sale and runs its purchase. Setting SlotItem redraws the
 * slot: the element label, price, level lock and owned count. Replace runs the purchase checks
 * (buy button state, gem and pocket capacity, funds). It then either buys at once during the home
 * tutorial or asks for confirmation. Confirm sends the buy request, and OnBuyItem handles the
 * reply and notifies the shop and onBuyItem.
 */
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;

public class ShopSlot : UIItemSlot
{

	protected const float ELEMENT_X_GAP = 10f;

	[HideInInspector]
	public Shop shop;

	public UIDragPanelContents pContents;

	public UILabel heroElementLabel;

	public EmoticonsLabel price;

	public UIImageButton buyButton;

	public UILabel buyLabelActive;

	public UILabel buyLabelInactive;

	public UISprite lblBackgroundSprite;

	public UILabel requiredLevelLabel;

	public UISprite ownedBckg;

	public UILabel ownedLabel;

	protected InvGameItem slotItem;

	/// <summary>
	/// Confirmation text template, loaded on first use in Replace and reused after that.
	/// </summary>
	protected string buyFormat;

	public System.Action<InvGameItem> onBuyItem;

	public InvGameItem SlotItem
	{
		get
		{
			 return slotItem;
		}
		set
		{
			 slotItem = value;
			 UpdateItem();
			 return;
		}
	}

	protected override InvGameItem ObservedItem
	{
		get
		{
			 return slotItem;
		}
	}

	public Funds BuyPrice
	{
		get
		{
			 return ObservedItem.baseItem.BuyPrice;
		}
	}

	public ShopSlot() : base()
	{
	}

	/// <summary>
	/// A null item clears the slot without buying. For any other item, the result is null when a
	/// check stops the purchase, and the unchanged slot item once a purchase or confirmation has
	/// started.
	/// </summary>
	public override InvGameItem Replace(InvGameItem item)
	{
		if (item == null)
		{
			slotItem = null;
			return null;
		}
		if (!buyButton.isEnabled)
		{
			return null;
		}
		// Gems and gem chests do not count towards pocket space, and elixirs are also left out of
		// the pocket check below.
		bool countsInPockets = item.baseItem.slot != SlotType.Gem && item.baseItem.slot != SlotType.GemChest;
		// The checks use greater-than, so being exactly at the limit still allows a buy. Example:
		// with maxGems 50 and 53 gems, the popup is given 50 and an excess of 3.
		if (item.baseItem.slot == SlotType.GemChest && Inventory.GemsCount > Inventory.maxGems)
		{
			FullGems fullGems = (PopUpController.OpenPopUp(Popups.GemsFull, false, "Alert") as GameObject).GetComponent<FullGems>();
			fullGems.itemsConunLabel.text = Language.GetFormattedFromSheet("Gems.Full.Sell", "Screens", new object[]
			{
				Inventory.maxGems, 
				Inventory.GemsCount - Inventory.maxGems
			});
			return null;
		}
		if (countsInPockets && item.baseItem.slot != SlotType.Elixir && Inventory.PocketItemsCount > Inventory.maxInvItems)
		{
			FullInventory fullInventory = (PopUpController.OpenPopUp(Popups.InventoryFull, false, "Alert") as GameObject).GetComponent<FullInventory>();
			fullInventory.itemsConunLabel.text = Language.GetFormattedFromSheet("Inventory.Full.SellItems", "Screens", new object[]
			{
				Inventory.maxInvItems, 
				Inventory.PocketItemsCount - Inventory.maxInvItems
			});
			// When the popup closes, the active shop refreshes its slots.
			if (Shop.activeShop != null)
			{
				fullInventory.onClose = new System.Action(Shop.activeShop.UpdateSlots);
			}
			return null;
		}
		if (this.buyFormat == null)
		{
			this.buyFormat = Language.Get("Screens:Shop.BuyConfirm.Text");
		}
		if (!AlertManager.CheckPrice(this.BuyPrice, null))
		{
			return null;
		}
		// During the home tutorial the item is bought without a confirmation alert.
		if (HomeTutorialScript.IsActive)
		{
			HomeTutorialScript.Instance.OnBeforeBuyItem();
			this.Confirm();
		}
		else
		{
			AlertManager.ShowAlert(Language.Get("Screens:Shop.BuyConfirm.Title"), string.Format(this.buyFormat, ObservedItem.name, this.BuyPrice.ToPriceStr()), new DelegateButton.ButtonAction[]
			{
				new DelegateButton.ButtonAction(this.Confirm), 
				null
			}, new string[]
			{
				Language.Get("Screens:Alert.Buy"), 
				Language.Get("General.Cancel")
			}, OnClickSound.SoundType.Click);
		}
		return this.slotItem;
	}

	public override void UpdateItem()
	{
		base.UpdateItem();
		if (shop != null && shop.showElementLabel && ObservedItem.baseItem.type != HeroType.Any)
		{
			heroElementLabel.gameObject.SetActive(true);
			Element element = ObservedItem.baseItem.type.GetElement();
			Color[] colors = element.ElementGradientColors();
			heroElementLabel.color01 = colors[0];
			heroElementLabel.color = colors[1];
			heroElementLabel.text = Language.GetFormatted("Screens:Shop.ItemElementFormat", new object[]
			{
				element.Name()
			});
			// The element label sits 10 units to the right of the end of the item name, whose
			// rendered width is the label's relative size times its font size.
			Vector3 localPosition = heroElementLabel.transform.localPosition;
			Vector2 nameSize = nameLbl.relativeSize * nameLbl.font.size;
			localPosition.x = nameLbl.transform.localPosition.x + nameSize.x + 10f;
			heroElementLabel.transform.localPosition = localPosition;
		}
		else
		{
			heroElementLabel.gameObject.SetActive(false);
		}
		price.text = BuyPrice.ToPriceStr();
		// A hero below the item's minimum level gets a disabled button, the inactive buy label,
		// the level requirement and a blocked click sound.
		bool levelLocked = ObservedItem.baseItem.minHeroLevel > AccountState.CurrentHeroLevel;
		if (requiredLevelLabel != null)
		{
			requiredLevelLabel.text = string.Format(Language.Get("Screens:ItemShop.List.Item.RequiredLevel"), ObservedItem.baseItem.minHeroLevel);
			requiredLevelLabel.gameObject.SetActive(levelLocked);
			lblBackgroundSprite.gameObject.SetActive(levelLocked);
		}
		buyButton.isEnabled = !levelLocked;
		buyLabelActive.gameObject.SetActive(!levelLocked);
		buyLabelInactive.gameObject.SetActive(levelLocked);
		OnClickSound clickSound = base.GetComponent<OnClickSound>();
		if (clickSound != null)
		{
			clickSound.sound = ((!levelLocked) ? OnClickSound.SoundType.Click : OnClickSound.SoundType.Blocked);
		}
		// Counts copies of this base item in the current hero's inventory; the count stays hidden
		// while the item is level-locked.
		int ownedCount = 0;
		foreach (InvGameItem current in AccountState.CurrentHero.HeroInventory.Items)
		{
			if (current.baseItemID == ObservedItem.baseItemID)
			{
				ownedCount++;
			}
		}
		bool showOwned = ownedCount > 0 && !levelLocked;
		ownedBckg.gameObject.SetActive(showOwned);
		ownedLabel.gameObject.SetActive(showOwned);
		if (showOwned)
		{
			ownedLabel.text = Language.GetFormatted("Screens:Item.Owned", new object[]
			{
				ownedCount
			});
		}
	}

	protected override bool CanShowCraftLevel()
	{
		InvBaseItem baseItem = ObservedItem.baseItem;
		// True only when the item suits the current hero's type or any type, and its level
		// requirement is met.
		return (baseItem.type == AccountState.CurrentHero.Type || baseItem.type == HeroType.Any) && baseItem.minHeroLevel <= AccountState.CurrentHeroLevel;
	}

	protected void Confirm()
	{
		AccountState.CurrentHero.HeroInventory.BuyItem(this.slotItem.baseItem, new Inventory.BuyDelegate(this.OnBuyItem));
	}

	protected virtual void OnBuyItem(OperationResponse response, System.Collections.Generic.List<InvGameItem> newGameItems)
	{
		// A failed purchase ends here with no message.
		if (response.ReturnCode != 0)
		{
			return;
		}
		// Coin sound for gold prices, crystal sound otherwise.
		EffectsManager.instance.PlaySFX((!BuyPrice.IsGold()) ? "CrystalSFX" : "CoinsSFX");
		if (shop != null)
		{
			shop.OnBuyItem(this.SlotItem, newGameItems);
		}
		if (onBuyItem != null)
		{
			this.onBuyItem(this.SlotItem);
		}
		// Redraws 0.3 s later, which recounts owned copies and rechecks the level lock.
		Invoke("UpdateItem", 0.3f);
	}
}
