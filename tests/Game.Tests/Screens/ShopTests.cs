using System.Linq;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P16: buying in the shops (the weapons', whose Shop the alchemist's and the fun scrolls' share; the crystals') and the chests (the gem shop's, gear, legendary), through the server and back to the shop; and a refusal.</summary>
    public class ShopTests : HomeTest
    {
        private static ShopSlot Slot(int id16)
        {
            return FindAll<ShopSlot>().First(slot => slot.SlotItem != null && slot.SlotItem.baseItemID == id16);
        }

        [Theory]
        [InlineData(NPC.ScreenNames.WeaponShop, 2, 11)]
        [InlineData(NPC.ScreenNames.CrystalShop, 0, (int)BaseItemType.ReviveBuddies)]
        public void BoughtItemReachesTheInventoryAndTheShopCountsIt(NPC.ScreenNames shop, int tab, int id16)
        {
            AccountState.Funds = new Funds(5000, 100, 0);
            ScreenController.LoadScreen(shop, tab, 0);
            EngineHost.RunFor(1);
            ShopSlot slot = Slot(id16);
            Assert.False(slot.ownedLabel.gameObject.activeSelf);

            Click(slot);
            Click(AlertButton("Screens:Alert.Buy"));

            Assert.Single(Owned(id16));
            Assert.True(Owned(id16)[0].uid > 0);
            Assert.NotNull(Find<UIItemsAlert>());
            Assert.True(slot.ownedLabel.gameObject.activeSelf);
        }

        [Fact]
        public void TooLittleGoldOffersResourcesInsteadOfBuying()
        {
            AccountState.Funds = new Funds(10, 0, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.WeaponShop, 2, 0);
            EngineHost.RunFor(1);

            Click(Slot(11));

            Assert.Equal(Language.Get("Screens:Alert.LittleResources"), Find<AlertView>().header.text);
            Assert.Contains("$490", Find<AlertView>().text.text);
            Click(AlertButton("General.Cancel"));
            Assert.Empty(Owned(11));
        }

        [Fact]
        public void GemChestBreaksOpenThenShowsWhatItHeld()
        {
            AccountState.Funds = new Funds(5000, 0, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.GemShop);
            EngineHost.RunFor(1);

            Click(Slot((int)BaseItemType.GemChestRegular));
            Click(AlertButton("Screens:Alert.Buy"));
            Assert.Null(Find<UIItemsAlert>());

            EngineHost.RunFor(6);
            Assert.NotNull(Find<UIItemsAlert>());
            Assert.Single(Owned((int)BaseItemType.GemChestRegular));
        }

        [Fact]
        public void GearAndLegendaryChestsAreBoughtForTheirCurrency()
        {
            AccountState.Funds = new Funds(0, 100, 20);
            ScreenController.LoadScreen(NPC.ScreenNames.WeaponShop, 3, 0);
            EngineHost.RunFor(1);
            Find<GearChestSlot>().SendMessage("OnBuyClick");
            Click(AlertButton("Screens:Alert.Buy"));
            Assert.Single(Owned((int)BaseItemType.GearChestCrystal));

            ScreenController.Close();
            ScreenController.LoadScreen(NPC.ScreenNames.LegendaryChestShop);
            EngineHost.RunFor(1);
            Find<LegendaryChestSlot>().SendMessage("OnBuyClick");
            Click(AlertButton("Screens:Alert.Buy"));
            Assert.Single(Owned((int)BaseItemType.GearChestLegendary));
        }
    }
}
