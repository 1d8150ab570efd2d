using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// Where a quest sends the player: an NPC, or a level to play.
    /// </summary>
    public class RoutingDestination
    {
        public NpcType npc;
        public LevelProgressType location;

        /// <summary>
        /// An NPC is no level to play.
        /// </summary>
        public RoutingDestination(NpcType npc)
        {
            this.npc = npc;
            location = LevelProgressType.InvalidProgress;
        }

        public RoutingDestination(LevelProgressType location)
        {
            this.location = location;
        }
    }
}
