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
        public void EnteringTheHomeTownBuildsThePartyAndAsksForFriends()
        {
            Play();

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
