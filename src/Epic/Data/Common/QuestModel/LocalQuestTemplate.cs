using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// A quest the client keeps itself: its id, kind, quest giver, hero and data.
    /// </summary>
    public class LocalQuestTemplate
    {
        public int id;
        public QuestType type;
        public NpcType npc;
        public HeroType hero;
        public object[] data;
    }
}
