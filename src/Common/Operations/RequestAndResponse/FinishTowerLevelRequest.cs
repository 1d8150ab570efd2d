/*
 * Reports one finished tower level as a request whose properties are sent under parameter codes,
 * with Range limits on the floor and seconds.
 */
using System.ComponentModel.DataAnnotations;
using Common.Types;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FinishTowerLevelRequest : BaseRequest
    {
        /// <summary>
        /// A request built this way keeps TowerLevel 0 and Seconds 0, both below their Range lower
        /// bounds of 1, until the setters fill them.
        /// </summary>
        public FinishTowerLevelRequest()
        {
        }

        /// <summary>
        /// Seconds and LevelTime are separate values.
        /// </summary>
        public FinishTowerLevelRequest(short towerLevel, float seconds, bool isCompleted, float levelTime)
        {
            TowerLevel = towerLevel;
            Seconds = seconds;
            IsCompleted = isCompleted;
            LevelTime = levelTime;
        }

        /// <summary>
        /// The tower floor travels under RaidLevel and is limited to 1 to 100.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.RaidLevel, IsOptional = false)]
        [Range(1, 100)]
        public short TowerLevel { get; set; }

        /// <summary>
        /// Limited to 1 to 60.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Seconds, IsOptional = false)]
        [Range(1, 60)]
        public float Seconds { get; set; }

        /// <summary>
        /// Required on the wire, while LevelTime below is optional.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.IsCompleted, IsOptional = false)]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Has no Range, unlike Seconds, so any float is accepted here.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.LevelTime, IsOptional = true)]
        public float LevelTime { get; set; }
    }
}
