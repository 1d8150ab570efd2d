/*
 * Reports a finished raid. The raid type and boss location enums are stored as raw bytes, next to
 * the boss level, completion flag, finish code, level time and mob kills. Most setters are public,
 * but within this class only the constructor assigns MobsKill.
 */
using System.Collections.Generic;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary>
    public class FinishRaidRequest : BaseRequest
    {
        public FinishRaidRequest()
        {
        }

        public FinishRaidRequest(RaidType raidType, byte raidBossLevel, LocationType? raidBossType, Dictionary<short, object> mobsKill, bool isCompleted, byte finishLevelCode, float levelTime)
        {
            RaidType = (byte)raidType;
            RaidBossLevel = raidBossLevel;

            // A null raidBossType skips the assignment and leaves Location at 0, so a missing boss
            // type cannot be told apart from a location type whose value is 0.
            if (raidBossType != null)
            {
                Location = (byte)raidBossType.Value;
            }

            IsCompleted = isCompleted;
            FinishLevelCode = finishLevelCode;
            LevelTime = levelTime;

            MobsKill = mobsKill;
        }

        [DataMember(Code = (byte)ParameterCode.RaidType, IsOptional = false)]
        public byte RaidType { get; set; }

        [DataMember(Code = (byte)ParameterCode.RaidLevel, IsOptional = false)]
        public byte RaidBossLevel { get; set; }

        /// <summary>
        /// Location is sent under WorldLocation and marked optional, matching the nullable
        /// constructor argument.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.WorldLocation, IsOptional = true)]
        public byte Location { get; set; }

        [DataMember(Code = (byte)ParameterCode.IsCompleted, IsOptional = false)]
        public bool IsCompleted { get; set; }

        [DataMember(Code = (byte)ParameterCode.FinishLevelCode, IsOptional = true)]
        public byte FinishLevelCode { get; set; }

        [DataMember(Code = (byte)ParameterCode.LevelTime, IsOptional = true)]
        public float LevelTime { get; set; }

        [DataMember(Code = (byte)ParameterCode.MobId, IsOptional = false)]
        public Dictionary<short, object> MobsKill { get; private set; }
    }
}
