/*
 * Daily tavern bonus quest that starts accepted, stores two Ints (Count in slot 0, Sum in slot 1)
 * and pays Sum as gold.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon;
namespace Epic.Data.Common.QuestModel {
    public class TavernHireQuestModel : BaseQuest {

        public TavernHireQuestModel() : base() {
        }

        public int Count {
            get {
                return GetDataInt(0);
            }
            set {
                SetData(0, value);
            }
        }

        public int Sum {
            get {
                return GetDataInt(1);
            }
            set {
                SetData(1, value);
            }
        }

        #region implemented abstract members of BaseQuest

        public override QuestType Type {
            get {
                return QuestType.DailyTavernBonus;
            }
        }

        public override QuestStatus GetInitialStatus() {
            return QuestStatus.Accepted;
        }

        /// <summary>
        /// Count reads slot 0 and Sum reads slot 1, so reordering these types or the indexes
        /// changes which value gets paid.
        /// </summary>
        protected override List<DataType> GetDataDescription() {
            return ByteParser.Create(DataType.Int, DataType.Int);
        }

        /// <summary>
        /// The gold amount is exactly Sum with no scaling, so a Sum of 300 adds a 300-gold entry to
        /// the base reward.
        /// </summary>
        public override List<QuestRewardItem> GetReward() {
            return AddItem(base.GetReward(), QuestRewardType.Gold, Sum);
        }

        #endregion

    }
}
