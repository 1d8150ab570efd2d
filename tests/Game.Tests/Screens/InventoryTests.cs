/*
 * Drives the inventory screen on a signed-in HomeTest scene. Items are bought with Buy, the screen
 * is loaded on a tab, and slots are located by item uid and clicked. The tests then check the
 * client inventory, the operations sent and the server's copy of the account. A last test works
 * the HUD's potion button against its cooldown.
 */
using System.Collections.Generic;
using System.Linq;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P15: the inventory screen: equip an item, switch heroes, the sync with the server, selling; the potion button.</summary>
    public class InventoryTests : HomeTest
    {
        private static UIInventorySlot Slot(InvGameItem item)
        {
            // First throws when no slot shows the item's uid, so a missing slot fails the test at
            // this point.
            return FindAll<UIInventorySlot>().First(slot => slot.SlotItem != null && slot.SlotItem.uid == item.uid);
        }

        [Fact]
        public void EquippedItemIsSyncedWhenTheNextHeroIsShown()
        {
            // The armour worn before the purchase is kept so its place on the server can be
            // checked afterwards.
            InvGameItem worn = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Armor);
            InvGameItem armour = Buy((int)BaseItemType.LeatherT1);
            // The screen opens on the Armor tab, and the axe man is expected to be the hero shown
            // first.
            ScreenController.LoadScreen(NPC.ScreenNames.Inventory, SlotType.Armor);
            EngineHost.RunFor(1);
            Assert.Equal(HeroType.AxeMan, UIInventory.Instance.currentHeroType);

            Click(Slot(armour));

            Assert.Equal(armour.uid, AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Armor).uid);
            // Equipping only marks needsUpdate; no UpdateInventory operation is sent until another
            // hero is shown.
            Assert.True(UIInventory.Instance.needsUpdate);
            Assert.Equal(0, Sent(CustomOperationCode.UpdateInventory));

            // Switching heroes is what sends the pending inventory update; the swordsman is
            // expected to come next.
            UIInventory.Instance.SendMessage("ChooseNextHero");
            EngineHost.RunFor(1);

            Assert.Equal(1, Sent(CustomOperationCode.UpdateInventory));
            Assert.False(AlertManager.IsLoadingAlertShown());
            Assert.Equal(HeroType.SwordsMan, UIInventory.Instance.currentHeroType);

            // The server holds every item once: the bought armour worn, the armour taken off among the common items.
            GameServer.Account account = Accounts[AccountState.Id];
            List<Dictionary<byte, object>> axeMans = account.Heroes.Find(hero => hero.Type == HeroType.AxeMan).Inventory;
            // Every item id held by any hero, plus the common items, is flattened into one list;
            // equal total and distinct counts mean no id appears twice.
            List<long> ids = account.Heroes.SelectMany(hero => hero.Inventory).Concat(account.Items).Select(item => (long)item[(byte)PX.ItemId]).ToList();
            Assert.Equal(ids.Count, ids.Distinct().Count());
            Assert.Contains(axeMans, item => (long)item[(byte)PX.ItemId] == armour.uid);
            Assert.Contains(account.Items, item => (long)item[(byte)PX.ItemId] == worn.uid);
        }

        /// <summary>The kinds of item that the inventory's list shows.</summary>
        private static SlotType[] Shown()
        {
            // Only active slots that hold an item count, and each slot kind is listed once.
            return FindAll<UIInventorySlot>().Where(slot => slot.gameObject.activeInHierarchy && slot.SlotItem != null)
                .Select(slot => slot.SlotItem.baseItem.slot).Distinct().ToArray();
        }

        [Fact]
        public void EachTabListsItsKindOfItemOnly()
        {
            // The item with id 11 is the one the Ring tab is later expected to list.
            InvGameItem ring = Buy(11);
            Buy((int)BaseItemType.LeatherT1);
            ScreenController.LoadScreen(NPC.ScreenNames.Inventory, SlotType.Armor);
            EngineHost.RunFor(1);
            Assert.Equal(new[] { SlotType.Armor }, Shown());

            Click(GameObject.Find("TabRing").GetComponent<UICheckbox>());

            Assert.Equal(new[] { SlotType.Ring }, Shown());
            Assert.Equal(ring.uid, Slot(ring).SlotItem.uid);
        }

        [Fact]
        public void SoldItemLeavesTheInventoryAndItsList()
        {
            InvGameItem ring = Buy(11);
            ScreenController.LoadScreen(NPC.ScreenNames.Inventory, SlotType.Ring);
            EngineHost.RunFor(1);
            int sold = 0;
            // The observer counts SoldItem notifications, and exactly one is expected from the
            // sale.
            DelegateNotificationCenter.DefaultCenter.AddObserver(notification => sold++, "SoldItem");

            // The funds are copied into a new Funds before the sale so the expected total can be
            // computed afterwards.
            Funds funds = new Funds(AccountState.Funds);

            Click(Slot(ring).transform.Find("Sell").GetComponent<SellButton>());
            // Selling asks for confirmation first, and the sale only goes through once OK is
            // clicked.
            Click(AlertButton("General.OK"));

            Assert.Equal(1, Sent(CustomOperationCode.SellItem));
            Assert.Equal(1, sold);
            Assert.Empty(Owned(11));
            Assert.DoesNotContain(UIInventory.Instance.items, item => item.uid == ring.uid);
            // Funds must grow by exactly the ring's SellPrice.
            Assert.Equal(funds + ring.SellPrice, AccountState.Funds);
        }

        [Fact]
        public void PotionButtonWorksOnceInItsCoolDown()
        {
            int potions = 0;
            DelegateNotificationCenter.DefaultCenter.AddObserver(notification => potions++, "OnRestoreHealth");
            CoolDownButton button = UIManager.TheMainUI.heathButtonCooldown;

            Click(button);
            // A second click inside the cooldown is ignored, so the count stays at 1.
            Click(button);
            Assert.Equal(1, potions);

            // Once a full cooldown has passed, the button works again.
            EngineHost.RunFor(button.coolDown);
            Click(button);
            Assert.Equal(2, potions);

            // The HUD switches the button off with no potion left.
            AccountState.HealthPotions = 0;
            // With no potions left, a click after the cooldown still does nothing.
            EngineHost.RunFor(button.coolDown);
            Click(button);
            Assert.Equal(2, potions);
        }
    }
}
