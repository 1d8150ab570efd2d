/*
 * Runs the promotion and bonus flows on a signed-in HomeTest scene. It generates and buys promoted
 * packs, buys the starter pack with crystals, and claims a free-gift quest and the daily bonus.
 * Each test opens a popup, calls its handler by name and then checks the operations sent to the
 * server and the resulting account state. Quest registers a server quest on the client beforehand
 * where a flow needs one.
 */
using System.Linq;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P19 and P24: the promotions offered and bought, a free gift and the daily bonus claimed.</summary>
    public class BonusAndPromotionTests : HomeTest
    {
        [Fact]
        public void DailyPromotionsOfEachKindAndTheOneTimePackAreOfferedAndABoughtOneGoes()
        {
            PromotionManager.GeneratePromotions();

            // Each pack id is cast through byte, so only its low byte selects the shop item type
            // compared here.
            var offered = PromotionManager.GetAllPacks().Select(pack => (ResourcesShopItemType)(byte)pack.id).ToList();
            Assert.Contains(ResourcesShopItemType.MagePackage, offered);
            Assert.Contains(offered, type => type.IsGoldPromoPack());
            Assert.Contains(offered, type => type.IsCrystalPromoPack());
            Assert.Contains(offered, type => type.IsPotionPromoPack());
            Assert.Contains(ResourcesShopItemType.SummerPkg, offered);

            // The first gold promotion on offer is bought along with the mage pack, and both must
            // then leave the list.
            ResourcesShopItemType gold = offered.First(type => type.IsGoldPromoPack());
            PromotionManager.BuyPromotion(gold);
            PromotionManager.BuyPromotion(ResourcesShopItemType.MagePackage);

            offered = PromotionManager.GetAllPacks().Select(pack => (ResourcesShopItemType)(byte)pack.id).ToList();
            Assert.DoesNotContain(ResourcesShopItemType.MagePackage, offered);
            Assert.DoesNotContain(gold, offered);
            // The bought pack's replacement comes after its 24-hour regeneration interval.
            Assert.DoesNotContain(offered, type => type.IsGoldPromoPack());
        }

        [Fact]
        public void StarterPackIsPaidInCrystalsWithoutTheStoreAndUnlocksTheMage()
        {
            // The account starts with 2500 gold, 105 crystals and 0 teeth. The expected 3500, 55
            // and 0 afterwards is a net change of +1000 gold and −50 crystals.
            SetFunds(2500, 105, 0);
            Assert.True(AccountState.HeroIsLocked(HeroType.Mage));
            PopUpController.OpenPopUp(Popups.StarterPack);
            EngineHost.RunFor(1);

            Click(Find<StarterPackPopup>(), "OnBuy");

            // Exactly one BuyResources operation is sent to the server for the purchase.
            Assert.Equal(1, Sent(CustomOperationCode.BuyResources));
            Assert.False(AccountState.HeroIsLocked(HeroType.Mage));
            Assert.Equal(new Funds(3500, 55, 0), AccountState.Funds);
        }

        [Fact]
        public void FreeGiftIsClaimedThroughTheServerAndItsItemsAdded()
        {
            // Quest 77 rewards item ids and counts paired by position, here 3 life potions; the
            // final check expects that 3.
            Quest<GiftQuestModel>(77, QuestType.FreeGift, "Gift", "A gift", new[] { (int)BaseItemType.LifePotion }, new[] { 3 });
            PromotionManager.GeneratePromotions();
            // packForStart is cleared before opening, so no pack chosen earlier carries over; the
            // gift's detail screen is then selected directly.
            UIActivePromotions.packForStart = null;
            int potions = (int)AccountState.HealthPotions;
            PopUpController.OpenPopUp(Popups.ActivePromotions);
            EngineHost.RunFor(1);
            Find<UIActivePromotions>().ShowDetailScreen(PromotionManager.GetGiftPack());

            Click(Find<PremiumPackage>(), "OnBuy");
            Assert.Equal(1, Sent(CustomOperationCode.CompleteQuest));
            // The reward alert's OK is clicked before the claim and the potion count are checked.
            Click(AlertButton("General.OK"));

            Assert.False(PromotionManager.IsFreeGiftAvailable());
            Assert.Equal(potions + 3, (int)AccountState.HealthPotions);
        }

        [Fact]
        public void DailyBonusIsClaimedThroughTheServerAndNotOfferedAgain()
        {
            // The quest's data byte 2 is the entry whose check mark on icons[2] is expected after
            // the claim.
            AccountState.dailyBonusQuest = Quest<DailyBonusQuestModel>(78, QuestType.DailyBonus, (byte)2, 0);
            AccountState.dailyBonusQuest.MarkCompleted();
            AccountState.isDailyBonusAvailable = true;
            PopUpController.OpenPopUp(Popups.DailyBonus);
            EngineHost.RunFor(1);

            Click(Find<DailyBonus>(), "ClaimReward");

            Assert.Equal(1, Sent(CustomOperationCode.CompleteQuest));
            Assert.False(AccountState.isDailyBonusAvailable);
            Assert.True(Find<DailyBonus>().icons[2].checkMarkSprite.gameObject.activeSelf);

            // The claimed quest has left the list: the next mission's finish does not offer it again.
            CustomNetwork.PreProcessFinish(new ExitGames.Client.Photon.OperationResponse());
            // A finish response is processed after the claim, and the bonus flag must stay false.
            Assert.False(AccountState.isDailyBonusAvailable);
        }
    }
}
