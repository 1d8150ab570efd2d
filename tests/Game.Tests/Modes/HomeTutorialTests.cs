using System.Linq;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P30: the home town's tutorial, which a new player meets on coming home: a potion and a scroll bought at
    /// the alchemist's, the scroll equipped in the inventory, then the way to the teleport; and the weaponsmith's,
    /// the first time the player talks to him after it, with the tutorial gem to spend; a tip in the tutorial scroll.
    /// </summary>
    public class HomeTutorialTests : ModesTest
    {
        /// <summary>During the tutorial a slot's item is bought at once, with no alert to confirm it.</summary>
        private static void Buy(SlotType kind)
        {
            Click(Object.FindObjectsOfType(typeof(ShopSlot)).Cast<ShopSlot>()
                .First(slot => slot.SlotItem != null && slot.SlotItem.baseItem.slot == kind && slot.gameObject.activeInHierarchy));
            // The new item's alert: its OK leads the tutorial on.
            UIItemsAlert alert = Find<UIItemsAlert>();
            Assert.NotNull(alert);
            alert.okButton.OnClick();
            EngineHost.RunFrame();
        }

        [Fact]
        public void TheHomeTutorialLeadsThroughTheShopAndTheInventoryToTheTeleport()
        {
            Play();
            Assert.True(HomeTutorialScript.IsActive);
            HomeTutorialGUI gui = HomeTutorialScript.Instance.gui;
            Assert.True(gui.npcButtonArea.activeSelf);

            // The alchemist's shop opens on its potions: the tutorial points at one, then at the scrolls' tab.
            EngineHost.Touch(GameObject.Find("ScrollTrader"));
            Assert.True(RunUntil(() => ScreenController.CurrentScreen == NPC.ScreenNames.AlchemyShop));
            EngineHost.RunFor(1);
            Assert.True(gui.shopSecondItemArea.activeSelf);
            Buy(SlotType.Elixir);
            Assert.True(gui.shopScrollsTabArea.activeSelf);
            Click(GameObject.Find("TabScroll").GetComponent<UICheckbox>());
            Assert.True(gui.shopThirdItemArea.activeSelf);
            Buy(SlotType.Scroll);
            Assert.True(gui.closeScreenArea.activeSelf);

            // Closing the shop saves the purchase's part; the inventory is next.
            ScreenController.Close();
            EngineHost.RunFor(1);
            Assert.True(AccountState.Progress.HomeTutorialPurchase);
            Assert.True(gui.npcButtonArea.activeSelf);
            ScreenController.LoadScreen(NPC.ScreenNames.Inventory);
            EngineHost.RunFor(1);
            Assert.True(gui.inventoryScrollsTabArea.activeSelf);
            Click(GameObject.Find("TabScroll").GetComponent<UICheckbox>());
            Assert.True(gui.inventoryFirstItemArea.activeSelf);
            Click(Object.FindObjectsOfType(typeof(UIInventorySlot)).Cast<UIInventorySlot>()
                .First(slot => slot.SlotItem != null && slot.SlotItem.baseItem.slot == SlotType.Scroll));
            Assert.True(gui.closeScreenArea.activeSelf);

            // Closing the inventory ends the tutorial: the arrow shows the way to the teleport, and the server
            // keeps the tutorial as done.
            int synced = Sent(CustomOperationCode.UpdateClientData);
            ScreenController.Close();
            EngineHost.RunFor(1);
            Assert.False(HomeTutorialScript.IsActive);
            Assert.True(AccountState.Progress.HomeTutorial);
            Assert.True(PathShower.Instance.arrow.activeSelf);
            Assert.True(RunUntil(() => Sent(CustomOperationCode.UpdateClientData) > synced));
        }

        [Fact]
        public void ATipShowsTheHiddenTutorialScrollUntilItsCloseButtonHidesItAgain()
        {
            Play();
            TipsList tips = UIManager.Instance.tutorialTips;
            Assert.False(tips.gameObject.activeInHierarchy);

            UIManager.ShowTutorial("Tutorial:Fury.Title", "Tutorial:Fury.Text", null);
            Assert.True(tips.gameObject.activeInHierarchy);
            Click(tips.GetComponentInChildren<ExitButton>());
            Assert.False(tips.gameObject.activeInHierarchy);
            Assert.False(tips.IsShown);
        }

        [Fact]
        public void TheWeaponsmithsTutorialLeadsThroughCraftingTheArmourWithTheTutorialGem()
        {
            // The home tutorial is behind the player.
            AccountState.Progress.HomeTutorial = true;
            AccountState.Progress.HomeTutorialArrivalDialog = true;
            AccountState.Progress.HomeTutorialPurchase = true;
            AccountState.Progress.HomeTutorialInventory = true;
            AccountState.Progress.HomeTutorialTeleport = true;
            Play();
            CraftTutorialGUI gui = CraftTutorialScript.Instance.gui;
            InvGameItem armour = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Armor);

            // Talking to the weaponsmith starts it: his screen, then the crafting list, on the weapons' tab.
            EngineHost.Touch(GameObject.Find("WeaponSmith"));
            Assert.True(RunUntil(() => ScreenController.CurrentScreen == NPC.ScreenNames.CraftSelectMenu));
            Assert.True(CraftTutorialScript.IsActive);
            Assert.True(gui.npcButtonArea.activeSelf);
            ScreenController.LoadScreen(NPC.ScreenNames.CraftSelectMenu);
            EngineHost.RunFor(1);
            Assert.True(gui.craftArmorTabArea.activeSelf);

            // The armours' tab lists the equipped armour alone; its craft screen, then the gem list with the
            // tutorial gem alone.
            Click(GameObject.Find("TabArmor").GetComponent<UICheckbox>());
            Assert.True(gui.craftFirstItemArea.activeSelf);
            CraftItem[] items = Object.FindObjectsOfType(typeof(CraftItem)).Cast<CraftItem>().ToArray();
            Assert.Single(items);
            Assert.Same(armour, items[0].item);
            items[0].OnItemClick();
            EngineHost.RunFor(1);
            Assert.True(gui.craftGemSelectButtonArea.activeSelf);
            ScreenController.LoadScreen(NPC.ScreenNames.GemList);
            EngineHost.RunFor(1);
            Assert.True(gui.gemFirstItemArea.activeSelf);
            GemListItem gem = Find<GemListItem>();
            Assert.Equal((int)BaseItemType.GemTutorial, gem.GameItem.baseItemID);

            // The gem chosen, the armour crafted: the tutorial is done, and closing the screens ends it.
            gem.SendMessage("OnClickSelect");
            EngineHost.RunFor(1);
            Assert.True(gui.craftUpgradeButtonArea.activeSelf);
            Find<CraftController>().SendMessage("OnCraft");
            Assert.True(RunUntil(() => AccountState.Progress.CraftTutorial, 10));
            Assert.True(gui.closeScreenArea.activeSelf);
            Assert.True(Sent(CustomOperationCode.ExtendItem) == 1);
            ScreenController.Close();
            Assert.True(RunUntil(() => !CraftTutorialScript.IsActive));
            Assert.False(gui.closeScreenArea.activeSelf);
        }
    }
}
