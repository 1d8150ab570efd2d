/*
 * Response with no fields of its own. The dictionary constructor hands its byte-keyed map straight
 * to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpgradeSkillResponse : BaseResponse
    {
        public UpgradeSkillResponse() { }

        public UpgradeSkillResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }
    }
}
