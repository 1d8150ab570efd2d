/*
 * Reply to a finished tower level that carries two required ints: TowerInfo and the social share
 * bonus.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FinishTowerLevelResponse : BaseResponse
    {
        public FinishTowerLevelResponse()
        {
        }

        public FinishTowerLevelResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// The parameter is named socialSharedBonus but is stored in SocialShareBonus; TowerInfo is
        /// a single int whose layout this class does not define.
        /// </summary>
        public FinishTowerLevelResponse(int towerInfo, int socialSharedBonus)
        {
            TowerInfo = towerInfo;
            SocialShareBonus = socialSharedBonus;
        }

        [DataMember(Code = (byte)ParameterCode.TowerInfo, IsOptional = false)]
        public int TowerInfo { get; private set; }

        [DataMember(Code = (byte)ParameterCode.SocialShareBonus, IsOptional = false)]
        public int SocialShareBonus { get; private set; }
    }
}
