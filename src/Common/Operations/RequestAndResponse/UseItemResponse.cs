/*
 * Response without fields of its own. The dictionary constructor forwards its map to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UseItemResponse : BaseResponse
    {
        public UseItemResponse() { }

        public UseItemResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }
    }
}
