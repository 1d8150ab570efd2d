/*
 * Adds no fields to BaseResponse; the dictionary constructor forwards the received byte-keyed data
 * to the base.
 */
using System.Collections.Generic;

using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class BuyHeroForPartyResponse : BaseResponse
    {
        public BuyHeroForPartyResponse()
        { }

        public BuyHeroForPartyResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        { }
    }
}
