/*
 * Wings and gem crafting are tested through their screens. A wings purchase equips the item at
 * once, but the inventory update goes to the server only when the screen closes. Craft drives the
 * smith's screen for both craft tests: it picks the item from the list, puts the gem in the static
 * selected-gem field, refreshes the controller and starts the craft. It then waits ten run units
 * for the result. The craft tests check the outcome three ways: the server calls sent, the item's
 * level and the account's funds. They also check the gem is gone.
 */
using System.Collections.Generic;
using System.Linq;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P17 and P20: wings bought and worn; an item upgraded with a gem.</summary>
    public class WingsAndCraftTests : HomeTest
    {
        [Fact]
        public void BoughtWingsAreWornAndSyncedWhenTheScreenCloses()
        {
            SetFunds(5000, 0, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.Wings);
            EngineHost.RunFor(1);
            // The slot for wings item 12; First throws if the screen lists no such wings.
            WingsSlot slot = FindAll<WingsSlot>().First(wings => wings.gameItem.baseItemID == 12);

            Click(slot.gameObject.transform, "OnActionClick");
            Click(AlertButton("Screens:Alert.Buy"));

            // The bought wings are in the equipped wings slot, with no separate equip step.
            InvGameItem wings = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Wings);
            Assert.Equal(12, wings.baseItemID);
            Assert.True(wings.uid > 0);
            // 5000 goes down to 3500, so these wings cost 1500 of the first amount.
            Assert.Equal(new Funds(3500, 0, 0), AccountState.Funds);
            // While the wings screen is open, no inventory update has gone to the server.
            Assert.Equal(0, Sent(CustomOperationCode.UpdateInventory));

            ScreenController.Close();
            EngineHost.RunFor(1);

            // Closing the screen sends the one update, and the hero's unit then carries the wings.
            Assert.Equal(1, Sent(CustomOperationCode.UpdateInventory));
            Assert.NotNull(global::Hero.Unit.wings);
        }

        /// <summary>The item crafted with the gem on the smith's screen, its animation played out.</summary>
        private static void Craft(InvGameItem item, InvGameItem gem)
        {
            ScreenController.LoadScreen(NPC.ScreenNames.CraftSelectMenu);
            EngineHost.RunFor(1);
            // Tapping the item's row selects it, which the next assertion confirms through the
            // static selectedItem.
            Click(FindAll<CraftItem>().First(each => each.item == item).transform, "OnItemClick");
            CraftController craft = Find<CraftController>();
            Assert.Same(item, CraftController.selectedItem);

            // The gem is set straight on the static field; OnGemUpdate makes the controller take
            // it up before the craft.
            CraftController.selectedGemItem = gem;
            craft.OnGemUpdate();
            Click(craft.transform, "OnCraft");
            EngineHost.RunFor(10);
        }

        [Fact]
        public void WeaponUpgradedWithAGemGainsALevelAndSpendsTheGem()
        {
            InvGameItem axe = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Weapon);
            Funds funds = new Funds(AccountState.Funds);

            // The tutorial gem the account starts with.
            Craft(axe, Owned((int)BaseItemType.GemTutorial)[0]);

            // Exactly one ExtendItem call to the server, and the axe goes from level 0 to 1.
            Assert.Equal(1, Sent(CustomOperationCode.ExtendItem));
            Assert.Equal(1, axe.CraftLevel);
            Assert.Empty(Owned((int)BaseItemType.GemTutorial));
            // The apprentice's gem costs nothing.
            Assert.Equal(funds, AccountState.Funds);
        }

        [Fact]
        public void GemListOpenedToViewShowsTheLeadersElement()
        {
            ScreenController.LoadScreen(NPC.ScreenNames.GemList);
            EngineHost.RunFor(1);

            Element element = AccountState.CurrentHero.Type.GetElement();
            // For each filter tab, its checkbox is checked exactly when the tab's element is the
            // leader's.
            Assert.All(FindAll<GemFilterButton>(), tab => Assert.Equal(tab.type == element, tab.checkbox.isChecked));
            Assert.NotEmpty(FindAll<GemListItem>());
        }

        [Fact]
        public void CraftIsPaidWhetherTheGemTakesOrNotAndAnotherHerosGemIsRefused()
        {
            InvGameItem axe = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Weapon);
            // Both gems are bought first; the funds are then reset, so their prices play no part
            // in the checks below.
            InvGameItem swordsmans = Buy((int)BaseItemType.GemSword01);
            InvGameItem axemans = Buy((int)BaseItemType.GemAxe01);
            SetFunds(1000, 0, 0);

            // The swordsman's gem is refused. The error alert shows, the gem is kept, the axe
            // stays at level 0 and the funds are unchanged.
            Craft(axe, swordsmans);
            Assert.Equal(Language.Get("Errors:Craft.Error.Title"), Find<AlertView>().header.text);
            Assert.Single(Owned((int)BaseItemType.GemSword01));
            Assert.Equal(0, axe.CraftLevel);
            Assert.Equal(new Funds(1000, 0, 0), AccountState.Funds);
            AlertManager.HideAlert();
            ScreenController.Close();
            EngineHost.RunFor(1);

            // Half of the axeman's gems take; either way the gem is gone, its price paid, and the client's axe is the server's.
            Craft(axe, axemans);
            // The take is not fixed, so the level is not asserted. The gem must be gone and the
            // upgrade price paid.
            Assert.Empty(Owned((int)BaseItemType.GemAxe01));
            Assert.Equal(new Funds(1000, 0, 0) - axe.GetUpgradePrice(axemans), AccountState.Funds);
            Dictionary<byte, object> record;
            // The server's record of the axe, looked up by its uid, must hold the same level as
            // the client's copy.
            Accounts[AccountState.Id].FindItem(axe.uid, out record);
            Assert.Equal((int)record[(byte)PX.Level], axe.ItemLevelOrCount);
        }
    }
}
