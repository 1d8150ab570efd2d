/*
 * Holds one hero's items and runs the request and reply cycles for buying, selling, upgrading and
 * using them. It also sets up the Unity objects for the hero's equipment and preview dolls. The
 * private list holds the hero's own items, and Equiped returns that same list. When useCommon is
 * set, Items also appends the account-wide AccountState.CommonItems, and equipping or unequipping
 * moves an item between the two lists. Buy and craft keep their pending state in fields until the
 * reply handler runs, complete the first matching accepted local quest, and then call the caller's
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;

public class Inventory
{
    /// <summary>
    /// Carries the item, the gem spent on it and the caller's callback from CraftItem to
    /// OnCraftItemHandler; it is set back to null once the callback has run.
    /// </summary>
    private class CraftRoutineHelper
    {
        public InvGameItem item;
        public InvGameItem gemItem;
        public CraftDelegate callback;
    }
    
    public const int maxGems = 50;
    public const int maxInvItems = 50;

    /// <summary>
    /// When true, Items also returns AccountState.CommonItems, and AddItem is allowed to add to
    /// that list.
    /// </summary>
    private bool useCommon;
    /// <summary>
    /// The hero's own items. Equiped returns this same list, and EquipItem moves items into it from
    /// the common list.
    /// </summary>
    private List<InvGameItem> items;

    public delegate void BuyDelegate(OperationResponse response, List<InvGameItem> gameItems);
    public delegate void CraftDelegate(OperationResponse response, OperationResponse localQuestResponse);

    public Inventory(bool useCommon, IEnumerable<InvGameItem> items)
    {
        this.useCommon = useCommon;
        this.items = new List<InvGameItem>(items);
    }

    /// <summary>
    /// Equipped items, gems, gem chests and wings are kept out of the pockets, so PocketItemsCount
    /// leaves them out.
    /// </summary>
    public static bool IsKeptOutOfPockets(InvGameItem obj)
    {
        return obj.Equiped || obj.baseItem.slot == SlotType.Gem || obj.baseItem.slot == SlotType.GemChest || obj.baseItem.slot == SlotType.Wings;
    }

    /// <summary>
    /// Potions, gems and wings are not listed. Gem chests are listed, unlike in IsKeptOutOfPockets.
    /// </summary>
    public static bool IsItemShownInInventory(InvGameItem gameItem)
    {
        var isShown = !InvBaseItem.IsPotion(gameItem.baseItemID) && gameItem.baseItem.slot != SlotType.Gem && gameItem.baseItem.slot != SlotType.Wings;
        return isShown;
    }

    /// <summary>
    /// Counts the current hero's items that are not equipped and are not gems, gem chests or wings.
    /// Because it reads Items, common items are counted too when that inventory uses them.
    /// </summary>
    public static int PocketItemsCount
    {
        get
        {
            int count = 0;

            foreach (var invGameItem in AccountState.CurrentHero.HeroInventory.Items)
            {
                if (IsKeptOutOfPockets(invGameItem))
                    continue;

                count++;
            }

            return count;
        }
    }

    /// <summary>
    /// Counts gems among the current hero's items, common ones included when used; for example, 3
    /// gems and 2 swords give 3.
    /// </summary>
    public static int GemsCount
    {
        get
        {
            int count = 0;

            foreach (var invGameItem in AccountState.CurrentHero.HeroInventory.Items)
            {
                if (invGameItem.baseItem.slot != SlotType.Gem)
                    continue;

                count++;
            }

            return count;
        }
    }

    /// <summary>
    /// Items can only go to the shared common list; an inventory without it logs an error and drops
    /// the item.
    /// </summary>
    public void AddItem(InvGameItem item)
    {
        if (!useCommon)
        {
            Log.e("Adding item {0} to inventory that does not use common items.", item);
            return;
        }

        AccountState.CommonItems.Add(item);
    }

    /// <summary>
    /// Pending buy state read by OnBuyItemHandler; a second BuyItem before the reply replaces both
    /// values.
    /// </summary>
    private BuyDelegate buyCallback;
    private InvBaseItem buyingItem;

    public void BuyItem(InvBaseItem item, BuyDelegate buyCallback = null)
    {
        this.buyCallback = buyCallback;
        buyingItem = item;
        CustomNetwork.onBuyItemHandler += OnBuyItemHandler;
        CustomNetwork.RequestBuyItem(item.id16);
        // The loading alert stays up until OnBuyItemHandler hides it.
        AlertManager.ShowLoadingAlert(null);
    }

    private void OnBuyItemHandler(OperationResponse response)
    {
        CustomNetwork.onBuyItemHandler -= OnBuyItemHandler;
        AlertManager.HideAlert();

        // Any nonzero return code is treated as a failure: the caller gets the response with a
        // null item list, and nothing is added to the account.
        if (response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Bought item failed {0}.", response.ReturnCode);
            AlertManager.ShowAlert("Fail", "Failed to buy item: " + response.ReturnCode + ".");

            if (buyCallback != null)
            {
                buyCallback(response, null);
                buyCallback = null;
            }
            return;
        }

        var items = new List<InvGameItem>();
        // A reply carries either a list of items or one item's data; both become a list, so
        // callers handle them the same way.
        if (response.Parameters.ContainsKey((byte)(ResponseKey.ItemList)))
        {
            var pItems = response.Parameters[(byte)ResponseKey.ItemList];
            var pItemsDes = ItemResponseData.DeserializeToGameItems(pItems);
            items.AddRange(pItemsDes);
        }
        else
        {
            var pItem = response.Parameters[(byte)ResponseKey.ItemData];
            items.Add(new InvGameItem(ItemResponseData.Deserialize(pItem)));
        }

        BuyItemStatistics();

        var builder = new StringBuilder();
        foreach (var gameItem in items)
        {
            builder.AppendFormat(" [id {0} data {1}]", gameItem.baseItemID, gameItem.ItemLevelOrCount);
        }
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Buying item item {0}, received{1}.", buyingItem.id16, builder);

        // Items are added to the account before the callback runs, whether or not a quest is
        // completed.
        AccountState.AddGeneratedItems(items, ExperienceType.None);
        // Only the first accepted purchase quest that accepts this base id is completed, and the
        // caller's callback then waits for that quest's reply.
        foreach (var quest in AccountState.FindQuestsOfType<PurchaseQuestModel>(QuestType.PurchaseQuest))
        {
            if (quest.IsAccepted && quest.AcceptsItem(buyingItem.id16))
            {
                Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", quest.Type);
                LocalQuestsBase.Complete(quest.LocalId, (innerResponse) => CallBuyCallback(items, response, innerResponse));
                return;
            }
        }

        // With no matching quest, the callback runs at once with a null quest response.
        CallBuyCallback(items, response, null);
    }

    private void BuyItemStatistics()
    {
        var cost = buyingItem.BuyPrice;
        Statistics.AddShopEvent(buyingItem, cost);
        var itemCategory = InvBaseItem.IsPotion(buyingItem.id16) ? "Potion" : buyingItem.slot.ToString();
        Statistics.AddFlurryFundsEvent("Buy item", cost, "Category", itemCategory, "ItemID", buyingItem.id16);
    }

    /// <summary>
    /// A failed quest completion only shows an alert; the buy callback still receives the buy
    /// response and the bought items.
    /// </summary>
    private void CallBuyCallback(List<InvGameItem> gameItems, OperationResponse response, OperationResponse localQuestResponse)
    {
        if (localQuestResponse != null)
        {
            if (localQuestResponse.ReturnCode != 0)
            {
                Log.w("Failed to complete quest, code: " + localQuestResponse.ReturnCode);
                AlertManager.ShowAlert("Fail", "Failed to complete quest, code: " + localQuestResponse.ReturnCode + ", " + localQuestResponse.ToStringFull());
            }
        }

        if (buyCallback != null)
        {
            buyCallback(response, gameItems);
            // Cleared so the callback fires once for this buy.
            buyCallback = null;
        }
    }

    /// <summary>
    /// Shows the new-item popup for a purchase. gameItems must hold at least one item, since only
    /// the first is used for the text and the button actions.
    /// </summary>
    public static void ShowItemBoughtAlert(List<InvGameItem> gameItems, BaseItemType itemType)
    {
        var gameItem = gameItems[0];
		
	    string title = Language.Get("Screens:Inventory.NewItem.Title");
        string subtitle = Language.Get("Screens:Inventory.NewItem.Subtitle");
		string message = string.Empty;
        bool shouldShowElement = false;

        switch (itemType)
        {
            case BaseItemType.LifePotion:
			case BaseItemType.ManaPotion:
            case BaseItemType.LifePotionX5:
            case BaseItemType.LifePotionX10:
            case BaseItemType.ManaPotionX5:
            case BaseItemType.ManaPotionX10:
                message = Language.GetFormatted("Screens:Inventory.NewItem.SimpleMessage", gameItem.name);
                // For a potion Count above 1, the first entry (in the caller's list too) is
                // replaced by a new base id built with integer arithmetic. For example, base id 20
                // with Count 10 gives 20 + 2 + 10/6 = 23, and base id 23 with Count 5 gives 23 + 2
                // + 0 + 1 = 26.
                if (gameItem.Count > 1)
                {
                    int newPotionId = gameItem.baseItemID + 2 + gameItem.Count/6 + (gameItem.baseItemID == 23 ? 1 : 0);
                    gameItems[0] = new InvGameItem(newPotionId);
                }
                break;
            case BaseItemType.GearChestRegular:
                message = Language.GetFormatted("Screens:Inventory.NewItem.MessageWithElement", gameItem.name,
                    gameItem.baseItem.type.GetElement().NameColored());
                shouldShowElement = true;
                break;
            case BaseItemType.GearChestCrystal:
                message = Language.GetFormatted("Screens:Inventory.NewItem.MessageWithElement", gameItem.name,
                    gameItem.baseItem.type.GetElement().NameColored());
                shouldShowElement = true;
                break;
            case BaseItemType.GearChestLegendary:
                title = Language.Get("General:MainMenu.Connect.Bonus.Title");
                subtitle = Language.Get("Screens:LegendaryShop.SubTitle");
                message = Language.Get("Screens:LegendaryShop.Message");
                break;
            case BaseItemType.GemChestRegular:
			case BaseItemType.GemChestCrystal:
                message = Language.GetFormatted("Screens:Inventory.NewItem.GemMessage", gameItem.name,
                       gameItem.baseItem.type.GetElement().NameColored());
                break;
			
		    default:
                message = Language.GetFormatted("Screens:Inventory.NewItem.Message", gameItem.name);
			    // For ordinary items, the check-inventory button appears only outside the home
			    // tutorial and only for items listed in the inventory.
			    shouldShowElement = !HomeTutorialScript.IsActive && IsItemShownInInventory(gameItem);
                break;
        }

        // Both actions read gameItems[0] when pressed, so they see the potion replacement made
        // above.
        DelegateButton.ButtonAction actionOK = () =>
        {
            AlertManager.HideAlert();
            if (HomeTutorialScript.IsActive)
            {
                HomeTutorialScript.Instance.OnItemBought(gameItems[0].baseItemID);
            }
        };
	    DelegateButton.ButtonAction actionCheckInventory = () =>
	    {
		    AlertManager.HideAlert();
			ScreenController.LoadScreen(NPC.ScreenNames.Inventory, gameItems[0].baseItem.slot);
	    };

        // The action and label arrays must stay index-aligned: OK comes first, then
        // check-inventory when shouldShowElement is set.
        var actionList = shouldShowElement ?
            new[] { actionOK, actionCheckInventory} :
            new[] { actionOK };

        var buttonsSrt = shouldShowElement ?
            new [] {Language.Get("General.OK"), Language.Get("Screens:Inventory.NewItem.CheckInventory")} :
            new[] { Language.Get("General.OK") };

	    AlertManager.ShowItemsAlert(gameItems, actionList, title, subtitle, message, buttonsSrt, OnClickSound.SoundType.Click);
	}

    /// <summary>
    /// The handler is assigned rather than added, so it replaces any earlier sell handler; the
    /// loading alert is hidden when the reply arrives.
    /// </summary>
    public void SellItem(InvGameItem item)
    {
        AlertManager.ShowLoadingAlert(null);
        CustomNetwork.RequestSellItem(item.uid);
        CustomNetwork.onSellItemHandler = OnSellItemHandler;
    }

    private void OnSellItemHandler(OperationResponse response)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Sell item {0}.", response.ReturnCode);
        // On a nonzero code, nothing changes beyond hiding the alert and logging.
        if (response.ReturnCode == 0)
        {
			// The reply names the sold item by its uid. If the item is not found, only the
			// SoldItem notification is sent.
			var proxyId = (long)response.Parameters[(byte)(ResponseKey.ProxyId)];
            var obj = Items.Find((itemToSell) => itemToSell.uid == proxyId);
            if (obj != null)
            {
                if (UIInventory.Instance != null)
                {
                    // The open inventory screen, if there is one, drops the item from its own list
                    // before the inventory lists are updated.
                    UIInventory.Instance.LightFilter(obj);
                    UIInventory.Instance.items.Remove(obj);
                }

                RemoveItem(proxyId);
            }

            DelegateNotificationCenter.DefaultCenter.PostNotification(null, "SoldItem");
        }
    }

    private CraftRoutineHelper craftHelper;

    /// <summary>
    /// Sends both uids in one request. OnCraftItemHandler, assigned here in place of any earlier
    /// handler, reports the outcome through callback.
    /// </summary>
    public void CraftItem(InvGameItem item, InvGameItem gemItem, CraftDelegate callback)
    {
        AlertManager.ShowLoadingAlert(null);
        craftHelper = new CraftRoutineHelper();
        craftHelper.item = item;
        craftHelper.gemItem = gemItem;
        craftHelper.callback = callback;
        CustomNetwork.onExtendItemHandler = OnCraftItemHandler;
        CustomNetwork.RequestExtendItem(item.uid, gemItem.uid);
    }

    private void OnCraftItemHandler(OperationResponse response)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Craft item {0}. ReturnCode={1}",
            response.Parameters.ToStringFull(), response.ReturnCode);
        AlertManager.HideAlert();
        // Codes 0 and 1 both go on: the gem is used up and statistics are recorded, but only code
        // 0 upgrades the item. Any other code hands the response straight back with a null quest
        // response.
        if (response.ReturnCode != 0 && response.ReturnCode != 1)
        {
            craftHelper.callback(response, null);
            craftHelper = null;
            return;
        }

        var item = craftHelper.item;
        var gemItem = craftHelper.gemItem;
        if (response.ReturnCode == 0)
        {
            // The gem's stat bonus, looked up by its base item type, is added to the item. The
            // stats cache is then cleared so the next CalculateStatsBonus sums the new stats.
            var spendGemParams = CraftHelper.GetGemParams((BaseItemType)gemItem.baseItemID);
            item.Craft(spendGemParams.StatBonus);
            ClearCache();

            // An equipped weapon or armor is applied again to the live hero so the upgrade shows
            // at once.
            if (item.Equiped)
            {
                if (item.baseItem.slot == SlotType.Weapon)
                {
                    Hero.Unit.ChangeWeapon(item);
                }
                else if (item.baseItem.slot == SlotType.Armor)
                {
                    Hero.Unit.ChangeArmor(item);
                }
            }

            // Stored count of code-0 upgrades; for example, 4 becomes 5.
            int craftCounter = LocalData.IntForKey(LocalData.LocalDataKeys.Upgrades);
            craftCounter++;
            LocalData.AddValueForKey(LocalData.LocalDataKeys.Upgrades, craftCounter);
        }

        RemoveItem(gemItem.uid);
        var cost = item.GetUpgradePrice(gemItem);
        Statistics.AddCraftEvent(item, cost);
        Statistics.AddFlurryFundsEvent("CraftItem", cost, "ItemId", item.baseItemID, "GemId", gemItem.baseItemID,
            "ItemType", item.baseItem.slot, "ItemLevel", item.CraftLevel, "IsSuccess", response.ReturnCode == 0);

        // An accepted upgrade quest is completed after any reply with code 0 or 1. Only the first
        // one is completed, and the callback waits for its reply.
        foreach (var quest in AccountState.FindQuestsOfType<UpgradeQuestModel>(QuestType.UpgradeItem))
        {
            if (quest.IsAccepted)
            {
                Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", quest.Type);
                LocalQuestsBase.Complete(quest.LocalId, (localQuestResponse) => CallCraftCallback(response, localQuestResponse));
                return;
            }
        }

        CallCraftCallback(response, null);
    }

    /// <summary>
    /// A failed quest completion shows an alert, but the caller still receives both responses;
    /// craftHelper is cleared afterwards.
    /// </summary>
    private void CallCraftCallback(OperationResponse response, OperationResponse localQuestResponse)
    {
        if (localQuestResponse != null && localQuestResponse.ReturnCode != 0)
        {
            Log.w("Failed to complete quest, code: " + localQuestResponse.ReturnCode);
            AlertManager.ShowAlert("Fail", "Failed to complete quest, code: " + localQuestResponse.ReturnCode + ", " + localQuestResponse.ToStringFull());
        }

        craftHelper.callback(response, localQuestResponse);
        craftHelper = null;
    }

    /// <summary>
    /// Returns false and does nothing when ScrollMagic refuses the item. Otherwise the effect is
    /// applied and the item is removed locally right after the use request is sent, without waiting
    /// for a reply.
    /// </summary>
    public bool UseItem(InvGameItem item)
    {
        if (!ScrollMagic.CanUseItem(item))
            return false;

        ScrollMagic.ItemAction(item);

        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Use item {0}. This single player mission {1}.", item.uid, AccountState.isSinglePlayer);
        CustomNetwork.RequestUseItem(item.uid);

        RemoveItem(item.uid);
        return true;
    }

    private StatsBonus _bonusCache;

    /// <summary>
    /// The sum is kept until ClearCache, EquipItem, UnequipItem or a code-0 craft clears it.
    /// Callers share the returned cached object.
    /// </summary>
    public StatsBonus CalculateStatsBonus()
    {
        if (_bonusCache != null)
            return _bonusCache;
        var total = new StatsBonus(0, 0, 0, 0, 0);

        foreach (var obj in Equiped)
        {
            total.ApplyStats(obj.CalculateStats());
        }

        _bonusCache = total;
        return total;
    }

    /// <summary>
    /// Removes every entry with this uid from both the hero's list and the common list; an unknown
    /// uid changes nothing.
    /// </summary>
    public void RemoveItem(long id)
    {
        items.RemoveAll((obj) => obj.uid == id);
        AccountState.CommonItems.RemoveAll((commonItem) => commonItem.uid == id);
    }

    /// <summary>
    /// Looks the item up by uid among Items, so the stored instance is the inventory's own rather
    /// than the argument. The item is removed from both lists and appended to the hero's list so it
    /// appears there once, then it gets its slot. An unknown uid only logs an error.
    /// </summary>
    public void EquipItem(InvGameItem item, EquippedSlotType slot)
    {
        var foundItem = Items.Find((obj) => obj.uid == item.uid);
        if (foundItem == null)
        {
            Log.e("Failed to find item {0}, base id {1}.", item.uid, item.baseItemID);
            return;
        }
        item = foundItem;

        AccountState.CommonItems.RemoveAll((commonItem) => commonItem.uid == item.uid);
        items.RemoveAll((obj) => obj.uid == item.uid);
        items.Add(item);
        item.slot = slot;
        _bonusCache = null;

        if (HomeTutorialScript.IsActive)
        {
            HomeTutorialScript.Instance.OnInventoryEquip(item);
        }
    }

    /// <summary>
    /// Returns the first item in that slot after moving it to the common list with its slot set to
    /// None, or returns null when the slot is empty.
    /// </summary>
    public InvGameItem UnequipItem(EquippedSlotType slot)
    {
        InvGameItem item = Items.Find((itm) => itm.slot == slot);
        if (item == null)
        {
            return null;
        }

        items.RemoveAll((obj) => obj.uid == item.uid);

        AccountState.CommonItems.Add(item);
        item.slot = EquippedSlotType.None;
        _bonusCache = null;
        return item;
    }

    public List<InvGameItem> Equiped
    {
        get { return items; }
    }

    /// <summary>
    /// With useCommon, a new list is built on each read: own items first, then common items. Adding
    /// to or removing from the result does not change the inventory.
    /// </summary>
    public List<InvGameItem> Items
    {
        get
        {
            if (!useCommon)
                return items;

            var allItems = new List<InvGameItem>();
            allItems.AddRange(items);
            allItems.AddRange(AccountState.CommonItems);
            return allItems;
        }
    }

    /// <summary>
    /// Filters equipped items by their base item's slot type, which can match more than one item.
    /// </summary>
    public List<InvGameItem> GetEquipedItems(SlotType type)
    {
        var list = new List<InvGameItem>(4);

        foreach (var obj in Equiped)
        {
            if (obj.baseItem.slot == type)
            {
                list.Add(obj);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns the first equipped item in that slot, or null.
    /// </summary>
    public InvGameItem GetEquipedItem(EquippedSlotType slot)
    {
        foreach (var obj in Equiped)
        {
            if (obj.slot == slot)
            {
                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts across Items, so common items are included when used.
    /// </summary>
    public int GetNumberOfItemsByBaseId(int id16)
    {
        int result = 0;

        foreach (var obj in Items)
        {
            if (obj.baseItemID == id16)
                result++;
        }

        return result;
    }

    public InvGameItem GetAnyItemByBaseId(int id16)
    {
        foreach (var obj in Items)
        {
            if (obj.baseItemID == id16)
                return obj;
        }

        return null;
    }

    /// <summary>
    /// Sends the whole inventory for the given hero type; in network games, the player's network
    /// properties are refreshed too.
    /// </summary>
    public void Sync(HeroType heroType)
    {
        CustomNetwork.RequestUpdateInventory(this, heroType);
        if (AccountState.isNetwork)
            NetworkGameManager.UpdateNetworkPlayerProperties();
    }

    public void ClearCache()
    {
        _bonusCache = null;
    }

    /// <summary>
    /// Instantiates the weapon and armor attachment prefabs on the unit at their craft levels and
    /// logs if either is missing; wings are optional. With forUIScreen, each new object is prepared
    /// for the inventory view, and wings are built the same way instead of through
    /// ChangeWings(item). The InventoryBuff is added last.
    /// </summary>
    public static void UpdateEquipment(Inventory inventory, BaseUnit unit, bool forUIScreen = false)
    {
        InvGameItem item = inventory.GetEquipedItem(EquippedSlotType.Weapon);
        if (item != null)
        {
            GameObject itemObject = (GameObject)Object.Instantiate(item.baseItem.attachment);
            unit.ChangeWeapon(itemObject, item.CraftLevel);
            if (forUIScreen)
                PrepareItemForInventory(itemObject);
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find weapon in inventory.");
        }

        item = inventory.GetEquipedItem(EquippedSlotType.Armor);
        if (item != null)
        {
            GameObject itemObject = (GameObject)Object.Instantiate(item.baseItem.attachment);
            unit.ChangeArmor(itemObject, item.CraftLevel);
            if (forUIScreen)
                PrepareItemForInventory(itemObject);
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find armor in inventory.");
        }
        item = inventory.GetEquipedItem(EquippedSlotType.Wings);
        if (item != null)
        {
             if (forUIScreen)
             {
                 var itemObject = (GameObject)Object.Instantiate(item.baseItem.attachment);
                 unit.ChangeWings(itemObject, false);
                 PrepareItemForInventory(itemObject);
             }
             else
                unit.ChangeWings(item);
        }

        unit.AddBuff(new InventoryBuff(inventory), true);
    }

    public static GameObject PrepareItemForInventory(GameObject itemObject)
    {
        // NGUITools.SetLayer moves the object and its children to the Inventory layer.
        int newLayer = LayerMask.NameToLayer("Inventory");
        NGUITools.SetLayer(itemObject, newLayer);

        var renderes = itemObject.GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderes)
        {
            // Renderer.material gives this renderer its own material copy, so the shader changes
            // below leave the shared asset alone. Armor using the rim shader gets its lighting
            // scale set to zero, and other rim-shader materials switch to the mobs shader.
            var material = renderer.material;
            if (material.shader.name.Equals("Characters/RimOutline2PassArmor") &&
                material.HasProperty("_SHLightingScale"))
            {
                material.SetFloat("_SHLightingScale", 0);
            }
            else if (material.shader.name.Equals("Characters/RimOutline2Pass"))
            {
                renderer.material.shader = Shader.Find("EpicHeroes/Mobs");
            }
        }

        // Effects are disabled and any NPC sign panel is destroyed.
        var effectHolder = itemObject.GetComponentInChildren<EffectsHolder>();
        if (effectHolder != null)
        {
            effectHolder.DisableEffects();
        }

        var npcSignPanel = itemObject.GetComponentInChildren<NPCSignPanel>();
        if (npcSignPanel != null)
        {
            GameObject.Destroy(npcSignPanel.gameObject);
        }

        var npc = itemObject.GetComponent<NPC>();
        var animRunner = npc != null ? npc.animationRunner : null;
        // Plays the Shop variant of the idle animation if the runner has one; for example, idle
        // "Idle" becomes "IdleShop".
        if (animRunner != null)
        {
            var animName = animRunner.idleAnimationName + "Shop";
            if (animRunner.HasAnimation(animName))
            {
                animRunner.Play(animName);
            }
        }

        return itemObject;
    }

    /// <summary>
    /// Builds a hero preview from its view: the hero prefab gets a camera-driven rotate helper, its
    /// nav mesh agent is turned off, experience is applied and equipment is attached for the UI. It
    /// is then placed under parent, turned 180° about Y, at unit scale.
    /// </summary>
    public static BaseUnit CreateDoll(HeroView view, Transform parent, Camera camera, Vector3 position)
    {
        GameObject dollObject = (GameObject)Object.Instantiate(BaseGameManager.LoadPrefab(view.Type));
        dollObject.name += "_Doll";
        var heroRotate = dollObject.AddComponent<HeroRotate>();
        heroRotate.rotationCam = camera;
        var unit = dollObject.GetComponent<BaseUnit>();
        unit.navMeshAgent.enabled = false;
        unit.AddExp(view.Exp);

        UpdateEquipment(view.HeroInventory, unit, true);
        PrepareItemForInventory(dollObject);
        dollObject.transform.parent = parent;
        dollObject.transform.localPosition = position;
        dollObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
        dollObject.transform.localScale = Vector3.one;

        return unit;
    }

    /// <summary>
    /// Places a copy of prefab under parent; adjustRotation turns it 180° about Y, otherwise its
    /// rotation stays at zero.
    /// </summary>
    public static GameObject CreateDoll(GameObject prefab, Vector3 position, Transform parent, bool adjustRotation = true)
    {
        GameObject dollObject = (GameObject)Object.Instantiate(prefab);
        dollObject.name += "_Doll";

        PrepareItemForInventory(dollObject);
        dollObject.transform.parent = parent;
        dollObject.transform.localPosition = position;
        dollObject.transform.localRotation = Quaternion.Euler(0, adjustRotation ? 180 : 0, 0);
        dollObject.transform.localScale = Vector3.one;

        return dollObject;
    }
}
