/*
 * Shows one promotion or gift pack in a popup and handles claiming or buying it. SetPackage fills
 * the labels and item grid from a UIPack and keeps it in currentPack, which OnBuy and the response
 * handlers read later. A gift is claimed through a quest-complete network request. Its response
 * handler is subscribed in OnBuy and removed when it fires or on a Photon disconnect. A paid pack
 * goes through PurchasesTool with OnSuccessBuyResources as the callback, while Update counts down
 * to the pack's end time. The alerts shown on success and on a failed gift claim return through
 * OnOk.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ExitGames.Client.Photon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class PremiumPackage : MonoBehaviour
{
    public UILabel headerLabel;
    public UILabel descriptionLabel;
    public UILabel timeLabel;
    public UILabel priceLabel;
    public GameObject buyButton;
    public UIGrid grid;
    public UIDraggablePanel dragablePanel;
    public UILabel includeLabel;
    public GameObject itemPrefab;

    [HideInInspector]
    public UIActivePromotions uiActivePromotions;

    private UIPack currentPack;
    /// <summary>
    /// Pack end time, compared with Util.Now in Update. The difference is split there as seconds
    /// into hours, minutes and seconds.
    /// </summary>
    private int endPromotionTime;
    /// <summary>
    /// Kept so the purchase success message can name the pack after SetPackage has run.
    /// </summary>
    private string title;
    /// <summary>
    /// Set only for paid packs, so the countdown runs only while a promotion with an end time is
    /// shown.
    /// </summary>
    private bool updateTime;

    public void SetPackage(UIPack pack)
    {
        // Old item cells are removed first so that reusing the popup for another pack does not
        // append to the previous pack's items.
        AnimationHelper.ClearChildren(grid.transform);

        currentPack = pack;
        // Gifts have no price or deadline, so the price and time labels are hidden and the
        // countdown is switched off.
        if (pack.isGift)
        {
            priceLabel.enabled = false;
            timeLabel.enabled = false;

            updateTime = false;
            headerLabel.text = pack.Title;
            title = pack.Title;
            descriptionLabel.text = pack.Description;            
            buyButton.GetComponentInChildren<UILabel>().text = Language.Get("General:General.Receive");
            includeLabel.text = Language.Get("Screens:Gift.Includes");

            foreach (InvGameItem item in pack.gameItems)
                NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponentInChildren<PackageItem>().SetItem(item);
        }
        else
        {
            headerLabel.text = pack.Title;
            title = pack.Title;
            descriptionLabel.text = pack.Description;            
            buyButton.GetComponentInChildren<UILabel>().text = Language.Get("General:General.Buy");
            includeLabel.text = Language.Get("Screens:Promotions.Details.Includes");

            // The pack's own price is the fallback; when the store product for this pack is known,
            // its localized price and currency code replace it.
            string price = pack.price.ToString();
            // The pack id is cast through byte, so only its low 8 bits select the shop item type;
            // for example, an id of 260 maps to 4.
            IAPProduct product = PromotionManager.GetProduct((ResourcesShopItemType)(byte)pack.id);
            if (product != null)
            {
                price = product.price + " " + product.currencyCode;
                if (price == null)
                    price = string.Empty;
                price = price.Trim();
            }

            priceLabel.text = Language.GetFormatted("Screens:Promotions.Details.Price", price);

            endPromotionTime = pack.endTime;

            priceLabel.enabled = true;
            timeLabel.enabled = true;

            updateTime = true;

            foreach (InvGameItem item in pack.gameItems)
                NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponentInChildren<PackageItem>().SetItem(item);
        }

        // Scroll position and grid layout are reset after all cells are added, so the list starts
        // at the top with every new cell placed.
        dragablePanel.ResetPosition();
        grid.Reposition();
    }

    void Update()
    {        
        if (updateTime)
        {
			// Seconds left, for example 3725 gives 1 hour, 62 - 60 = 2 minutes and 5 seconds.
			int t = endPromotionTime - Epic.DataCommon.Helpers.Util.Now;
			timeLabel.text = Language.GetFormatted("Screens:Promotions.Details.TimeLeft", t / 3600, (t / 60 - t / 3600 * 60), (t % 60));
			// The label is written before this check, so the frame that ends the promotion still
			// shows the final count. After that the buy button is hidden and the countdown stops.
			if (t <= 0)
			{
         		buyButton.SetActive(false);
                updateTime = false;
			}
		}
		
    }

    void OnBuy()
    {
        if (currentPack.isGift)
        {
            // The request is sent before the handler is attached. The loading alert stays up until
            // OnQuestCompleteHandler hides it.
            CustomNetwork.RequestCompleteQuest(currentPack.id);
            CustomNetwork.onQuestCompleteHandler += OnQuestCompleteHandler;

            AlertManager.ShowLoadingAlert(null);

            Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Get package {0}.", currentPack.id);
        }
        else
        {
            if (AccountState.PurchasesEnabled)
            {
                // The promotion's store product ID is built from the lowercased enum name, and its
                // price comes from the promotion table.
                ResourcesShopItemType promoType = (ResourcesShopItemType)(byte)currentPack.id;
                PurchasesTool.BuyProduct(
                            promoType,
                            PurchasesTool.FullProductID(promoType.ToString().ToLower()),
                            PromotionManager.GetPromotionPrice(promoType.GetPromotion()),
                            OnSuccessBuyResources);
            }
            else
            {
                // With purchases disabled, the same buy call is made with an empty product ID, a
                // price of 1.0 and a final true flag. The same success callback is used.
                PurchasesTool.BuyProduct((ResourcesShopItemType)(byte)currentPack.id, string.Empty, 1.0f, OnSuccessBuyResources, true);
            }
            Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Buy package {0}.",((ResourcesShopItemType)(byte)currentPack.id).ToString());
        }

    }

    private void OnQuestCompleteHandler(OperationResponse response)
    {
        // Unsubscribing first makes this a one-shot handler, so a later quest response does not
        // replay this gift's reward flow.
        CustomNetwork.onQuestCompleteHandler -= OnQuestCompleteHandler;
        AlertManager.HideAlert();
        // Any nonzero return code is treated as failure. The player gets a generic failure alert,
        // and no reward is granted.
        if (response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Get package failed {0}.", response.ReturnCode);
            AlertManager.ShowAlert(Language.Get("Screens:WingsShop.BuyFailed.Title"), Language.Get("Errors:Connection.OperationFailed.Message"), OnOk);
            return;
        }

        EffectsManager.instance.PlaySFX("CoinsSFX");

        PostStatisticsForGifts();

        AlertManager.ShowAlert(
            Language.Get("Screens:Alert.Premium.Success.Title"),
            Language.Get("Screens:Alert.Gift.Success.Message"),
            () => {
                // The gift is marked as taken and its items are added only when the player
                // dismisses the success alert.
                PromotionManager.GetGift(currentPack.id);
                AccountState.AddGeneratedItems(currentPack.gameItems);
                OnOk();
            });
    }

    private void PostStatisticsForGifts()
    {
        Funds funds = InvGameItem.CreateFunds(currentPack.gameItems);

        FreeGiftData giftData = PromotionManager.GetGiftData(currentPack.id);
        PushNotificationType giftDataMessageType = giftData.pushType;

        // A push type of FreeGift is reported as a free-gift bonus and every other type as a plain
        // gift. The raw push type is passed as the event id.
        Statistics.AddBonusFundsReceiveEvent(giftData.pushType == PushNotificationType.FreeGift ? BonusType.FreeGift : BonusType.Gift, (int)giftDataMessageType, funds);
        Statistics.AddFlurryFundsEvent("FundsReceive", funds, "RewardSource", RewardSource.FreeGift, "Gifts", currentPack.id);        
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Get package {0}.", currentPack.id);
    }

    /// <summary>
    /// Nothing is shown or recorded unless the response carries a non-null PawnPromotion item list.
    /// </summary>
    private void OnSuccessBuyResources(OperationResponse response)
    {
        EffectsManager.instance.PlaySFX("CoinsSFX");

        List<InvGameItem> items = new List<InvGameItem>();

        if (response.Parameters.ContainsKey(ParameterCode.PawnPromotion))
        {
            ArrayList inventory = (ArrayList)response.Parameters[ParameterCode.PawnPromotion];
            if (inventory != null)
            {
                // Each entry is a raw parameter dictionary that is deserialized into an inventory
                // item.
                foreach (Dictionary<byte, object> rawItem in inventory)
                {
                    items.Add(new InvGameItem(ItemResponseData.Deserialize(rawItem)));
                }

                InvGameItem gItem = null;
                // Picks the first item that is not a cape, pants, armor, boots or gloves and that
                // the inventory screen shows. Its slot is where the "check inventory" button opens
                // the inventory.
                foreach (InvGameItem invgItem in items)
                {
                    if (
                        invgItem.baseItemID != (int)CustomNetworkPrefab.Cape &&
                        invgItem.baseItemID != (int)CustomNetworkPrefab.Pants &&
                        invgItem.baseItemID != (int)CustomNetworkPrefab.Armor &&
                        invgItem.baseItemID != (int)CustomNetworkPrefab.Boots &&
                        invgItem.baseItemID != (int)CustomNetworkPrefab.Gloves &&
                        Inventory.IsItemShownInInventory(invgItem))
                    {
                        gItem = invgItem;
                        break;
                    }
                }

                DelegateButton.ButtonAction goToInventory = () => {
                    AlertManager.HideAlert();
                    ScreenController.LoadScreen(NPC.ScreenNames.Inventory, gItem.baseItem.slot);
                };

                // The promotion is recorded as bought, and this popup is closed, before the result
                // alert appears.
                PromotionManager.BuyPromotion((ResourcesShopItemType)(byte)currentPack.id);

                PopUpController.ClosePopUp(true);
                // With no suitable item, the alert offers only OK; otherwise it adds a second
                // button that jumps to the inventory.
                if (gItem == null)
                    AlertManager.ShowItemsAlert(
                        items,
                        OnOk,
                        Language.Get("Screens:Alert.Premium.Success.Title"),
                        Language.Get("Screens:Inventory.NewItem.Subtitle"),
                        string.Format(Language.Get("Screens:Alert.Premium.Success.Message"), title));
                else
                    AlertManager.ShowItemsAlert(
                        items,
                        new DelegateButton.ButtonAction[] { OnOk, goToInventory },
                        Language.Get("Screens:Alert.Premium.Success.Title"),
                        Language.Get("Screens:Inventory.NewItem.Subtitle"),
                        string.Format(Language.Get("Screens:Alert.Premium.Success.Message"), title),
                        new string[] { Language.Get("General.OK"), Language.Get("Screens:Inventory.NewItem.CheckInventory") });

                PostStatisticsForPromo(items);
                ResourcesShopItemType promoType = (ResourcesShopItemType)(byte)currentPack.id;
                Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Buy package {0}.",promoType);
            }
        }
    }

    /// <summary>
    /// Funds and real-money events are recorded only when real purchases are enabled.
    /// </summary>
    private void PostStatisticsForPromo(List<InvGameItem> items)
    {
        if (AccountState.PurchasesEnabled)
        {
            ResourcesShopItemType promoType = (ResourcesShopItemType)(byte)currentPack.id;
            Funds funds = InvGameItem.CreateFunds(items);
            Statistics.AddFundsReceiveEvent(RewardSource.Promotion, (int)currentPack.id, funds);
            Statistics.AddFlurryFundsEvent("FundsReceive", funds, "RewardSource", RewardSource.Promotion, "PromotionId", promoType);

            // The price is sent in cents, for example 4.99 becomes 499. The currency is always
            // reported as USD here, whatever the store showed.
            int amount = Mathf.RoundToInt(currentPack.price * 100.0f);

            Statistics.AddRealPurchaseEvent(RealMoneyPurchase.PromotionPurchase, promoType, "USD", amount);
            Statistics.AddFlurryEvent("Real money purchase", "PurchaseType", RealMoneyPurchase.PromotionPurchase, "PromotionType", promoType.GetPromotion().PromotionType, "PackageID", promoType, "Currency", "USD", "Price", currentPack.price);
        }
    }

    private void OnDisconnectedFromPhoton()
    {
        // Drops the gift handler when the connection is lost, so a pending claim cannot fire it
        // later.
        CustomNetwork.onQuestCompleteHandler -= OnQuestCompleteHandler;
    }

    void OnOk()
    {
        AlertManager.HideAlert();

        // From home or castle, the active promotions popup reopens while any free gift or
        // promotion remains. In every other case the popup simply closes.
        if (AccountState.isHomeOrCastle && (PromotionManager.IsFreeGiftAvailable() || PromotionManager.IsPromotionAvailable()))
            PopUpController.OpenPopUp(Popups.ActivePromotions, false);
        else
            PopUpController.ClosePopUp(false);
    }

    void OnBack()
    {
        uiActivePromotions.ShowActionsScreen();
    }

    void OnClose()
    {
        uiActivePromotions.OnClose();
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
