/*
 * Response that adds no fields to BaseResponse. Its dictionary constructor only hands the argument
 * to the base constructor.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FyberResponse : BaseResponse
    {
        public FyberResponse() {}

        public FyberResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}
    }
}
