using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P7 and P8: coming home, and talking to the town's people.
    /// </summary>
    public class HomeTownTests : ModesTest
    {
        [Fact]
        public void EnteringTheHomeTownBuildsThePartyAsksForFriendsAndSendsTheSavedFinish()
        {
            // A fight finished while offline, kept to be sent: the first level won, with 12 gold.
            AccountState.LocalSettings.FinishResult = "0__@__12__@__0__@__1__@__0__@__1__@____@____@__";

            Play();
            // The server takes the saved finish, and the game forgets it once the server has it.
            Assert.True(RunUntil(() => AccountState.LocalSettings.FinishResult == null));
            Assert.Equal(1, Sent(CustomOperationCode.FinishLevel));
            Assert.Equal(2512, AccountState.Funds.Gold);

            Assert.Equal(AccountState.CurrentHero.Type, Hero.Unit.GetHeroType());
            Assert.Equal(2, Hero.party.Count);
            Assert.Equal(1, Sent(CustomOperationCode.RelationList));
        }

        [Fact]
        public void TouchingATraderWalksTheHeroToHimAndOpensHisShop()
        {
            Play();

            EngineHost.Touch(GameObject.Find("WeaponTrader"));

            Assert.True(RunUntil(() => ScreenController.CurrentScreen == NPC.ScreenNames.WeaponShop));
            Assert.True(Vector3.Distance(Hero.Position, GameObject.Find("WeaponTrader").transform.position) < 2);
        }
    }
}
