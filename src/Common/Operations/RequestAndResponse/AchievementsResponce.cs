/*
 * Returns achievements as an optional byte-keyed dictionary with untyped object values under code
 * 67; the dictionary constructor passes the whole received response to BaseResponse.
 */
using System.Collections.Generic;

using BaseResponse = Obravel.ClientServerAPI.Operations.RequestAndResponse.BaseResponse;
using DataMember   = Obravel.ClientServerAPI.Operations.DataMemberAttribute;

namespace Common.Operations.RequestAndResponse
{
    public class AchievementsResponce : BaseResponse
    {
        public AchievementsResponce()
        { }

        public AchievementsResponce(Dictionary<byte, object> dictionary) : base(dictionary)
        { }

        [DataMember(Code = (byte)67, IsOptional = true)]
        public Dictionary<byte, object> Achievements { get; set; }
    }
}
