/*
 * Reports the outcome of a finished level: level id, gold and crystals collected, bag counts,
 * revives, a completion flag, used and killed ids, mob kills, a solo flag, a finish code and the
 * time spent. Every setter is private, so within this class only the thirteen-argument constructor
 * assigns them. Several properties carry Range attributes from
 * System.ComponentModel.DataAnnotations, which only declare limits; nothing in this class enforces
 * them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Common.Types;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary>
    public class FinishLevelRequest : BaseRequest
    {
        public FinishLevelRequest()
        {
        }

        /// <summary>
        /// Copies each argument straight into its property without checking the Range limits;
        /// missionTimeSpent is stored as LevelTime.
        /// </summary>
        public FinishLevelRequest(short levelId, short gold, short crystal, byte bags, byte reviveCount,
            bool isCompleted, long[] usedItemIds, Dictionary<short, object> mobsKill, long[] killedHeroIds, byte bronzeBags, bool isSolo, byte finishLevelCode, float missionTimeSpent)
        {
            LevelId = levelId;
            Gold = gold;
            Crystal = crystal;
            Bags = bags;
            ReviveCount = reviveCount;
            IsCompleted = isCompleted;
            UsedItemIds = usedItemIds;
            this.MobsKill = mobsKill;
			KilledHeroIds = killedHeroIds;
			BronzeBags = bronzeBags;
		    IsSolo = isSolo;
            FinishLevelCode = finishLevelCode;

            LevelTime = missionTimeSpent;
        }

        /// <summary>
        /// LevelId is sent under the LevelProgress parameter code.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.LevelProgress, IsOptional = false)]
        public short LevelId { get; private set; }

        /// <summary>
        /// Range allows 0 to short.MaxValue (32767), yet a negative short passed to the constructor
        /// is still stored.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Gold, IsOptional = false), Range(0, short.MaxValue)]
        public short Gold { get; private set; }

        [DataMember(Code = (byte)ParameterCode.Crystal, IsOptional = true), Range(0, short.MaxValue)]
        public short Crystal { get; private set; }

        /// <summary>
        /// Bags, ReviveCount and BronzeBags declare 0 to 100, which is narrower than the 0 to 255
        /// that a byte can hold.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Chest, IsOptional = false), Range(0, 100)]
        public byte Bags { get; private set; }

        [DataMember(Code = (byte)ParameterCode.ReviveCount, IsOptional = false), Range(0, 100)]
        public byte ReviveCount { get; private set; }

        [DataMember(Code = (byte)ParameterCode.IsCompleted, IsOptional = false)]
        public bool IsCompleted { get; private set; }

        [DataMember(Code = (byte)ParameterCode.Item, IsOptional = false)]
        public long[] UsedItemIds { get; private set; }

        /// <summary>
        /// Keys are shorts and values are typed as object, so the shape of each entry is not fixed
        /// here.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.MobId, IsOptional = false)]
        public Dictionary<short, object> MobsKill { get; private set; }

        [DataMember(Code = (byte)ParameterCode.Hero, IsOptional = true)]
        public long[] KilledHeroIds { get; private set; }

        [DataMember(Code = (byte)ParameterCode.ChestGold, IsOptional = true),Range(0, 100)]
        public byte BronzeBags { get; private set; }

		[DataMember(Code = (byte)ParameterCode.IsSolo, IsOptional = true)]
		public bool IsSolo { get; private set; }

        [DataMember(Code = (byte) ParameterCode.FinishLevelCode, IsOptional = true)]
        public byte FinishLevelCode { get; private set; }

        [DataMember(Code = (byte)ParameterCode.LevelTime, IsOptional = true)]
        public float LevelTime { get; private set; }
    }
}
