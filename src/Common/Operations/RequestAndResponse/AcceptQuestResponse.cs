/*
 * Adds no fields to BaseResponse; the dictionary constructor passes its raw byte-keyed data to the
 * base.
 */
using System.Collections.Generic;

using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class AcceptQuestResponse : BaseResponse
    {
        public AcceptQuestResponse()
        { }

        public AcceptQuestResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        { }
    }
}
