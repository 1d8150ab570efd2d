/*
 * Checks item and pack rules directly on InvGameItem, CraftHelper and ResourcesHelper, without any
 * screen. The constructor's Load adds nothing to the scene, so only what the world itself sets up
 * is present. The tests cover crafting levels and stats, stack counts, fund conversions, upgrade
 * and sell prices, sort order, store-id lookups and pack contents.
 */
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>The rules that the inventory, the shops and crafting rest on: counts, craft levels, stats, prices.</summary>
    public class ItemRulesTests : ScreensWorld
    {
        public ItemRulesTests()
        {
            Load(() => { });
        }

        [Fact]
        public void CraftingRaisesTheLevelAndEveryStatByTheGemsBonus()
        {
            var axe = new InvGameItem((int)BaseItemType.AxeT0);
            var gem = new InvGameItem((int)BaseItemType.GemAxe01);
            Assert.True(axe.Craftable);
            Assert.Equal(1, axe.Count);
            Assert.Equal(0, axe.CraftLevel);
            Assert.Equal(CraftHelper.DefaultMaxCraftLevel, axe.CraftMaxLevel);
            // The stats previewed with the gem give 13.2 for the first stat, compared to three
            // decimal places.
            Assert.Equal(13.2f, axe.CalculateStats(gem)[0].amount, 3);

            // Crafting applies the gem's StatBonus and raises the level from 0 to 1; the crafted
            // stats must then equal the earlier preview.
            axe.Craft(CraftHelper.GetGemParams(BaseItemType.GemAxe01).StatBonus);

            Assert.Equal(1, axe.CraftLevel);
            Assert.Equal(13.2f, axe.CalculateStats()[0].amount, 3);
            // A description generated with the gem is expected to contain "+1".
            Assert.Contains("+1", axe.GenerateDescription(gem));
        }

        [Fact]
        public void StacksAndCurrenciesCountWhatTheyHold()
        {
            // A five-potion stack counts as 5 and is not craftable.
            var potions = new InvGameItem((int)BaseItemType.LifePotionX5);
            Assert.False(potions.Craftable);
            Assert.Equal(5, potions.Count);
            Assert.Equal(0, potions.CraftLevel);

            var rewards = new List<InvGameItem>
            {
                InvGameItem.Create((long)BaseItemType.Gold, 500), InvGameItem.Create((long)BaseItemType.Teeth, 3),
                InvGameItem.Create((long)BaseItemType.Gold, 20), potions
            };
            // The two gold rewards add up (500 + 20 = 520), teeth give 3, and the potion stack
            // adds nothing to funds.
            Funds funds = InvGameItem.CreateFunds(rewards);
            Assert.Equal(new Funds(520, 0, 3), funds);
            // Turning the funds back into items and then into funds must round-trip unchanged. The
            // two items match the two currencies that are not zero: gold and teeth.
            Assert.Equal(funds, InvGameItem.CreateFunds(InvGameItem.CreateItems(funds)));
            Assert.Equal(2, InvGameItem.CreateItems(funds).Count);
        }

        [Fact]
        public void UpgradesCostTheGemsPercentOfThePriceAndItemsSellForATenth()
        {
            var axe = new InvGameItem((int)BaseItemType.AxeT0);

            // The axe upgrade costs 10 gold with GemAxe01 and nothing with the tutorial gem; the
            // axe sells for 10 gold and a life potion for 5.
            Assert.Equal(new Funds(10, 0, 0), axe.GetUpgradePrice(new InvGameItem((int)BaseItemType.GemAxe01)));
            Assert.Equal(new Funds(0, 0, 0), axe.GetUpgradePrice(new InvGameItem((int)BaseItemType.GemTutorial)));
            Assert.Equal(new Funds(10, 0, 0), axe.SellPrice);
            Assert.Equal(new Funds(5, 0, 0), new InvGameItem((int)BaseItemType.LifePotion).SellPrice);
        }

        [Fact]
        public void ItemsSortHigherLevelFirstThenById()
        {
            var items = new List<InvGameItem>
            {
                new InvGameItem((int)BaseItemType.AxeT0), new InvGameItem(8), new InvGameItem((int)BaseItemType.SwordT0)
            };
            // Sort uses InvGameItem's own ordering, which is expected to give id 8, then the
            // sword, then the axe.
            items.Sort();
            Assert.Equal(new[] { 8, (int)BaseItemType.SwordT0, (int)BaseItemType.AxeT0 }, items.ConvertAll(item => item.baseItemID));
        }

        [Fact]
        public void StoreIdsNameTheirPacksAndPromotions()
        {
            // The store prefix with the flag set to true resolves a product name. The Android
            // overload does the same, a bare name resolves with false, and an unknown name gives
            // Invalid.
            Assert.Equal(ResourcesShopItemType.StackOfCrystals, ResourcesHelper.GetTypeFromId(PurchasesTool.ProductIdPrefix + "stackofcrystal", true));
            Assert.Equal(ResourcesShopItemType.ZeppelinOfGold, ResourcesHelper.GetTypeFromId(DevicePlatformType.Android, PurchasesTool.ProductIdPrefix + "zeppelinofgold", true));
            Assert.Equal(ResourcesShopItemType.GoldRush, ResourcesHelper.GetTypeFromId("goldrush", false));
            Assert.Equal(ResourcesShopItemType.Invalid, ResourcesHelper.GetTypeFromId(PurchasesTool.ProductIdPrefix + "nothing", true));
            Assert.True(ResourcesShopItemType.ZeppelinOfCrystals.IsCrystalPack());
            Assert.False(ResourcesShopItemType.StackOfGold.IsCrystalPack());
            Assert.True(ResourcesShopItemType.StackOfGold.IsGoldPack());
            // GoldRush is not treated as a gold pack.
            Assert.False(ResourcesShopItemType.GoldRush.IsGoldPack());
        }

        [Fact]
        public void PacksGiveTheirStoredAmountAndBonus()
        {
            // BagOfCrystals gives 55 crystals and StackOfGold 4000 gold. BagOfGold's price is
            // compared as an exact float.
            Assert.Equal(new Funds(0, 55, 0), ResourcesHelper.GetPackageFunds(ResourcesShopItemType.BagOfCrystals));
            Assert.Equal(new Funds(4000, 0, 0), ResourcesHelper.GetPackageFunds(ResourcesShopItemType.StackOfGold));
            Assert.Equal(4.99f, ResourcesHelper.GetResourcesPrice(ResourcesShopItemType.BagOfGold));
        }
    }
}
