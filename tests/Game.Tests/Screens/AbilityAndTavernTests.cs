using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;
using static Game.Tests.Screens.ScreensWorld;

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
            Assert.Equal(2, recording.requests.Count(request => request.OperationCode == (byte)CustomOperationCode.UpgradeSkill));
        }

        private class OtherPlayer : IPhotonPeerListener
        {
            public void DebugReturn(DebugLevel level, string message) { }
            public void OnOperationResponse(OperationResponse operationResponse) { }
            public void OnStatusChanged(StatusCode statusCode) { }
            public void OnEvent(EventData photonEvent) { }
        }

        [Fact]
        public void AnotherPlayersHeroIsHiredForTheParty()
        {
            PhotonPeer other = new PhotonPeer(new OtherPlayer());
            other.Connect(ServerSettings.Load("PhotonServerSettings-Global").ServerAddress);
            other.Service();
            Dictionary<byte, object> authentication = new Dictionary<byte, object>();
            authentication[ParameterCode.AddParameters] = new AuthData(LoginInfoKind.Guest, "other", "other", null).ToString();
            other.OpCustom(OperationCode.Authenticate, authentication, true);
            other.Disconnect();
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

            Assert.True(Sent(CustomOperationCode.BuyHeroForParty));
            Assert.Equal(hired.hero.Id, AccountState.CurrentHero.Party[0].Id);
            Assert.Equal(hired.hero.Id, global::Hero.party[0].heroView.Id);
            Assert.True(AccountState.Funds.Gold < 100000);
        }
    }
}
