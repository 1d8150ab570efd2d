/*
 * Uses HomeTest's helpers to reach the screens, click buttons, confirm alerts and set funds and
 * levels. Ability upgrades are checked on the ability details screen and the HUD button. Tavern
 * hires are checked on the party screen, before and after a fresh user-info request. Request
 * counts come from the recording double, through Sent.
 */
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
        public void AbilityIsRefusedBelowItsLevelThenUnlockedAndUpgradedForItsPrice()
        {
            SetFunds(100000, 1000, 0);
            Special escape = global::Hero.Unit.AbilityWithType(AbilityType.Escape);
            Assert.Equal(0, escape.level);
            ScreenController.LoadScreen(NPC.ScreenNames.AbilityDetails, escape);
            EngineHost.RunFor(1);
            AbilityDetailsScreen screen = Find<AbilityDetailsScreen>();

            // The escape opens at level 5.
            Click(screen, "OnUnlock");
            Click(AlertButton("General.OK"));
            Assert.Equal(Language.Get("Errors:UpgradeSkill.Error.Title"), Find<AlertView>().header.text);
            Assert.Equal(0, escape.level);
            Assert.Equal(new Funds(100000, 1000, 0), AccountState.Funds);
            // Hiding the error and letting a second pass keeps the next click from landing on the
            // old alert.
            AlertManager.HideAlert();
            EngineHost.RunFor(1);

            // Level 9 is above the escape's opening level of 5.
            SetLeaderLevel(9);
            Click(screen, "OnUnlock");
            Click(AlertButton("General.OK"));
            Assert.Equal(1, escape.level);
            Assert.True(screen.upgradeBlock.activeSelf);
            // Unlocking cost 25 of the second currency: 1000 became 975.
            Assert.Equal(new Funds(100000, 975, 0), AccountState.Funds);

            Click(screen, "OnUpgrade");
            Click(AlertButton("General.OK"));
            Assert.Equal(2, escape.level);
            // Three UpgradeSkill requests means the refused first attempt also went to the server,
            // followed by the unlock and the upgrade.
            Assert.Equal(3, Sent(CustomOperationCode.UpgradeSkill));
            // The upgrade cost 2000 gold: 100000 became 98000.
            Assert.Equal(new Funds(98000, 975, 0), AccountState.Funds);
        }

        [Fact]
        public void TheHudOffersALockedAbilityFromTheHeroLevelThatUnlocksIt()
        {
            SpecialAbilityButton buff = UIManager.TheMainUI.GetSpecialButton(
                global::Hero.Unit.AbilityWithType(AbilityType.Buff).name).GetComponent<SpecialAbilityButton>();

            Click(buff);
            // At the starting level, the tap opens no unlock view.
            Assert.Null(Find<AbilityUnlockView>());

            // Setting experience to the amount for level 20 is enough for the same tap to offer
            // the unlock.
            AccountState.CurrentHero.Exp = Epic.DataCommon.Helpers.ExpHelper.GetExp(20);
            Click(buff);
            Assert.NotNull(Find<AbilityUnlockView>());
        }

        /// <summary>The tavern's hero of that tab that the filter picks, hired for the party's first place.</summary>
        private static HeroView Hire(System.Func<PartyScreen, UICheckbox> tab, System.Func<HeroListItem, bool> filter)
        {
            Click(Find<OpenTavernButton>());
            PartyScreen party = Find<PartyScreen>();
            Click(tab(party));
            // First throws if no hero on the tab matches the filter, which fails the test.
            HeroListItem hired = FindAll<HeroListItem>().First(filter);
            Click(hired);
            Click(party, "Hire");
            Click(AlertButton("General.OK"));
            return hired.hero;
        }

        /// <summary>The user info again, as a new log-in asks for it.</summary>
        private static void LogInAgain()
        {
            // A fresh user-info request reloads the party from the server, as a new log-in would.
            CustomNetwork.RequestUserInfo(LanguageCode.English, AccountState.DeviceToken, "", DevicePlatformType.None);
            EngineHost.RunFor(1);
        }

        [Fact]
        public void AnotherPlayersHeroIsHiredForThePartyThenTheOwnHeroPutBackBothLastingANewLogIn()
        {
            // A second account named "Merlin" exists so the top-players tab has a hero owned by
            // someone else.
            new OtherPlayer("Merlin");
            ScreenController.LoadScreen(NPC.ScreenNames.Tavern);
            EngineHost.RunFor(1);
            HeroView own = AccountState.CurrentHero.Party[0];

            HeroView hired = Hire(party => party.topPlayaCheckbox, item => item.hero.AccountId != AccountState.Id);
            Assert.Equal(1, Sent(CustomOperationCode.BuyHeroForParty));
            Assert.Equal(hired.Id, AccountState.CurrentHero.Party[0].Id);
            Assert.Equal(hired.Id, global::Hero.party[0].heroView.Id);
            // Hiring another player's hero took gold from the starting 2500.
            Assert.True(AccountState.Funds.Gold < 2500);
            LogInAgain();
            Assert.Equal(hired.Id, AccountState.CurrentHero.Party[0].Id);
            // After the reload, the first party slot still holds the other account's hero.
            Assert.NotEqual(AccountState.Id, AccountState.CurrentHero.Party[0].AccountId);

            // One's own hero comes back for free.
            int gold = AccountState.Funds.Gold;
            Hire(party => party.myHeroesCheckbox, item => item.hero.Id == own.Id);
            Assert.Equal(2, Sent(CustomOperationCode.BuyHeroForParty));
            Assert.Equal(own.Id, global::Hero.party[0].heroView.Id);
            // Putting one's own hero back leaves the gold unchanged.
            Assert.Equal(gold, AccountState.Funds.Gold);
            LogInAgain();
            Assert.Equal(own.Id, AccountState.CurrentHero.Party[0].Id);
        }
    }
}
