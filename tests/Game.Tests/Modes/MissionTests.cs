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

            // The server's heroes have the experience that the client's have: the leader the mission's, his party
            // its share.
            GameServer.Account account = Accounts[AccountState.Id];
            Assert.Equal(AccountState.CurrentHero.Exp, account.Leader.Exp);
            Assert.True(account.Leader.Exp > 0);
            HeroView buddy = AccountState.CurrentHero.Party[0];
            Assert.Equal(buddy.Exp, account.Heroes.Find(hero => hero.Id == buddy.Id).Exp);
        }

        [Fact]
        public void PotionsFillTheHeroLeaveTheHudsCountsAndGoWithTheFinish()
        {
            Hero.Unit.hp = 10;
            Hero.Unit.mana = 0;
            UIManager.TheMainUI.heathButtonCooldown.SendMessage("OnClick");
            UIManager.TheMainUI.manaButtonCooldown.SendMessage("OnClick");
            Assert.Equal(Hero.Unit.BaseStats.hp, Hero.Unit.hp);
            Assert.Equal(Hero.Unit.BaseStats.mp, Hero.Unit.mana);
            EngineHost.RunFrame();
            // The new player's one health potion and five mana potions, one of each used.
            Assert.Equal("0", UIManager.TheMainUI.healthPotionsCount.text);
            Assert.Equal("4", UIManager.TheMainUI.manaPotionsCount.text);

            Enemies().ForEach(Kill);
            Assert.True(RunUntil(() => manager.isMisionEnded));
            EngineHost.Touch(GameObject.Find("FinishTeleport(Clone)"));
            Result();
            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishLevel) == 1, 20));
            FinishLevelRequest finish = new FinishLevelRequest();
            ServerOperationMapper.SetObjectFromDictionary(
                recording.requests.Find(request => request.OperationCode == (byte)CustomOperationCode.FinishLevel).Parameters, finish);
            Assert.Equal(new long[] { (long)ItemType.HealthPotion, (long)ItemType.ManaPotion }, finish.UsedItemIds);
            // The server takes them off its counts, which the next log-in brings back.
            Assert.True(RunUntil(() => Accounts[AccountState.Id].HealthPotions == 0));
            Assert.Equal(4, Accounts[AccountState.Id].ManaPotions);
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

            // The finish pays the revive on the server, and its reply brings the crystals left.
            Assert.True(RunUntil(() => AccountState.Funds.Crystal == 0));
            Assert.Equal(0, Accounts[AccountState.Id].Crystal);
            Assert.Equal(AccountState.Funds, manager.GetLocalFunds());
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
        public void TheMagicBoxsCrystalsThatTheHeroPicksUpAreCountedOnTheServerUpToItsLimit()
        {
            Object.Instantiate(Resources.Load("Diamond"), Hero.Position, Quaternion.identity);
            EngineHost.RunFrames(2);

            Assert.Equal(1, Sent(CustomOperationCode.MagicBox));
            Assert.True(RunUntil(() => Accounts[AccountState.Id].MagicBoxCount == 1));
            Assert.Equal(1, AccountState.MagicBoxPickedUpCrystals);
            Assert.Equal(6, AccountState.Funds.Crystal);

            // Three boxes give their crystal each; a fourth gives none.
            for (int box = 2; box <= 4; box++)
            {
                Object.Instantiate(Resources.Load("Diamond"), Hero.Position, Quaternion.identity);
                Assert.True(RunUntil(() => Sent(CustomOperationCode.MagicBox) == box));
                EngineHost.RunFrames(2);
            }
            Assert.Equal(3, Accounts[AccountState.Id].MagicBoxCount);
            Assert.Equal(8, Accounts[AccountState.Id].Crystal);
            Assert.Equal(8, AccountState.Funds.Crystal);
        }
    }
}
