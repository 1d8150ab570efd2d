/*
 * Response that adds no fields to BaseResponse. The dictionary constructor only forwards its
 * argument to the base constructor.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class MagicBoxResponse : BaseResponse
    {
        public MagicBoxResponse() {}

        public MagicBoxResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}
    }
}
