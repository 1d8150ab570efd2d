/*
 * Response carrying an item id under code 185, the same code as the request. No constructor takes
 * the id, so it is set through the public setter.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SellItemResponse : BaseResponse
    {
        public SellItemResponse() {}

        public SellItemResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}



        [DataMember(Code = (byte)185, IsOptional = false)]
        public long ItemId { get; set; }
    }
}
