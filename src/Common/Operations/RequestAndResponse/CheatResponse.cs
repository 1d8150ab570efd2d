/*
 * Reply to this request with no fields of its own; the dictionary constructor forwards received
 * data to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class CheatResponse : BaseResponse
    {
        public CheatResponse()
        {
        }

        public CheatResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }
    }
}
