using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Obravel.ClientServerAPI.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P10: a mission from its start (as the map's flag loads it) to its finish, won or lost, and the
    /// revive that a fallen party is offered.
    /// </summary>
    public class MissionTests : ModesTest
    {
        private readonly ArenaGameManager manager;

        public MissionTests()
        {
            Play();
            SceneLoader.LoadScene("Forest1");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Forest1" && Hero.instance != null));
            manager = (ArenaGameManager)BaseGameManager.current;
            Assert.True(RunUntil(() => Enemies().Count == 2));
            EngineHost.RunFrames(2);
        }

        private static List<BaseEnemy> Enemies()
        {
            return BaseUnit.all.FindAll(unit => unit is BaseEnemy).ConvertAll(unit => (BaseEnemy)unit);
        }

        private static UIFightResult Result()
        {
            UIFightResult result = null;
            Assert.True(RunUntil(() => (result = Find<UIFightResult>()) != null && result.mainContent != null, 20));
            return result;
        }

        [Fact]
        public void AWonMissionOpensTheTeleportSendsItsFinishShowsItsRewardAndCountsAsFinished()
        {
            Enemies().ForEach(Kill);
            Assert.True(RunUntil(() => manager.isMisionEnded));

            // The hero walks into the teleport that the level's end opened.
            EngineHost.Touch(GameObject.Find("FinishTeleport(Clone)"));
            UIFightResult result = Result();
            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishLevel) == 1, 20));

            // The reward: the mission's experience.
            Assert.True(manager.LootedExp > 0);
            Assert.Contains(result.finItems.GetComponentsInChildren<ResultItem>(), item => item.image.spriteName == "xp");

            result.FinishLevel();
            Assert.True(RunUntil(() => Application.loadedLevelName == "HomeScene", 20));
            Assert.Equal(0, AccountState.FinishedLevel);
        }

        [Fact]
        public void AFallenPartyIsRevivedForCrystalsAndALossDeclinedIsSent()
        {
            foreach (BaseCharacter character in new List<BaseCharacter>(Hero.Characters))
            {
                Kill(character.unit);
            }
            UIFightResult result = Result();
            Assert.True(result.reviveBlock.activeSelf);

            // The first revive costs the new player's five crystals, taken from what the mission may spend.
            result.SendMessage("ReviveParty");
            EngineHost.RunFor(1);
            Assert.False(Hero.Unit.IsDead);
            Assert.Equal(1, (int)manager.reviveCount);
            Assert.Equal(0, manager.GetLocalFunds().Crystal);

            // Past the revived party's three seconds of god mode, it falls again, and the loss is let stand.
            EngineHost.RunFor(4);
            foreach (BaseCharacter character in new List<BaseCharacter>(Hero.Characters))
            {
                Kill(character.unit);
            }
            result = Result();
            result.SendMessage("DeclineRevive");
            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishLevel) == 1, 20));
        }

        [Fact]
        public void LootThatTheHeroWalksIntoIsPickedUpItsGoldSentWithTheFinish()
        {
            // A bat's coins and health crystal, thrown at the hurt hero's feet as a fallen enemy throws its loot.
            LootGenerator.LoadPrefabs();
            Hero.Unit.hp = 10;
            Vector3 bat = Enemies()[0].transform.position;
            LootGenerator.ThrowItem(LootGenerator.coinsPrefab, bat, Hero.Position);
            LootGenerator.ThrowItem(LootGenerator.hpCrystalPrefab, bat, Hero.Position);
            EngineHost.RunFor(2);

            Assert.Equal(5, (int)manager.lootedGold);
            Assert.True(Hero.Unit.hp > 10);
            Assert.Null(Find<CrystalController>());

            Enemies().ForEach(Kill);
            Assert.True(RunUntil(() => manager.isMisionEnded));
            EngineHost.Touch(GameObject.Find("FinishTeleport(Clone)"));
            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishLevel) == 1, 20));
            FinishLevelRequest finish = new FinishLevelRequest();
            ServerOperationMapper.SetObjectFromDictionary(
                recording.requests.Find(request => request.OperationCode == (byte)CustomOperationCode.FinishLevel).Parameters, finish);
            Assert.Equal(5, finish.Gold);
        }

        [Fact]
        public void TheMagicBoxsCrystalThatTheHeroPicksUpIsCountedOnTheServer()
        {
            Object.Instantiate(Resources.Load("Diamond"), Hero.Position, Quaternion.identity);
            EngineHost.RunFrames(2);

            Assert.Equal(1, Sent(CustomOperationCode.MagicBox));
            Assert.True(RunUntil(() => Accounts[AccountState.Id].MagicBoxCount == 1));
            Assert.Equal(1, AccountState.MagicBoxPickedUpCrystals);
        }
    }
}
