/*
 * Daily raid quest that builds its text id, objective text, health-potion reward and routing NPC
 * from the inherited Raid byte.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class DailyRaidQuestModel : RaidQuestModel {

        public DailyRaidQuestModel() : base() {

        }

        #region implemented abstract members of BaseQuest

        public override int GetTextId() {
            // 100 per Raid value, so Raid value 1 gives 60100.
            return 60000 + (byte) Raid * 100;
        }

        public override List<QuestRewardItem> GetReward() {
            // One potion when Raid is 0, and two for any other value.
            return AddItem(base.GetReward(), QuestRewardType.HealthPotion, (byte) Raid == 0 ? 1 : 2);
        }

        public override QuestType Type {
            get {
                return QuestType.DailyRaid;
            }
        }
            
        public override string Objective {
            get {
                return Language.Get("Quests:DailyRaid.objective." + (byte) this.Raid);
            }
        }

        protected override RoutingDestination GetDestinationInternal() {
            // Dragon raids route to one fixed NPC value and every other raid to the next one.
            return  new RoutingDestination((NpcType) (Raid == RaidType.Dragon ? 56 : 57));
        }

        #endregion
    }
}
