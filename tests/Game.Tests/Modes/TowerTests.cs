using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P13: the dark tower, entered for its price, floor after floor, and its finish with the floors' score and
    /// reward; a fallen party revived for crystals.
    /// </summary>
    public class TowerTests : ModesTest
    {
        private static void ClearFloor(int bats)
        {
            Assert.True(RunUntil(() => BaseUnit.all.FindAll(unit => unit is BaseEnemy).Count == bats, 10));
            EngineHost.RunFrames(2);
            BaseUnit.all.FindAll(unit => unit is BaseEnemy).ForEach(Kill);
        }

        /// <summary>From the home town into the tower's first floor.</summary>
        private void Enter()
        {
            Play();
            SceneLoader.LoadScene(SpecialLocations.SCENE_TOWER);
            UIInfinityTowerStart start = null;
            Assert.True(RunUntil(() => (start = Find<UIInfinityTowerStart>()) != null, 20));
            EngineHost.RunFor(1);

            // No dark tower event runs: the player is asked, and agrees to go in anyway.
            start.SendMessage("OnStartClick");
            Click(AlertButton("General:General.OK"));
            Assert.True(RunUntil(() => Sent(CustomOperationCode.EnterTheTower) == 1 && Hero.instance != null, 10));
            Assert.Equal(1, InfinityTowerGameManager.currentFloor);
            // The entry costs a new player 50 gold.
            Assert.Equal(2450, AccountState.Funds.Gold);
        }

        [Fact]
        public void TheTowerIsEnteredForGoldItsFloorsAreClearedOneByOneAndItsFinishSendsTheFloorReached()
        {
            Enter();

            ClearFloor(2);
            UIInfinityTowerFloorCleared cleared = null;
            Assert.True(RunUntil(() => (cleared = Find<UIInfinityTowerFloorCleared>()) != null, 10));
            EngineHost.RunFrame();
            cleared.SendMessage("OnContinueClick");
            Assert.Equal(2, InfinityTowerGameManager.currentFloor);

            // The second floor's wave is its own preset's.
            ClearFloor(3);
            Assert.True(RunUntil(() => (cleared = Find<UIInfinityTowerFloorCleared>()) != null, 10));
            EngineHost.RunFrame();
            InfinityTowerGameManager tower = (InfinityTowerGameManager)BaseGameManager.current;
            int score = tower.lootedScore;
            Assert.True(score > 0);
            cleared.SendMessage("OnGetRewardClick");
            Click(AlertButton("General:General.OK"));

            Assert.Equal(2, InfinityTowerGameManager.maxFloor);
            Assert.Equal(score, InfinityTowerGameManager.score);
            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishTowerLevel) == 1, 20));

            // The two floors pay 55 and 60 gold, a fifth more for the run of two; the server keeps the run's score.
            Assert.True(RunUntil(() => AccountState.Funds.Gold == 2588));
            Assert.Equal(score * 1000 + 2, Accounts[AccountState.Id].TowerInfo);
        }

        [Fact]
        public void AFallenPartyIsRevivedThroughTheServerWithThirtySecondsOfTheFloorBack()
        {
            Enter();
            // The floor's clock runs once its enemies come.
            Assert.True(RunUntil(() => BaseUnit.all.Exists(unit => unit is BaseEnemy), 10));
            new System.Collections.Generic.List<BaseCharacter>(Hero.Characters).ForEach(character => Kill(character.unit));
            UIFightResult result = null;
            Assert.True(RunUntil(() => (result = Find<UIFightResult>()) != null && result.reviveBlock.activeSelf, 20));

            InfinityTowerGameManager.timePassed = 50;
            result.SendMessage("ReviveParty");
            EngineHost.RunFor(1);

            Assert.False(Hero.Unit.IsDead);
            Assert.Equal(1, Sent(CustomOperationCode.Revive));
            Assert.Equal(0, AccountState.Funds.Crystal);
            Assert.Equal(0, Accounts[AccountState.Id].Crystal);
            // Fifty seconds of the floor passed, thirty given back, and a second since.
            Assert.InRange(InfinityTowerGameManager.timePassed, 20.9f, 21.1f);
        }
    }
}
