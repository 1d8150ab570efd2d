/*
 * Runs a daily tower quest given by the Angel, with the fixed text id 61000. Its reward is the
 * base list plus a flat 500 gold and reputation that scales with RewardLevel, and routing points
 * at the Tower level instead of an NPC.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class DailyTowerQuestModel : AbstractBaseQuest {

        public DailyTowerQuestModel() : base() {

        }

        #region implemented abstract members of BaseQuest

        public override NpcType GetNpc() {
            return NpcType.Angel;
        }

        public override int GetTextId() {
            return 61000;
        }

        /// <summary>
        /// Reputation rises by one every 6 levels: level 12 gives 5 + 2 = 7.
        /// </summary>
        public override List<QuestRewardItem> GetReward() {
            List<QuestRewardItem> rewards = base.GetReward();
            AddItem(rewards, QuestRewardType.Gold, 500);
            // Integer division truncates, so levels 0 to 5 all give 5 and level 17 gives 5 + 2 =
            // 7.
            AddItem(rewards, QuestRewardType.Reputation, 5 + (RewardLevel / 6));
            return rewards;
        }

        public override QuestType Type {
            get {
                return QuestType.DailyTower;
            }
        }

        public override string Objective {
            get {
                return Language.Get("Quests:DailyTower.objective");
            }
        }

        protected override RoutingDestination GetDestinationInternal() {
            return  new RoutingDestination(LevelProgressType.Tower);
        }

        #endregion

    }
}
