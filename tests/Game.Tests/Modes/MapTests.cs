using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P9: the map, from the town's teleport to a mission's details and its start.
    /// </summary>
    public class MapTests : ModesTest
    {
        [Fact]
        public void TheTeleportLeadsToTheMapWhereOnlyTheNextMissionIsOpenAndItsFlagStartsIt()
        {
            Play();
            EngineHost.Touch(GameObject.Find("Teleport"));
            Assert.True(RunUntil(() => Application.loadedLevelName == "MapScene", 20));
            EngineHost.RunFor(5);

            // A new player has finished no mission: the first flag has fallen, still to be won, and the
            // ones after it wait unseen; the town's sign stands, the castle's waits for a won mission.
            LevelFlag first = GameObject.Find("Forest1").GetComponent<LevelFlag>();
            Assert.True(first.IsOpened);
            Assert.Equal(LevelFlag.FlagState.NotFinished, first.State);
            Assert.Null(GameObject.Find("Forest2"));
            Assert.NotNull(GameObject.Find("Home"));
            Assert.Null(GameObject.Find("Castle"));

            EngineHost.Touch(first.gameObject);
            MissionDetailsController details = null;
            Assert.True(RunUntil(() => (details = Find<MissionDetailsController>()) != null));
            Assert.Equal(first.missionDetails.Title, details.titleLabel.text);

            details.OnStart();
            Assert.True(RunUntil(() => Application.loadedLevelName == "Forest1"));
        }
    }
}
