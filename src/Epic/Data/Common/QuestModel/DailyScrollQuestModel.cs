/*
 * Daily scroll quest that starts out completed and rewards one item whose id, ScrollId, comes from
 * the inherited Raid byte.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class DailyScrollQuestModel : RaidQuestModel {

        public DailyScrollQuestModel() : base() {

        }

        /// <summary>
        /// 33 for Dragon and 34 for any other raid; the reward and the objective both use this id.
        /// </summary>
        public int ScrollId {
            get {
                return Raid == RaidType.Dragon ? 33 : 34;
            }
        }

        #region implemented abstract members of BaseQuest

        public override int GetTextId() {
            // Gives 70330 or 70340.
            return 70000 + (this.ScrollId * 10);
        }

        public override List<QuestRewardItem> GetReward() {
            return AddItem(base.GetReward(), QuestRewardType.Item, this.ScrollId);
        }

        public override QuestStatus GetInitialStatus() {
            return QuestStatus.Completed;
        }

        public override QuestType Type {
            get {
                return QuestType.DailyScroll;
            }
        }

        public override string Objective {
            get {
                // Looks up the same id that GetReward grants, so the objective names the item
                // being rewarded.
                InvBaseItem item = InvDatabase.Instance.GetItem(this.ScrollId);
                return Language.GetFormatted("Quests:DailyScroll.objective", item.Name);
            }
        }

        #endregion
    }
}
