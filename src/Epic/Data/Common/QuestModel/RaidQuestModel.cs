/*
 * Raid quest given by Elrond whose single stored Byte, in slot 0, holds the RaidType; the daily
 * raid and scroll quests build their text ids, rewards and routing from it.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class RaidQuestModel : AbstractBaseQuest {

        public RaidQuestModel() : base() {

        }

        /// <summary>
        /// Slot 0 must match the single Byte declared in GetDataDescription.
        /// </summary>
        public RaidType Raid {
            get {
                return (RaidType) GetDataByte(0);
            }
            set {
                SetData(0, (byte) value);
            }
        }

        protected override List<DataType> GetDataDescription() {
            return ByteParser.Create(DataType.Byte);
        }

        #region implemented abstract members of BaseQuest

        public override NpcType GetNpc() {
            return NpcType.Elrond;
        }

        #endregion
    }
}
