/*
 * Runs the desert dungeon from its sign on the map. A won run sends FinishTheDungeon and raises
 * the dungeon's level. A dungeon set to rest shows its restart price and is opened with
 * UnlockTheDungeon. Both tests reach the sign through OpenSign, which loads the map, touches the
 * sign and returns the details panel it opens.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P14: a dungeon, from its sign on the map: its run and the level it raises, and the crystals that open a
    /// resting dungeon at once.
    /// </summary>
    public class DungeonTests : ModesTest
    {
        public DungeonTests()
        {
            Play();
            // The desert's dungeon opens once the sixth mission is won.
            AccountState.FinishedLevel = 6;
        }

        /// <summary>
        /// Touches the sign only after 5 seconds of map time, and runs one frame past the panel's
        /// appearance before returning it.
        /// </summary>
        private static MissionDetailsController OpenSign(string sign)
        {
            SceneLoader.LoadScene("MapScene");
            Assert.True(RunUntil(() => Application.loadedLevelName == "MapScene", 20));
            EngineHost.RunFor(5);
            EngineHost.Touch(GameObject.Find(sign));
            MissionDetailsController details = null;
            Assert.True(RunUntil(() => (details = Find<MissionDetailsController>()) != null));
            EngineHost.RunFrame();
            return details;
        }

        [Fact]
        public void ADungeonRunWonRaisesItsLevel()
        {
            MissionDetailsController details = OpenSign("DungeonDesert");
            Assert.Equal(DungeonType.Desert, LevelDungeonGameManager.CurrentType);
            Assert.Equal("1", details.dungeonBlock.GetComponent<UIDungeon>().levelLabel.text);
            Assert.True(details.startButton.activeSelf);

            details.OnStart();
            Assert.True(RunUntil(() => Application.loadedLevelName == "LevelDungeon1" && Hero.instance != null, 20));
            Assert.True(AccountState.isDungeon);
            // Waits for the level's two enemies, then two more frames, before killing them all.
            Assert.True(RunUntil(() => BaseUnit.all.FindAll(unit => unit is BaseEnemy).Count == 2));
            EngineHost.RunFrames(2);
            BaseUnit.all.FindAll(unit => unit is BaseEnemy).ForEach(Kill);
            Assert.True(RunUntil(() => BaseGameManager.current.isMisionEnded));
            // Once the mission has ended, touching the spawned finish teleport leads to the
            // FinishTheDungeon request checked below.
            EngineHost.Touch(GameObject.Find("FinishTeleport(Clone)"));

            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishTheDungeon) == 1, 20));
            // The level goes from 1, shown on the sign, to 2.
            Assert.True(RunUntil(() => LevelDungeonGameManager.LevelNumber == 2));
        }

        [Fact]
        public void AResterDungeonShowsItsRestartPriceAndCrystalsOpenItAtOnce()
        {
            // The server let the desert's dungeon rest an hour after its last run, at its second level.
            Accounts[AccountState.Id].DungeonInfo = DungeonLevelHelper.DungeonInfoToBytes(new object[] { 2, Util.Now + 3600, 1, 0 });
            // The same bytes are loaded into the client's dungeon progress as well as into the
            // server's account.
            LevelDungeonGameManager.Progress = DungeonLevelHelper.GetDungeonInfo(Accounts[AccountState.Id].DungeonInfo);

            MissionDetailsController details = OpenSign("DungeonDesert");
            UIDungeon dungeon = details.dungeonBlock.GetComponent<UIDungeon>();
            Assert.True(dungeon.restBlock.activeSelf);
            Assert.False(details.startButton.activeSelf);
            // The expected price is computed from the same next start time, one hour ahead.
            Funds price = DungeonLevelHelper.GetRestartPrice(Util.Now + 3600);
            Assert.Equal(price.ToPriceStr(), dungeon.restartPriceLabel.text);

            dungeon.SendMessage("OnRestartClick");
            Assert.True(RunUntil(() => Sent(CustomOperationCode.UnlockTheDungeon) == 1));
            Assert.True(RunUntil(() => details.startButton.activeSelf));
            // Unlocking clears the next start time and keeps the level at 2.
            Assert.Equal(0, LevelDungeonGameManager.CurrentProgress.NextStartTime);
            Assert.Equal(2, LevelDungeonGameManager.LevelNumber);
        }
    }
}
