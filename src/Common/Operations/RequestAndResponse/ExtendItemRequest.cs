/*
 * Names two items by long ID: ItemId goes under ItemID and ExtendItemId goes under ExtentItemID,
 * both required. The constructor does not check that the two IDs differ.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ExtendItemRequest : BaseRequest
    {
        public ExtendItemRequest()
        {
        }

        public ExtendItemRequest(long itemId, long extendItemId)
        {
            ItemId = itemId;
            ExtendItemId = extendItemId;
        }

        [DataMember(Code = (byte)ParameterCode.ItemID, IsOptional = false)]
        public long ItemId { get; set; }

        [DataMember(Code = (byte)ParameterCode.ExtentItemID, IsOptional = false)]
        public long ExtendItemId { get; set; }
    }
}
