using System.Linq;
using Epic.DataCommon.Types;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>P21 and P22: an ability unlocked and upgraded; a hero hired in the tavern.</summary>
    public class AbilityAndTavernTests : HomeTest
    {
        [Fact]
        public void AbilityIsUnlockedThenUpgradedOnTheServer()
        {
            AccountState.Funds = new Funds(100000, 1000, 0);
            Special escape = global::Hero.Unit.AbilityWithType(AbilityType.Escape);
            Assert.Equal(0, escape.level);
            ScreenController.LoadScreen(NPC.ScreenNames.AbilityDetails, escape);
            EngineHost.RunFor(1);
            AbilityDetailsScreen screen = Find<AbilityDetailsScreen>();

            Click(screen, "OnUnlock");
            Click(AlertButton("General.OK"));
            Assert.Equal(1, escape.level);
            Assert.True(screen.upgradeBlock.activeSelf);

            Click(screen, "OnUpgrade");
            Click(AlertButton("General.OK"));
            Assert.Equal(2, escape.level);
            Assert.Equal(2, Sent(CustomOperationCode.UpgradeSkill));
        }

        [Fact]
        public void TheHudOffersALockedAbilityFromTheHeroLevelThatUnlocksIt()
        {
            SpecialAbilityButton buff = UIManager.TheMainUI.GetSpecialButton(
                global::Hero.Unit.AbilityWithType(AbilityType.Buff).name).GetComponent<SpecialAbilityButton>();

            Click(buff);
            Assert.Null(Find<AbilityUnlockView>());

            AccountState.CurrentHero.Exp = Epic.DataCommon.Helpers.ExpHelper.GetExp(20);
            Click(buff);
            Assert.NotNull(Find<AbilityUnlockView>());
        }

        [Fact]
        public void AnotherPlayersHeroIsHiredForTheParty()
        {
            new OtherPlayer("Merlin");
            AccountState.Funds = new Funds(100000, 100, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.Tavern);
            EngineHost.RunFor(1);

            Click(Find<OpenTavernButton>());
            PartyScreen party = Find<PartyScreen>();
            Click(party.topPlayaCheckbox);
            HeroListItem hired = FindAll<HeroListItem>().First(item => item.hero.AccountId != AccountState.Id);
            Click(hired);
            Click(party, "Hire");
            Click(AlertButton("General.OK"));

            Assert.Equal(1, Sent(CustomOperationCode.BuyHeroForParty));
            Assert.Equal(hired.hero.Id, AccountState.CurrentHero.Party[0].Id);
            Assert.Equal(hired.hero.Id, global::Hero.party[0].heroView.Id);
            Assert.True(AccountState.Funds.Gold < 100000);
        }
    }
}
