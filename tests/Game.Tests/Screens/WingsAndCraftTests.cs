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
            AccountState.Funds = new Funds(5000, 0, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.Wings);
            EngineHost.RunFor(1);
            WingsSlot slot = FindAll<WingsSlot>().First(wings => wings.gameItem.baseItemID == 12);

            Click(slot.gameObject.transform, "OnActionClick");
            Click(AlertButton("Screens:Alert.Buy"));

            InvGameItem wings = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Wings);
            Assert.Equal(12, wings.baseItemID);
            Assert.True(wings.uid > 0);
            Assert.Equal(0, Sent(CustomOperationCode.UpdateInventory));

            ScreenController.Close();
            EngineHost.RunFor(1);

            Assert.Equal(1, Sent(CustomOperationCode.UpdateInventory));
            Assert.NotNull(global::Hero.Unit.wings);
        }

        [Fact]
        public void WeaponUpgradedWithAGemGainsALevelAndSpendsTheGem()
        {
            InvGameItem axe = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Weapon);
            InvGameItem gem = Owned((int)BaseItemType.GemTutorial)[0];
            ScreenController.LoadScreen(NPC.ScreenNames.CraftSelectMenu);
            EngineHost.RunFor(1);
            Click(FindAll<CraftItem>().First(item => item.item == axe).transform, "OnItemClick");
            CraftController craft = Find<CraftController>();
            Assert.Same(axe, CraftController.selectedItem);

            CraftController.selectedGemItem = gem;
            craft.OnGemUpdate();
            Click(craft.transform, "OnCraft");
            EngineHost.RunFor(10);

            Assert.Equal(1, Sent(CustomOperationCode.ExtendItem));
            Assert.Equal(1, axe.CraftLevel);
            Assert.Empty(Owned((int)BaseItemType.GemTutorial));
        }
    }
}
