// The game's own UI in the scene table: the alerts that the intro keeps, the UI root that a game scene
// holds (Scenes.GameUI: the HUD, the screen stack, the popups and the item database), and the screens
// and popups that the code opens from Resources by name. Each prefab holds the class that the code
// looks for and the inspector values that it reads: the templates its lists are filled from and its
// tabs; what it leaves empty gets a blank placeholder from the engine stand-in.
using System;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterScreens()
    {
        RegisterSocial();
        EngineHost.AddResource("Alerts/Text", () =>
        {
            AlertView view = Root<AlertView>("AlertView");
            view.buttonsGrid = Child(view.gameObject, "Buttons").AddComponent<UIGrid>();
            view.buttonPrefab = AlertButton("Button", true);
            return view.gameObject;
        });
        EngineHost.AddResource("Alerts/Loading", () =>
        {
            LoadingView view = Root<LoadingView>("LoadingView");
            view.loadingAnimation = Spinner(view.gameObject);
            return view.gameObject;
        });
        EngineHost.AddResource("Alerts/Items", () =>
        {
            UIItemsAlert view = Root<UIItemsAlert>("ItemsAlert");
            view.okButton = AlertButton("OK", false).GetComponent<DelegateButton>();
            view.okButton.transform.parent = view.transform;
            view.cancelButton = AlertButton("Cancel", false).GetComponent<DelegateButton>();
            view.cancelButton.transform.parent = view.transform;
            view.rewardItemPrefab = Root<UIQuestRewardItem>("RewardItem").gameObject;
            return view.gameObject;
        });
        EngineHost.AddResource("Alerts/HUD", () => Root<HUDText>("HUDText").gameObject);
        EngineHost.AddResource("HUDText", () => Root<HUDText>("HUDText").gameObject);
        EngineHost.AddResource("PopupBackground", () => Root<UITexture>("PopupBackground").gameObject);

        // The HUD's parts.
        EngineHost.AddResource("UI/Avatar", () => Root<HeroUIStats>("Avatar").gameObject);
        EngineHost.AddResource("UI/SpecialButton", () => Root<SpecialAbilityButton>("SpecialButton").gameObject);
        EngineHost.AddResource("UI/BagItem", () => Root<BagItem>("BagItem").gameObject);
        EngineHost.AddResource("UI/HUDRoot", () =>
        {
            HUDRoot hudRoot = Root<HUDRoot>("HUDRoot");
            hudRoot.arrowPrefab = Root<UISprite>("Arrow").gameObject;
            return hudRoot.gameObject;
        });

        // The screens (ScreenController.LoadScreen) and their parts.
        EngineHost.AddResource("Screens/Header", () =>
        {
            // The screens' header: its close button closes the whole stack of screens.
            Header header = Root<Header>("Header");
            header.closeButton = Child(header.gameObject, "Close").AddComponent<UIButton>();
            header.closeButton.gameObject.AddComponent<CloseButton>();
            return header.gameObject;
        });
        EngineHost.AddResource("Screens/GemFooter", () => Root<GemFooter>("GemFooter").gameObject);
        EngineHost.AddResource("Screens/LegendaryFooter", () => Root<LegendaryFooter>("LegendaryFooter").gameObject);
        EngineHost.AddResource("WeaponShop", () => ShopScreen<Shop>("WeaponShop", SlotType.Weapon, SlotType.Armor, SlotType.Ring, SlotType.GearChest));
        EngineHost.AddResource("AlchemyShop", () => ShopScreen<Shop>("AlchemyShop", SlotType.Elixir, SlotType.Scroll));
        EngineHost.AddResource("CrystalShop", () => ShopScreen<CrystalShop>("CrystalShop", SlotType.Scroll, SlotType.Weapon, SlotType.Armor));
        EngineHost.AddResource("GemShop", () => ShopScreen<GemShop>("GemShop"));
        EngineHost.AddResource("FunScrollShop", () =>
        {
            GameObject screen = ShopScreen<Shop>("FunScrollShop", SlotType.Scroll);
            screen.GetComponent<ShopScreen>().shopContent.permittedItems = new List<int>
            {
                (int)BaseItemType.ConsumableFunScrollHpPackS, (int)BaseItemType.ConsumableFunScrollHpPackL,
                (int)BaseItemType.FireFartFunScroll, (int)BaseItemType.FireworkFunScroll, (int)BaseItemType.SuperSpeedFunScroll
            };
            return screen;
        });
        EngineHost.AddResource("LegendaryShop", () =>
        {
            GameObject screen = ShopScreen<Shop>("LegendaryShop");
            Child(screen, "Chest").AddComponent<LegendaryChestSlot>().shop = screen.GetComponent<ShopScreen>().shopContent;
            return screen;
        });
        EngineHost.AddResource("InventoryHolder", () =>
        {
            UIInventoryScreen screen = Root<UIInventoryScreen>("InventoryHolder");
            UIInventory inventory = Child(screen.gameObject, "Inventory").AddComponent<UIInventory>();
            inventory.prefab = SlotTemplate<UIInventorySlot>("InventorySlot", slot => Child(slot.gameObject, "Sell").AddComponent<SellButton>().slot = slot);
            inventory.weaponAdvChestPrefab = Root<AdvertisementBlock>("WeaponChestAdvert").gameObject;
            inventory.armorAdvChestPrefab = Root<AdvertisementBlock>("ArmorChestAdvert").gameObject;
            inventory.availableSlots = new[]
            {
                EquipmentSlot(inventory, SlotType.Weapon, EquippedSlotType.Weapon), EquipmentSlot(inventory, SlotType.Armor, EquippedSlotType.Armor),
                EquipmentSlot(inventory, SlotType.Ring, EquippedSlotType.Ring1), EquipmentSlot(inventory, SlotType.Ring, EquippedSlotType.Ring2),
                EquipmentSlot(inventory, SlotType.Scroll, EquippedSlotType.Scroll1), EquipmentSlot(inventory, SlotType.Scroll, EquippedSlotType.Scroll2),
                EquipmentSlot(inventory, SlotType.Wings, EquippedSlotType.Wings)
            };
            // The tabs in SlotType's order from Weapon on (UIInventoryScreen checks the one of a slot type).
            screen.checkboxes = Tabs(screen.gameObject, inventory, SlotType.Weapon, SlotType.Armor, SlotType.Ring, SlotType.Scroll);
            return screen.gameObject;
        });
        EngineHost.AddResource("ResourcesShop", () =>
        {
            ResourcesShopLoader screen = Root<ResourcesShopLoader>("ResourcesShop");
            screen.shopItemPrefab = Root<ResourcesShopItem>("ResourcesShopItem").gameObject;
            return screen.gameObject;
        });
        EngineHost.AddResource("CraftSelectMenu", () =>
        {
            CraftSelectScreen screen = Root<CraftSelectScreen>("CraftSelectMenu");
            screen.itemPrefab = Root<CraftItem>("CraftItem").gameObject;
            // Its tabs, the weapons' first.
            foreach (CraftSelectScreen.ItemType type in new[] { CraftSelectScreen.ItemType.Weapon, CraftSelectScreen.ItemType.Armor })
            {
                CraftFilterButton tab = Child(screen.gameObject, "Tab" + type).AddComponent<CraftFilterButton>();
                tab.screen = screen;
                tab.type = type;
                Tab(tab.gameObject, screen.gameObject).startsChecked = type == CraftSelectScreen.ItemType.Weapon;
            }
            return screen.gameObject;
        });
        EngineHost.AddResource("CraftDetails", () =>
        {
            CraftController screen = Root<CraftController>("CraftDetails");
            screen.craftDollPrefab = Smith();
            return screen.gameObject;
        });
        EngineHost.AddResource("GemList", () =>
        {
            GemList screen = Root<GemList>("GemList");
            GemListItem item = Root<GemListItem>("GemListItem");
            Child(item.gameObject, "Sell").AddComponent<GemSellButton>().gemListItem = item;
            screen.itemPrefab = item.gameObject;
            List<GemFilterButton> tabs = new List<GemFilterButton>();
            foreach (Element element in Enum.GetValues(typeof(Element)))
            {
                GemFilterButton tab = Child(screen.gameObject, "Tab" + element).AddComponent<GemFilterButton>();
                tab.gemList = screen;
                tab.type = element;
                tab.checkbox = Tab(tab.gameObject, screen.gameObject);
                tabs.Add(tab);
            }
            screen.filterButtons = tabs.ToArray();
            return screen.gameObject;
        });
        EngineHost.AddResource("WingsScreen", () =>
        {
            UIScreen screen = Root<UIScreen>("WingsScreen");
            WingsShop shop = Child(screen.gameObject, "Wings").AddComponent<WingsShop>();
            shop.prefab = Root<WingsSlot>("WingsSlot").gameObject;
            return screen.gameObject;
        });
        // The skill trainer's list of the leader's abilities, a button for each, named after its kind; an ability's
        // details, with the buttons of its unlock and of its upgrade.
        EngineHost.AddResource("AbilityListScreen", () =>
        {
            AbilityListScreen screen = Root<AbilityListScreen>("AbilityListScreen");
            foreach (AbilityType type in new[] { AbilityType.Directional, AbilityType.Escape, AbilityType.Buff })
            {
                Button(screen.gameObject, type.ToString(), screen.gameObject, "ShowAbility");
            }
            return screen.gameObject;
        });
        EngineHost.AddResource("AbilityDetailsScreen", () =>
        {
            AbilityDetailsScreen screen = Root<AbilityDetailsScreen>("AbilityDetailsScreen");
            screen.unlockBlock = Child(screen.gameObject, "UnlockBlock");
            Button(screen.unlockBlock, "Unlock", screen.gameObject, "OnUnlock");
            screen.upgradeBlock = Child(screen.gameObject, "UpgradeBlock");
            screen.upgradeButton = Button(screen.upgradeBlock, "Upgrade", screen.gameObject, "OnUpgrade");
            return screen.gameObject;
        });
        EngineHost.AddResource("ChestItemsList", () => Root<UIScreen>("ChestItemsList").gameObject);
        EngineHost.AddResource("NPCScreen", () =>
        {
            // What the NPC says, and the button on to what it serves.
            NPCScreenUI screen = Root<NPCScreenUI>("NPCScreen");
            screen.phraseLabel = Child(screen.gameObject, "Phrase").AddComponent<UILabel>();
            Button(screen.gameObject, "NpcButton", screen.gameObject, "OnNpcButtonClick");
            return screen.gameObject;
        });
        EngineHost.AddResource("TavernHolder", () =>
        {
            TavernScreen screen = Root<TavernScreen>("TavernHolder");
            Child(screen.gameObject, "Hire").AddComponent<OpenTavernButton>();
            return screen.gameObject;
        });
        EngineHost.AddResource("PartyHolder", () =>
        {
            PartyScreen screen = Root<PartyScreen>("PartyHolder");
            screen.heroItemPrefab = Root<HeroListItem>("HeroListItem").gameObject;
            screen.myHeroesCheckbox = PartyTab(screen, Mercenaries.Mine);
            screen.friendsCheckbox = PartyTab(screen, Mercenaries.Friends);
            screen.topPlayaCheckbox = PartyTab(screen, Mercenaries.Top);
            return screen.gameObject;
        });

        // The popups (PopUpController.OpenPopUp, by the name of their Popups value).
        // The pause menu: back to the game, the game's info, the time scale.
        EngineHost.AddResource("PauseMenu", () =>
        {
            GameObject menu = Root<UIPanel>("PauseMenu").gameObject;
            Child(menu, "Resume").AddComponent<ClosePopup>();
            Child(menu, "Info").AddComponent<OpenPopUpButton>().popupType = Popups.GameInfo;
            GameObject timeScale = Child(menu, "TimeScale");
            timeScale.AddComponent<TimeScaleButton>().textLabel = Child(timeScale, "Label").AddComponent<UILabel>();
            return menu;
        });
        // The game's info: the version and support's address, the links (the publisher's privacy policy),
        // mail to support, the bug report.
        EngineHost.AddResource("GameInfo", () =>
        {
            GameInfo info = Root<GameInfo>("GameInfo");
            info.infoLabel = Child(info.gameObject, "Info").AddComponent<UILabel>();
            info.topButtons = Child(info.gameObject, "Links");
            Child(info.topButtons, "Policy").AddComponent<OpenURLButton>();
            info.contactUs = Child(info.gameObject, "ContactUs");
            UIButtonMessage mail = info.contactUs.AddComponent<UIButtonMessage>();
            mail.target = info.gameObject;
            mail.functionName = "SendEMail";
            Child(info.gameObject, "Close").AddComponent<ClosePopup>();
            // The bug report, opened beside the info.
            Child(info.gameObject, "ReportBug").AddComponent<ReportBug>().InfoPanel = info.infoLabel.gameObject;
            return info.gameObject;
        });
        // The bug report: what went wrong, typed in, sent with the logs, or closed.
        EngineHost.AddResource("BugReport", () =>
        {
            GameObject report = new GameObject("BugReport");
            SendBugReport send = Child(report, "Send").AddComponent<SendBugReport>();
            send.textInput = Child(report, "Text").AddComponent<UIInput>();
            send.reportRoot = report;
            Child(report, "Close").AddComponent<CloseBugreport>().rootObject = report;
            return report;
        });
        // An ability's popup: its values (effect, duration, cooldown, mana), and its unlock's offer or the OK.
        EngineHost.AddResource("AbilityUnlock", () =>
        {
            AbilityUnlockView popup = Root<AbilityUnlockView>("AbilityUnlock");
            popup.abilityParameters = new UILabel[4];
            for (int i = 0; i < popup.abilityParameters.Length; i++)
            {
                popup.abilityParameters[i] = Label(popup.gameObject, "Parameter" + i);
            }
            popup.buyBlock = Button(popup.gameObject, "Unlock", popup.gameObject, "UnlockAbility");
            popup.okBlock = Button(popup.gameObject, "OK", popup.gameObject, "OnCloseClick");
            popup.price = Emoticons(popup.gameObject, "Price");
            return popup.gameObject;
        });
        EngineHost.AddResource("DailyBonus", () =>
        {
            DailyBonus popup = Root<DailyBonus>("DailyBonus");
            popup.dailyItemPrefab = Root<DailyBonusIcon>("DailyBonusIcon").gameObject;
            return popup.gameObject;
        });
        EngineHost.AddResource("ActivePromotions", () =>
        {
            UIActivePromotions popup = Root<UIActivePromotions>("ActivePromotions");
            popup.promoItemPrefab = Root<ActionItem>("ActionItem").gameObject;
            Child(popup.gameObject, "Close").AddComponent<ClosePopup>();
            popup.detailBlock = Child(popup.gameObject, "Details");
            PremiumPackage details = popup.detailBlock.AddComponent<PremiumPackage>();
            details.itemPrefab = Root<PackageItem>("PackageItem").gameObject;
            details.buyButton = Child(details.gameObject, "Buy");
            Child(details.buyButton, "Label").AddComponent<UILabel>();
            return popup.gameObject;
        });
        EngineHost.AddResource("StarterPack", () => Root<StarterPackPopup>("StarterPack").gameObject);
        EngineHost.AddResource("InventoryFull", () =>
        {
            FullInventory popup = Root<FullInventory>("InventoryFull");
            popup.invItemPrefab = SlotTemplate<UIInventorySlot>("InventorySlot", null);
            return popup.gameObject;
        });
        EngineHost.AddResource("GemsFull", () =>
        {
            FullGems popup = Root<FullGems>("GemsFull");
            popup.invItemPrefab = Root<GemListItem>("GemListItem").gameObject;
            return popup.gameObject;
        });
        // One item offered: its slot, whose buy the forward button passes on, and the close.
        EngineHost.AddResource("BuyOneItemPopup", () =>
        {
            BuyOneItemPopup popup = Root<BuyOneItemPopup>("BuyOneItemPopup");
            Button(popup.gameObject, "Close", popup.gameObject, "ClosePopup");
            return popup.gameObject;
        });
        // The offer after a lost mission: on to the promotions, or closed.
        EngineHost.AddResource("SmartShoppingAdv", () =>
        {
            SmartShoppingAdv popup = Root<SmartShoppingAdv>("SmartShoppingAdv");
            Button(popup.gameObject, "Shop", popup.gameObject, "ShopButonClick");
            Child(popup.gameObject, "Close").AddComponent<ClosePopup>();
            return popup.gameObject;
        });

        // The items' models: an armour is the hero's rigged model, which plays his clips.
        EngineHost.AddResource("Items/Model", () => new GameObject("Model"));
        foreach (HeroType type in new[] { HeroType.AxeMan, HeroType.SwordsMan, HeroType.Archer, HeroType.Mage })
        {
            HeroType hero = type;
            EngineHost.AddResource("Items/Armour/" + hero, () =>
            {
                GameObject armour = new GameObject("Armour");
                armour.AddComponent<Animation>();
                armour.AddComponent<AnimationDelegate>();
                Clips(armour, HeroClips(hero));
                return armour;
            });
        }

        // The heroes, by the name of their type (BaseGameManager.LoadPrefab): the screens show them as dolls.
        EngineHost.AddResource(HeroType.AxeMan.ToString(), () => Hero<AxeMan>(HeroType.AxeMan));
        EngineHost.AddResource(HeroType.SwordsMan.ToString(), () => Hero<SwordsMan>(HeroType.SwordsMan));
        EngineHost.AddResource(HeroType.Archer.ToString(), () => Hero<Archer>(HeroType.Archer));
        EngineHost.AddResource(HeroType.Mage.ToString(), () => Hero<Wizard>(HeroType.Mage));
    }

    /// <summary>
    /// The intro's alert layer, kept with the scene loader: AlertManager on its UI camera, with its views.
    /// </summary>
    public static void Alerts(GameObject loader)
    {
        GameObject camera = Child(loader, "AlertCamera");
        camera.layer = LayerMask.NameToLayer("Alert");
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        AlertManager alerts = camera.AddComponent<AlertManager>();
        alerts.alertView = (GameObject)Resources.Load("Alerts/Text");
        alerts.loadingView = (GameObject)Resources.Load("Alerts/Loading");
        alerts.itemsView = (GameObject)Resources.Load("Alerts/Items");
        alerts.hudAlertView = (GameObject)Resources.Load("Alerts/HUD");
        new GameObject("UIRootAlert").AddComponent<UIRootAlert>();
    }

    /// <summary>
    /// The UI root of a game scene (home, map, levels): the HUD under UIManager, the screen stack, the
    /// popups on the GUI camera, the sound (EffectsManager), and the item database with its items.
    /// </summary>
    public static void GameUI()
    {
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        GameObject camera = Child(root, "Camera");
        camera.layer = LayerMask.NameToLayer("GUI");
        camera.AddComponent<Camera>();
        PopUpController popups = camera.AddComponent<PopUpController>();
        popups.guiCamera = camera.AddComponent<UICamera>();
        // No dark shroud: each popup gets its own background. (A destroyed object stands for the empty
        // field, which the engine stand-in would fill with a placeholder.)
        popups.darkShroud = new GameObject("NoShroud");
        UnityEngine.Object.DestroyImmediate(popups.darkShroud);

        UIManager ui = camera.AddComponent<UIManager>();
        MainUI hud = Child(camera, "MainUI").AddComponent<MainUI>();
        ui.mainUI = hud;
        hud.avatarsAnchor = Child(hud.gameObject, "Avatars").AddComponent<UIGrid>();
        hud.avatarPrefab = (GameObject)Resources.Load("UI/Avatar");
        hud.specialButtonPrefab = (GameObject)Resources.Load("UI/SpecialButton");
        hud.lockButtonPrefab = (GameObject)Resources.Load("UI/SpecialButton");
        hud.bagBlock = Child(hud.gameObject, "Bag");
        hud.bagButton = Child(hud.gameObject, "BagButton").AddComponent<BagButton>();
        hud.bagButton.itemsGrid = hud.bagBlock.AddComponent<UIGrid>();
        hud.bagButton.bagItemPrefab = (GameObject)Resources.Load("UI/BagItem");
        hud.heathButtonCooldown = Child(hud.gameObject, "HealthPotion").AddComponent<CoolDownButton>();
        hud.heathButtonCooldown.notificationName = "OnRestoreHealth";
        hud.heathButtonCooldown.gameObject.AddComponent<BoxCollider>();
        hud.manaButtonCooldown = Child(hud.gameObject, "ManaPotion").AddComponent<CoolDownButton>();
        hud.manaButtonCooldown.notificationName = "OnRestoreMana";
        hud.pauseButton = Child(hud.gameObject, "Pause");
        hud.pauseButton.AddComponent<MainUIElement>();
        hud.oldPause = hud.pauseButton.AddComponent<PauseButton>();
        // The promotions' block, which its button hides outside the town and the castle.
        hud.promotionButton = Child(hud.gameObject, "Promotions");
        Child(hud.promotionButton, "Button").AddComponent<PromotionButton>();
        Child(hud.promotionButton, "Glow").AddComponent<BlinkButton>();
        hud.questsButton = Child(hud.gameObject, "Quests").AddComponent<BlinkButton>();
        SocialHud(ui, hud);
        TipsList tips = Child(camera, "TutorialScroll").AddComponent<TipsList>();
        tips.scroll = tips.gameObject.AddComponent<TutorialScroll>();
        tips.scroll.tipsDelegate = tips;
        GameObject closeTip = Child(tips.gameObject, "Close");
        closeTip.AddComponent<BoxCollider>();
        closeTip.AddComponent<ExitButton>().scroll = tips.scroll;
        // Hidden until a tip comes.
        tips.gameObject.SetActive(false);
        ui.tutorialTips = tips;
        ui.hudRootPrefab = (GameObject)Resources.Load("UI/HUDRoot");

        ScreenController screens = Child(camera, "Screens").AddComponent<ScreenController>();
        screens.commonHeaderPrefab = (GameObject)Resources.Load("Screens/Header");
        screens.gemFooterPrefab = (GameObject)Resources.Load("Screens/GemFooter");
        screens.legendaryFooterPrefab = (GameObject)Resources.Load("Screens/LegendaryFooter");

        new GameObject("Effects").AddComponent<EffectsManager>();
        new GameObject("Database").AddComponent<InvDatabase>().items = Items();
    }

    #region The item database

    /// <summary>
    /// The items that the shops sell and the server hands out: each hero's weapon and armour, rings,
    /// potions and scrolls, gems, gem and gear chests, wings.
    /// </summary>
    public static List<InvBaseItem> Items()
    {
        int craftable;
        CraftHelper.CraftParamsToItemLevel(0, 0, CraftHelper.DefaultMaxCraftLevel, out craftable);
        return new List<InvBaseItem>
        {
            Item(BaseItemType.SwordT0, "Short Sword", SlotType.Weapon, HeroType.SwordsMan, 1, 100, 0, craftable, InvStat.Identifier.Damage, 10),
            Item(BaseItemType.AxeT0, "Hatchet", SlotType.Weapon, HeroType.AxeMan, 1, 100, 0, craftable, InvStat.Identifier.Damage, 12),
            Item(BaseItemType.StaffT0, "Oak Staff", SlotType.Weapon, HeroType.Mage, 1, 100, 0, craftable, InvStat.Identifier.Damage, 9),
            Item(7, "Short Bow", SlotType.Weapon, HeroType.Archer, 1, 100, 0, craftable, InvStat.Identifier.Damage, 10),
            Item(8, "Broad Axe", SlotType.Weapon, HeroType.AxeMan, 5, 900, 0, craftable, InvStat.Identifier.Damage, 25),
            Item(BaseItemType.FabricT1, "Fabric Armour", SlotType.Armor, HeroType.SwordsMan, 1, 80, 0, craftable, InvStat.Identifier.Armor, 2),
            Item(BaseItemType.LeatherT1, "Leather Armour", SlotType.Armor, HeroType.AxeMan, 1, 80, 0, craftable, InvStat.Identifier.Armor, 3),
            Item(BaseItemType.RobeT1, "Robe", SlotType.Armor, HeroType.Mage, 1, 80, 0, craftable, InvStat.Identifier.Armor, 1),
            Item(9, "Hunter's Jacket", SlotType.Armor, HeroType.Archer, 1, 80, 0, craftable, InvStat.Identifier.Armor, 2),
            Item(10, "Crystal Axe", SlotType.Weapon, HeroType.AxeMan, 3, 0, 40, craftable, InvStat.Identifier.Damage, 30, QualityType.Crystal),
            // Each hero's weapon of the gold gear chest (sold for its 4000 at least) and of the legendary chest.
            Item(14, "Knight's Sword", SlotType.Weapon, HeroType.SwordsMan, 10, 40000, 0, craftable, InvStat.Identifier.Damage, 40),
            Item(15, "War Axe", SlotType.Weapon, HeroType.AxeMan, 10, 40000, 0, craftable, InvStat.Identifier.Damage, 45),
            Item(16, "Long Bow", SlotType.Weapon, HeroType.Archer, 10, 40000, 0, craftable, InvStat.Identifier.Damage, 40),
            Item(17, "Elder Staff", SlotType.Weapon, HeroType.Mage, 10, 40000, 0, craftable, InvStat.Identifier.Damage, 35),
            Item(18, "Sword of Dawn", SlotType.Weapon, HeroType.SwordsMan, 1, 0, 0, craftable, InvStat.Identifier.Damage, 60, QualityType.Legendary, 100),
            Item(19, "Axe of Storms", SlotType.Weapon, HeroType.AxeMan, 1, 0, 0, craftable, InvStat.Identifier.Damage, 65, QualityType.Legendary, 100),
            Item(20, "Bow of Winds", SlotType.Weapon, HeroType.Archer, 1, 0, 0, craftable, InvStat.Identifier.Damage, 60, QualityType.Legendary, 100),
            Item(21, "Staff of Stars", SlotType.Weapon, HeroType.Mage, 1, 0, 0, craftable, InvStat.Identifier.Damage, 55, QualityType.Legendary, 100),
            Item(11, "Ring of Health", SlotType.Ring, HeroType.Any, 1, 500, 0, 1, InvStat.Identifier.Health, 50),
            Item(BaseItemType.LifePotion, "Life Potion", SlotType.Elixir, HeroType.Any, 1, 50, 0, 1, InvStat.Identifier.Health, 0),
            Item(BaseItemType.ManaPotion, "Mana Potion", SlotType.Elixir, HeroType.Any, 1, 50, 0, 1, InvStat.Identifier.Mana, 0),
            Item(BaseItemType.LifePotionX5, "5 Life Potions", SlotType.Elixir, HeroType.Any, 1, 225, 0, 5, InvStat.Identifier.Health, 0),
            Item(BaseItemType.ManaPotionX5, "5 Mana Potions", SlotType.Elixir, HeroType.Any, 1, 225, 0, 5, InvStat.Identifier.Mana, 0),
            Item(BaseItemType.DamageX10, "Scroll of Damage", SlotType.Scroll, HeroType.Any, 1, 200, 0, 1, InvStat.Identifier.Damage, 10),
            Item(BaseItemType.ReviveBuddies, "Scroll of Revival", SlotType.Scroll, HeroType.Any, 1, 0, 5, 1, InvStat.Identifier.Other, 0, QualityType.Crystal),
            Item(575, "Adventure Scroll", SlotType.Scroll, HeroType.Any, 1, 0, 10, 1, InvStat.Identifier.Other, 0, QualityType.Crystal),
            Item(BaseItemType.AntiDragonScroll, "Dragonsbane Scroll", SlotType.Scroll, HeroType.Any, 1, 300, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.AntiDarkKnightScroll, "Knightsbane Scroll", SlotType.Scroll, HeroType.Any, 1, 300, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.FireworkFunScroll, "Scroll of Fireworks", SlotType.Scroll, HeroType.Any, 1, 100, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GemTutorial, "Apprentice's Gem", SlotType.Gem, HeroType.Any, 1, 0, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GemSword01, "Swordsman's Gem", SlotType.Gem, HeroType.SwordsMan, 1, 300, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GemAxe01, "Axeman's Gem", SlotType.Gem, HeroType.AxeMan, 1, 300, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GemBow01, "Archer's Gem", SlotType.Gem, HeroType.Archer, 1, 300, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GemStaff01, "Mage's Gem", SlotType.Gem, HeroType.Mage, 1, 300, 0, 1, InvStat.Identifier.Other, 0),
            // The crystal gem chest's.
            Item(BaseItemType.Gem04P, "Swordsman's Bright Gem", SlotType.Gem, HeroType.SwordsMan, 1, 0, 10, 1, InvStat.Identifier.Other, 0, QualityType.Crystal),
            Item(BaseItemType.Gem04A, "Axeman's Bright Gem", SlotType.Gem, HeroType.AxeMan, 1, 0, 10, 1, InvStat.Identifier.Other, 0, QualityType.Crystal),
            Item(BaseItemType.Gem04B, "Archer's Bright Gem", SlotType.Gem, HeroType.Archer, 1, 0, 10, 1, InvStat.Identifier.Other, 0, QualityType.Crystal),
            Item(BaseItemType.Gem04M, "Mage's Bright Gem", SlotType.Gem, HeroType.Mage, 1, 0, 10, 1, InvStat.Identifier.Other, 0, QualityType.Crystal),
            Item(BaseItemType.GemChestRegular, "Gem Chest", SlotType.GemChest, HeroType.Any, 1, 1000, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GemChestCrystal, "Crystal Gem Chest", SlotType.GemChest, HeroType.Any, 1, 0, 20, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GearChestRegular, "Gear Chest", SlotType.GearChest, HeroType.Any, 1, 2000, 0, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GearChestCrystal, "Crystal Gear Chest", SlotType.GearChest, HeroType.Any, 1, 0, 30, 1, InvStat.Identifier.Other, 0),
            Item(BaseItemType.GearChestLegendary, "Legendary Chest", SlotType.GearChest, HeroType.Any, 1, 0, 0, 1, InvStat.Identifier.Other, 0, QualityType.Legendary, 10),
            Item(12, "Feather Wings", SlotType.Wings, HeroType.Any, 1, 1500, 0, 1, InvStat.Identifier.FlyDistance, 2),
            Item(13, "Dragon Wings", SlotType.Wings, HeroType.Any, 5, 0, 50, 1, InvStat.Identifier.FlyDistance, 4, QualityType.Crystal),
        };
    }

    static InvBaseItem Item(BaseItemType id, string name, SlotType slot, HeroType hero, int level, int gold, int crystals, int levelOrCount,
        InvStat.Identifier stat, float amount, QualityType quality = QualityType.Normal, int teeth = 0)
    {
        return Item((int)id, name, slot, hero, level, gold, crystals, levelOrCount, stat, amount, quality, teeth);
    }

    static InvBaseItem Item(int id, string name, SlotType slot, HeroType hero, int level, int gold, int crystals, int levelOrCount,
        InvStat.Identifier stat, float amount, QualityType quality = QualityType.Normal, int teeth = 0)
    {
        InvBaseItem item = new InvBaseItem();
        item.id16 = id;
        item.name = name;
        item.description = name;
        item.slot = slot;
        item.type = hero;
        item.minHeroLevel = level;
        item.gold = gold;
        item.crystals = crystals;
        item.teeth = teeth;
        item.quality = quality;
        item.defaultItemOrCount = levelOrCount;
        item.iconName = name;
        item.attachment = (GameObject)Resources.Load(slot == SlotType.Armor ? "Items/Armour/" + hero : "Items/Model");
        if (amount != 0)
        {
            item.stats.Add(new InvStat { id = stat, amount = amount });
        }
        return item;
    }

    #endregion

    #region Prefab parts

    static T Root<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// A text alert's button (with CloseAlert) or an items alert's: its action, its sound and its caption.
    /// </summary>
    static GameObject AlertButton(string name, bool closes)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<BoxCollider>();
        button.AddComponent<DelegateButton>();
        if (closes)
        {
            button.AddComponent<CloseAlert>();
        }
        button.AddComponent<OnClickSound>();
        Child(button, "Label").AddComponent<UILabel>();
        return button;
    }

    static LoadingAnimator Spinner(GameObject parent)
    {
        LoadingAnimator spinner = Child(parent, "LoadingAnimation").AddComponent<LoadingAnimator>();
        spinner.lines = new UISprite[8];
        for (int i = 0; i < spinner.lines.Length; i++)
        {
            spinner.lines[i] = Child(spinner.gameObject, "Line" + i).AddComponent<UISprite>();
        }
        return spinner;
    }

    /// <summary>
    /// A list's row template: the slot sits on a child of the row (GenericSlotContainer.GetSlot).
    /// </summary>
    static GameObject SlotTemplate<T>(string name, Action<T> add) where T : Component
    {
        GameObject row = new GameObject(name);
        T slot = Child(row, "Slot").AddComponent<T>();
        if (add != null)
        {
            add(slot);
        }
        return row;
    }

    /// <summary>
    /// A shop screen: the shop, its row template (a ShopSlot), its gear chest tab and one tab a kind of item.
    /// </summary>
    static GameObject ShopScreen<T>(string name, params SlotType[] tabs) where T : Shop
    {
        ShopScreen screen = Root<ShopScreen>(name);
        T shop = Child(screen.gameObject, "Shop").AddComponent<T>();
        screen.shopContent = shop;
        shop.prefab = SlotTemplate<ShopSlot>("ShopSlot", null);
        shop.gearChestsTab = Child(screen.gameObject, "GearChests");
        shop.gearChestsTab.AddComponent<GearChestSlot>().shop = shop;
        shop.chestRegularPrefab = Chest("RegularChest");
        shop.chestCrystalPrefab = Chest("CrystalChest");
        shop.chestLegendaryPrefab = Chest("LegendaryChest");
        screen.checkboxes = Tabs(screen.gameObject, shop, tabs);
        return screen.gameObject;
    }

    static UICheckbox[] Tabs(GameObject screen, SlotContainer container, params SlotType[] types)
    {
        UICheckbox[] tabs = new UICheckbox[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            GameObject tab = Child(screen, "Tab" + types[i]);
            InventoryFilterButton filter = tab.AddComponent<InventoryFilterButton>();
            filter.container = container;
            filter.type = types[i];
            tabs[i] = Tab(tab, screen);
        }
        if (tabs.Length > 0)
        {
            tabs[0].startsChecked = true;
        }
        return tabs;
    }

    /// <summary>
    /// A tab: one checkbox of the screen's radio group, unchecked until the screen checks one (a shop's
    /// first tab starts checked).
    /// </summary>
    static UICheckbox Tab(GameObject tab, GameObject group)
    {
        tab.AddComponent<BoxCollider>();
        UICheckbox checkbox = tab.AddComponent<UICheckbox>();
        checkbox.startsChecked = false;
        checkbox.radioButtonRoot = group.transform;
        checkbox.eventReceiver = tab;
        return checkbox;
    }

    /// <summary>
    /// A tavern tab: the heroes of one kind (the player's own, friends, the best players).
    /// </summary>
    static UICheckbox PartyTab(PartyScreen screen, Mercenaries type)
    {
        GameObject tab = Child(screen.gameObject, "Tab" + type);
        TavernRadioButton filter = tab.AddComponent<TavernRadioButton>();
        filter.screen = screen;
        filter.type = type;
        return Tab(tab, screen.gameObject);
    }

    /// <summary>An equipment slot of the inventory or of a profile, named after the slot.</summary>
    static EquipmentSlot EquipmentSlot(Component parent, SlotType type, EquippedSlotType slot)
    {
        EquipmentSlot equipment = Child(parent.gameObject, "Equipped" + slot).AddComponent<EquipmentSlot>();
        equipment.type = type;
        equipment.equipmentSlot = slot;
        return equipment;
    }

    /// <summary>
    /// A chest that the shops break open when it is bought: a model that plays its "break" clip.
    /// </summary>
    static GameObject Chest(string name)
    {
        GameObject chest = new GameObject(name);
        GameObject model = Child(chest, "Model");
        model.AddComponent<Animation>();
        model.AddComponent<BaseUnitAnimationRunner>();
        return chest;
    }

    /// <summary>
    /// A hero: its unit with its collider, the nav agent, enemies collector, animation runner and sounds that a unit
    /// finds on itself, its three special abilities (one of each kind), its shots and effects (Units.cs), its model, which
    /// plays its clips and hands their events to the runner, the mesh root that the archer hides in flight, and the light
    /// that follows the party's leader.
    /// </summary>
    static GameObject Hero<T>(HeroType type) where T : BaseUnit
    {
        GameObject hero = new GameObject(type.ToString());
        hero.AddComponent<CapsuleCollider>();
        // Made over the network in a shared scene (NetworkGameManager), where the view sends where it stands.
        hero.AddComponent<PhotonView>().observed = hero.AddComponent<NetworkHero>();
        hero.AddComponent<NavMeshAgent>();
        hero.AddComponent<EnemiesCollector>().targetEnemyTypes = new[] { UnitType.Enemy };
        GameObject model = Model(hero).transform.Find("Model").gameObject;
        hero.AddComponent<SoundEffects>();
        Clips(model, HeroClips(type));
        T unit = hero.AddComponent<T>();
        unit.armor = model;
        unit.specials.AddRange(HeroSpecials(type));
        Kit(unit);
        Child(hero, "OnlyLight").AddComponent<MainHeroLight>();
        Child(hero, "MeshRoot");
        return hero;
    }

    /// <summary>
    /// The smith that the craft screen shows at his anvil, playing his success or failure clip.
    /// </summary>
    static GameObject Smith()
    {
        GameObject smith = new GameObject("Smith");
        smith.AddComponent<BoxCollider>();
        smith.AddComponent<Animation>();
        Child(smith, "Sign").AddComponent<NPCSignPanel>();
        smith.AddComponent<NPCWeaponSmith>().animationRunner = smith.AddComponent<BaseUnitAnimationRunner>();
        return smith;
    }

    #endregion
}
