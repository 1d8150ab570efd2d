/*
 * Response that adds no fields to BaseResponse. The dictionary constructor only forwards its
 * argument to the base constructor.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateBaseItemsResponse : BaseResponse
    {
        public UpdateBaseItemsResponse() {}

        public UpdateBaseItemsResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}
    }
}
