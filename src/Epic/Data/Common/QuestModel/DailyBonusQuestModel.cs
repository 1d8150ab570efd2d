/*
 * Runs a daily login-style bonus quest that starts already accepted and keeps two data slots: a
 * byte Day counter and an int LastActivity. GetReward takes the base reward list and appends one
 * entry picked by Day from one of two ten-entry tables. The table is chosen by RewardLevel.
 * Nothing in this class advances Day or checks LastActivity, so whatever sets those values decides
 * which entry is paid.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class DailyBonusQuestModel : AbstractBaseQuest {

        public DailyBonusQuestModel() : base() {
        }

        /// <summary>
        /// Indexed by Day, so valid days run from 0 to MaxDays - 1; both tables must keep 10
        /// entries.
        /// </summary>
        private static readonly QuestRewardItem[] RewardDaily = new QuestRewardItem[10] {
            new QuestRewardItem(QuestRewardType.Gold, 100),
            new QuestRewardItem(QuestRewardType.Crystal, 1),
            new QuestRewardItem(QuestRewardType.Gold, 500),
            new QuestRewardItem(QuestRewardType.Gold, 1000),
            new QuestRewardItem(QuestRewardType.Crystal, 3),
            new QuestRewardItem(QuestRewardType.Gold, 1500),
            new QuestRewardItem(QuestRewardType.Crystal, 4),
            new QuestRewardItem(QuestRewardType.Gold, 2000),
            new QuestRewardItem(QuestRewardType.Gold, 2500),
            new QuestRewardItem(QuestRewardType.Item, 575)
        };

        /// <summary>
        /// This table matches RewardDaily entry for entry except the last, which pays crystals
        /// instead of an item.
        /// </summary>
        private static readonly QuestRewardItem[] RewardDailyMax = new QuestRewardItem[10] {
            new QuestRewardItem(QuestRewardType.Gold, 100),
            new QuestRewardItem(QuestRewardType.Crystal, 1),
            new QuestRewardItem(QuestRewardType.Gold, 500),
            new QuestRewardItem(QuestRewardType.Gold, 1000),
            new QuestRewardItem(QuestRewardType.Crystal, 3),
            new QuestRewardItem(QuestRewardType.Gold, 1500),
            new QuestRewardItem(QuestRewardType.Crystal, 4),
            new QuestRewardItem(QuestRewardType.Gold, 2000),
            new QuestRewardItem(QuestRewardType.Gold, 2500),
            new QuestRewardItem(QuestRewardType.Crystal, 7)
        };

        /// <summary>
        /// Nothing in this class clamps or wraps Day against MaxDays.
        /// </summary>
        public const int MaxDays = 10;

        /// <summary>
        /// Day is slot 0, matching the leading Byte in GetDataDescription.
        /// </summary>
        public byte Day {
            get {
                return GetDataByte(0);
            }
            set {
                SetData(0, value);
            }
        }

        /// <summary>
        /// Slot 1 is the Int entry of the description, so this getter and the description must
        /// change together.
        /// </summary>
        public int LastActivity {
            get {
                return GetDataInt(1);
            }
            set {
                SetData(1, value);
            }
        }

        #region implemented abstract members of BaseQuest
        /// <summary>
        /// Because it starts Accepted, the quest has no offer step.
        /// </summary>
        public override QuestStatus GetInitialStatus() {
            return QuestStatus.Accepted;
        }

        protected override List<DataType> GetDataDescription() {
            return ByteParser.Create(DataType.Byte, DataType.Int);
        }

        #endregion

        #region implemented abstract members of BaseQuest

        public override QuestType Type {
            get {
                return QuestType.DailyBonus;
            }
        }

        /// <summary>
        /// Base rewards come first and the day's entry is appended. For example, Day 4 with a
        /// RewardLevel other than 35 adds Crystal 3.
        /// </summary>
        public override List<QuestRewardItem> GetReward() {
            List<QuestRewardItem> rewards = base.GetReward();

            // A Day of MaxDays or more is out of range and throws.
            QuestRewardItem item = this.GetRewardDaily[this.Day];
            // The table item's type and data are passed through unchanged.
            AddItem(rewards, item.type, item.data);
            return rewards;
        }

        public QuestRewardItem[] GetRewardDaily {
            get {
                // Only exactly 35 selects the max table.
                return RewardLevel == 35 ? RewardDailyMax : RewardDaily;
            }
        }

        #endregion
    }
}
