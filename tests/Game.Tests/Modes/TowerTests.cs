using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P13: the dark tower, floor after floor, and its finish with the floors' score.
    /// </summary>
    public class TowerTests : ModesTest
    {
        private static void ClearFloor(int bats)
        {
            Assert.True(RunUntil(() => BaseUnit.all.FindAll(unit => unit is BaseEnemy).Count == bats, 10));
            EngineHost.RunFrames(2);
            BaseUnit.all.FindAll(unit => unit is BaseEnemy).ForEach(bat => bat.ApplyDamage(1e6f, Vector3.zero, 0, null));
        }

        [Fact]
        public void TheTowerIsEnteredForGoldItsFloorsAreClearedOneByOneAndItsFinishSendsTheFloorReached()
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
        }
    }
}
