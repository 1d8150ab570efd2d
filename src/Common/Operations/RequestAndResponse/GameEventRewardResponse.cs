/*
 * Response that adds no fields to BaseResponse. The dictionary constructor only forwards its
 * argument to the base constructor.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventRewardResponse : BaseResponse
    {
        public GameEventRewardResponse() {}

        public GameEventRewardResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}
    }
}
