using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// The rules that the modes rest on: a level's waves of enemies, a finish saved on the device and replayed
    /// to the server, and a resting dungeon's restart that the player cannot pay.
    /// </summary>
    public class RuleTests : ModesTest
    {
        public RuleTests()
        {
            Play();
        }

        private static List<BaseEnemy> Alive()
        {
            return BaseUnit.all.FindAll(unit => unit is BaseEnemy && !unit.IsDead).ConvertAll(unit => (BaseEnemy)unit);
        }

        private static bool Near(BaseUnit unit, string point)
        {
            return Vector3.Distance(unit.transform.position, GameObject.Find(point).transform.position) < 1;
        }

        [Fact]
        public void AWaveComesByPriorityToItsPointsInTurnAndTheNextWaitsForItsDeath()
        {
            SceneLoader.LoadScene("Forest3");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Forest3" && Hero.instance != null, 20));

            // The young hero's preset: the big bat first, at the den; then the small ones, at the thicket and the den.
            Assert.True(RunUntil(() => Alive().Count == 1));
            Assert.Equal("BigBat(Clone)", Alive()[0].name);
            Assert.True(Near(Alive()[0], "Den"));
            Assert.True(RunUntil(() => Alive().Count == 2));
            Assert.Equal("Bat(Clone)", Alive()[1].name);
            Assert.True(Near(Alive()[1], "Thicket"));
            Assert.True(RunUntil(() => Alive().Count == 3));
            Assert.True(Near(Alive()[2], "Den"));
            UIProgressBar progress = UIManager.TheMainUI.levelProgressBar;
            Assert.True(progress.gameObject.activeSelf);

            // The second wave waits while the first lives.
            EngineHost.RunFor(5);
            Assert.Equal(3, Alive().Count);

            Alive().ForEach(Kill);
            EngineHost.RunFrame();
            Assert.Equal(3f / 5, progress.foreground.fillAmount, 3);
            Assert.True(RunUntil(() => Alive().Count == 2));
            Assert.True(Alive().TrueForAll(bat => Near(bat, "Thicket")));
            EngineHost.RunFrames(2);

            // The last death ends the level, and the spawner with its bar goes.
            Alive().ForEach(Kill);
            Assert.True(RunUntil(() => BaseGameManager.current.isMisionEnded));
            Assert.False(progress.gameObject.activeSelf);
            Assert.Null(GameObject.Find("Spawner"));
        }

        [Fact]
        public void AFinishSavedOnTheDeviceIsReplayedToTheServerOnComingHome()
        {
            SceneLoader.LoadScene("Forest1");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Forest1" && Hero.instance != null, 20));
            Assert.True(RunUntil(() => Alive().Count == 2));
            EngineHost.RunFrames(2);
            Alive().ForEach(Kill);
            Assert.True(RunUntil(() => BaseGameManager.current.isMisionEnded));

            // The fight result keeps the won finish that it could not send, as it does when it closes unsent.
            BaseGameManager.current.SerializeFinishedParams(true);
            int gold = BaseGameManager.current.lootedGold;
            Assert.NotNull(AccountState.LocalSettings.FinishResult);

            SceneLoader.LoadScene("HomeScene");
            Assert.True(RunUntil(() => AccountState.LocalSettings.FinishResult == null, 20));
            Assert.Equal(1, Sent(CustomOperationCode.FinishLevel));
            FinishLevelRequest finish = new FinishLevelRequest();
            ServerOperationMapper.SetObjectFromDictionary(
                recording.requests.Find(request => request.OperationCode == (byte)CustomOperationCode.FinishLevel).Parameters, finish);
            Assert.Equal(0, finish.LevelId);
            Assert.True(finish.IsCompleted);
            Assert.Equal(gold, finish.Gold);
            Assert.Equal(2, (int)finish.MobsKill[(short)MobType.Bat]);
            // The server counts the mission as won.
            Assert.Equal(0, Accounts[AccountState.Id].LevelProgress);
        }

        [Fact]
        public void ARestartThatCostsMoreCrystalsThanThePlayerHasOffersThem()
        {
            AccountState.FinishedLevel = 6;
            SceneLoader.LoadScene("MapScene");
            Assert.True(RunUntil(() => Application.loadedLevelName == "MapScene", 20));
            EngineHost.RunFor(5);
            EngineHost.Touch(GameObject.Find("DungeonDesert"));
            MissionDetailsController details = null;
            Assert.True(RunUntil(() => (details = Find<MissionDetailsController>()) != null));
            UIDungeon dungeon = details.dungeonBlock.GetComponent<UIDungeon>();

            // Ten hours' rest: thirty crystals.
            LevelDungeonGameManager.CurrentProgress.NextStartTime = Util.Now + 36000;
            EngineHost.RunFrame();
            Assert.Equal(new Funds(0, 30).ToPriceStr(), dungeon.restartPriceLabel.text);

            // Thirty crystals are more than the player has: the crystals' shop is offered, and nothing is asked of
            // the server.
            dungeon.SendMessage("OnRestartClick");
            Click(AlertButton("Screens:Alert.Buy"));
            Assert.True(RunUntil(() => ScreenController.CurrentScreen == NPC.ScreenNames.ResourceShop));
            Assert.Equal(0, Sent(CustomOperationCode.UnlockTheDungeon));
        }
    }
}
