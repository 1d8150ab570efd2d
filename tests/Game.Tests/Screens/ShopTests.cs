/*
 * Buying from the shop screens drives each purchase through the real client code against the test
 * server, then checks three things: the inventory, the shop slot's owned mark and the funds. Slot
 * finds a shop entry by its base item id after the screen has run one frame. Price reads the cost
 * from the item database, so the expected funds follow the data rather than fixed numbers. The
 * chest tests instead assert fixed funds. They also wait extra engine time for the opening
 * animation before the reward alert and items appear.
 */
using System.Linq;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P16: buying in the shops (the weapons', whose Shop the alchemist's and the fun scrolls' share; the crystals') and the chests (the gem shop's, gear, legendary), through the server and back to the shop, at the shown prices; and a refusal.</summary>
    public class ShopTests : HomeTest
    {
        /// <summary>
        /// Only slots that hold an item are searched. First throws if no slot shows that id, so a
        /// shop missing the item fails here.
        /// </summary>
        private static ShopSlot Slot(int id16)
        {
            return FindAll<ShopSlot>().First(slot => slot.SlotItem != null && slot.SlotItem.baseItemID == id16);
        }

        /// <summary>
        /// The cost as the database states it, subtracted from the starting funds in the assertions
        /// below.
        /// </summary>
        private static Funds Price(int id16)
        {
            return InvDatabase.Instance.GetItem(id16).BuyPrice;
        }

        /// <summary>
        /// Each case names a screen, the tab to open and the item to buy. Item 11 is on the weapon
        /// shop's third tab, and ReviveBuddies is on the crystal shop's first.
        /// </summary>
        [Theory]
        [InlineData(NPC.ScreenNames.WeaponShop, 2, 11)]
        [InlineData(NPC.ScreenNames.CrystalShop, 0, (int)BaseItemType.ReviveBuddies)]
        public void BoughtItemReachesTheInventoryAndTheShopCountsIt(NPC.ScreenNames shop, int tab, int id16)
        {
            // The funds cover both items' prices, so no shortage alert can appear.
            SetFunds(5000, 100, 0);
            ScreenController.LoadScreen(shop, tab, 0);
            EngineHost.RunFor(1);
            ShopSlot slot = Slot(id16);
            Assert.False(slot.ownedLabel.gameObject.activeSelf);

            // A slot click only opens the confirmation alert; the purchase goes out on its Buy
            // button.
            Click(slot);
            Click(AlertButton("Screens:Alert.Buy"));

            // The item must arrive exactly once, with a uid above zero, which the test takes as
            // its server-given id.
            Assert.Single(Owned(id16));
            Assert.True(Owned(id16)[0].uid > 0);
            Assert.NotNull(Find<UIItemsAlert>());
            // The owned label is inactive before the buy and active after it.
            Assert.True(slot.ownedLabel.gameObject.activeSelf);
            Assert.Equal(new Funds(5000, 100, 0) - Price(id16), AccountState.Funds);
        }

        /// <summary>
        /// A stack item is not kept as an item: the five potions are added to the potion count
        /// instead.
        /// </summary>
        [Fact]
        public void StackOfPotionsGivesThatManyPotionsAndAWeaponComesAtItsCraftCap()
        {
            SetFunds(5000, 0, 0);
            int potions = AccountState.HealthPotions;
            ScreenController.LoadScreen(NPC.ScreenNames.AlchemyShop, 0, 0);
            EngineHost.RunFor(1);

            Click(Slot((int)BaseItemType.LifePotionX5));
            Click(AlertButton("Screens:Alert.Buy"));

            Assert.Equal(potions + 5, (int)AccountState.HealthPotions);
            Assert.Empty(Owned((int)BaseItemType.LifePotionX5));
            Assert.Equal(new Funds(5000, 0, 0) - Price((int)BaseItemType.LifePotionX5), AccountState.Funds);

            // The axe bought afterwards must arrive at the default craft cap, and its price is
            // taken from the same funds as the potions'.
            InvGameItem axe = Buy(8);
            Assert.Equal(CraftHelper.DefaultMaxCraftLevel, axe.CraftMaxLevel);
            Assert.Equal(new Funds(5000, 0, 0) - Price((int)BaseItemType.LifePotionX5) - Price(8), AccountState.Funds);
        }

        [Fact]
        public void TooLittleGoldOffersResourcesInsteadOfBuying()
        {
            // With only 10 of the first amount, the sword is out of reach.
            AccountState.Funds = new Funds(10, 0, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.WeaponShop, 2, 0);
            EngineHost.RunFor(1);

            Click(Slot(11));

            Assert.Equal(Language.Get("Screens:Alert.LittleResources"), Find<AlertView>().header.text);
            // The alert names the missing sum, $490, while the account holds 10.
            Assert.Contains("$490", Find<AlertView>().text.text);
            Click(AlertButton("General.Cancel"));
            Assert.Empty(Owned(11));
        }

        /// <summary>
        /// The chest's reward shows only after its opening plays out.
        /// </summary>
        [Fact]
        public void GemChestBreaksOpenThenShowsTheLeadersGemThatItHeld()
        {
            SetFunds(5000, 0, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.GemShop);
            EngineHost.RunFor(1);

            Click(Slot((int)BaseItemType.GemChestRegular));
            Click(AlertButton("Screens:Alert.Buy"));
            // The items alert is still absent right after the buy.
            Assert.Null(Find<UIItemsAlert>());

            // After six more run units, the alert is up and the chest itself is not kept.
            EngineHost.RunFor(6);
            Assert.NotNull(Find<UIItemsAlert>());
            Assert.Empty(Owned((int)BaseItemType.GemChestRegular));
            // The axeman leads: the chest held one of his gems.
            Assert.Single(AccountState.CurrentHero.HeroInventory.Items, item => item.baseItem.slot == SlotType.Gem && item.baseItem.type == HeroType.AxeMan);
            // The funds drop from 5000 to 4000, so this chest costs 1000 of the first amount.
            Assert.Equal(new Funds(4000, 0, 0), AccountState.Funds);
        }

        [Fact]
        public void GearChestsGiveTheLeadersGearOfTheirQualityForTheirCurrency()
        {
            // Only the second and third amounts are set, one for each chest below.
            SetFunds(0, 100, 20);
            ScreenController.LoadScreen(NPC.ScreenNames.WeaponShop, 3, 0);
            EngineHost.RunFor(1);
            // SendMessage calls the slot's OnBuyClick handler by name, as its button would.
            Find<GearChestSlot>().SendMessage("OnBuyClick");
            Click(AlertButton("Screens:Alert.Buy"));
            EngineHost.RunFor(6);

            // The gear is the one unequipped craftable item in the hero's inventory, and Single
            // fails if there are none or several.
            InvGameItem gear = AccountState.CurrentHero.HeroInventory.Items.Single(item => !item.Equiped && item.Craftable);
            Assert.Equal(HeroType.AxeMan, gear.baseItem.type);
            Assert.Contains(gear.CraftMaxLevel, GearChestHelper.MaxCraftLevelsForCrystalChest);
            Assert.Empty(Owned((int)BaseItemType.GearChestCrystal));
            // The crystal chest takes 30 of the second amount, from 100 down to 70.
            Assert.Equal(new Funds(0, 70, 20), AccountState.Funds);
            // The alert and the screen are closed before the legendary shop is loaded.
            AlertManager.HideAlert();
            ScreenController.Close();

            ScreenController.LoadScreen(NPC.ScreenNames.LegendaryChestShop);
            EngineHost.RunFor(1);
            Find<LegendaryChestSlot>().SendMessage("OnBuyClick");
            Click(AlertButton("Screens:Alert.Buy"));
            EngineHost.RunFor(6);

            // The axeman's legendary weapon.
            Assert.Single(Owned(19));
            Assert.Contains(Owned(19)[0].CraftMaxLevel, GearChestHelper.MaxCraftLevelsForLegendaryChest);
            Assert.Empty(Owned((int)BaseItemType.GearChestLegendary));
            // The legendary chest takes 10 of the third amount and leaves the second at 70.
            Assert.Equal(new Funds(0, 70, 10), AccountState.Funds);
        }
    }
}
