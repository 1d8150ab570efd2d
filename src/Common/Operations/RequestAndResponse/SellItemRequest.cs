/*
 * Asks to sell one item, named by a required long item id under code 185.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SellItemRequest : BaseRequest
    {
        public SellItemRequest() {}

        public SellItemRequest(long itemId)
        {
            ItemId = itemId;
        }



        [DataMember(Code = (byte)185, IsOptional = false)]
        public long ItemId { get; set; }
    }
}
