/*
 * Reports a finished dungeon run with the dungeon type stored as a raw byte, gold as an int, two
 * bag counts, a completion flag and the mob kill table. Only the type, the completion flag and the
 * mob kills are marked non-optional.
 */
using Common.Types;
using Epic.DataCommon.Types;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary>
    public class FinishTheDungeonRequest : BaseRequest
    {
        public FinishTheDungeonRequest()
        {
        }

        /// <summary>
        /// Gold is an int here, where the level request uses a short with a Range limit; no field
        /// of this request declares any bound.
        /// </summary>
        public FinishTheDungeonRequest(DungeonType dungeonType, int gold, byte bags, byte silverBags, bool isCompleted, Dictionary<short, object> mobsKill)
        {
            // The enum is narrowed to a byte for the EDungeonType parameter.
            DungeonType = (byte)dungeonType;
            Gold = gold;
            Bags = bags;
            SilverBags = silverBags;

            IsCompleted = isCompleted;

            MobsKill = mobsKill;
        }

        [DataMember(Code = (byte)ParameterCode.EDungeonType, IsOptional = false)]
        public byte DungeonType { get; set; }

        [DataMember(Code = (byte)ParameterCode.Gold, IsOptional = true)]
        public int Gold { get; set; }

        [DataMember(Code = (byte)ParameterCode.Chest, IsOptional = true)]
        public byte Bags { get; set; }

        [DataMember(Code = (byte)ParameterCode.SilverChest, IsOptional = true)]
        public byte SilverBags { get; set; }

        [DataMember(Code = (byte)ParameterCode.IsCompleted, IsOptional = false)]
        public bool IsCompleted { get; set; }

        [DataMember(Code = (byte)ParameterCode.MobId, IsOptional = false)]
        public Dictionary<short, object> MobsKill { get; private set; }
    }
}
