using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P11: the castle's floors, shared by the players on them, and its elevator.
    /// </summary>
    public class CastleTests : ModesTest
    {
        [Fact]
        public void TheCastleJoinsTheOfferedFloorAndItsElevatorListsTheFloorsAndTakesThePartyToAnother()
        {
            Play();
            SceneLoader.LoadScene(SpecialLocations.SCENE_CASTLE);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Castle" && Hero.instance != null, 20));
            // From the map, the castle takes the floor the server offers: with no one in the castle, the first.
            Assert.Equal(1, CastleGameManager.CurrentFloor);
            Assert.Equal("CastleFloor1", PhotonNetwork.room.name);
            EngineHost.RunFor(2);

            // The hero walks into the elevator, which lists the floors.
            EngineHost.Touch(GameObject.Find("ElevatorTrigger"));
            ChooseLevelUI chooser = null;
            Assert.True(RunUntil(() => (chooser = Find<ChooseLevelUI>()) != null, 10));
            Assert.True(RunUntil(() => Find<ChooseLevelItem>() != null));
            Assert.Equal(1, Find<ChooseLevelItem>().level);

            // A floor typed in: the party rides there, into that floor's room.
            chooser.levelInput.text = "3";
            chooser.SendMessage("OnSubmit");
            Assert.True(RunUntil(() => PhotonNetwork.room != null && PhotonNetwork.room.name == "CastleFloor3" && !CastleGameManager.changingLevel, 20));
            Assert.Equal(3, CastleGameManager.CurrentFloor);
        }
    }
}
