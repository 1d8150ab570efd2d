/*
 * Request naming one inventory item by its long identifier under ParameterCode.ItemId, marked as
 * required. The constructor stores the identifier without checks.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UseItemRequest : BaseRequest
    {
        public UseItemRequest() { }

        public UseItemRequest(long itemId)
        {
            ItemId = itemId;
        }


        /// <summary>
        /// Идентификатор предмета (в таблице inventory)
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.ItemId, IsOptional = false)]
        public long ItemId { get; set; }
    }
}
