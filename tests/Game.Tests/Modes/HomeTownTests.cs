using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P7, P8, P10, P21 and P34: coming home, talking to the town's people, the magic box, the skill trainer, a
    /// pause of the device.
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

        [Fact]
        public void ThePausedGameShowsItsPauseMenuAndDropsItsConnectionWhichItMakesAgainOnResuming()
        {
            Play();
            string room = PhotonNetwork.room.name;

            // The device sends the game to the background (it runs no frames there), then brings it back.
            EngineHost.Pause(true);
            Assert.NotNull(GameObject.Find("PauseMenu(Clone)"));
            EngineHost.Pause(false);

            Assert.True(RunUntil(() => PhotonNetwork.room != null && PhotonNetwork.room.name != room));
        }

        [Fact]
        public void TheSkillTrainerLeadsToTheLeadersAbilitiesWhereOneIsUpgraded()
        {
            Play();
            // The leader at level 8, where the first upgrade of his blow is allowed.
            int exp = ExpHelper.DeltaExp(AccountState.CurrentHero.Exp, 7);
            Accounts[AccountState.Id].Leader.Exp += exp;
            AccountState.UpdateExp(exp, ExperienceType.None);
            EngineHost.RunFor(1);
            PopUpController.ClosePopUp(true);

            // The trainer talks first; his button leads to the abilities, one of them to its details.
            EngineHost.Touch(GameObject.Find("SkillTrainer"));
            Assert.True(RunUntil(() => ScreenController.CurrentScreen == NPC.ScreenNames.NPCScreen));
            Click(GameObject.Find("NpcButton").GetComponent<UIButtonMessage>());
            Assert.Equal(NPC.ScreenNames.AbilityUnlock, ScreenController.CurrentScreen);
            Click(GameObject.Find("Directional").GetComponent<UIButtonMessage>());
            AbilityDetailsScreen details = Find<AbilityDetailsScreen>();
            Assert.True(details.upgradeButton.activeInHierarchy);

            Click(details.upgradeButton.GetComponent<UIButtonMessage>());
            Click(AlertButton("General.OK"));
            Assert.Equal(1, Sent(CustomOperationCode.UpgradeSkill));
            Assert.Equal(2, Hero.Unit.AbilityWithType(AbilityType.Directional).level);
        }

        [Fact]
        public void TheMagicBoxsCofferThatTheHeroBreaksOpenThrowsItsCrystalWhichIsSent()
        {
            Play();
            CrystalCoffer coffer = Find<CrystalCoffer>();
            Assert.NotNull(coffer);

            // Touched, it breaks open once and throws its crystal before it, where the hero stands and picks it up.
            EngineHost.Touch(coffer.gameObject);
            Assert.True(RunUntil(() => Sent(CustomOperationCode.MagicBox) == 1));
            Assert.Equal(-1, AccountState.LocalSettings.BonusCrystalSpawnIndex);
            Assert.True(RunUntil(() => Find<CrystalCoffer>() == null));
            Assert.Equal(1, Sent(CustomOperationCode.MagicBox));
        }
    }
}
