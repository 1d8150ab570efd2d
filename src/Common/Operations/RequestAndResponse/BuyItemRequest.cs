/*
 * Asks to buy one item by its int type id, sent under required code 184; the parameterless
 * constructor leaves TypeId at 0 until the public setter assigns it.
 */
using Obravel.ClientServerAPI.Operations.RequestAndResponse;
using DataMember = Obravel.ClientServerAPI.Operations.DataMemberAttribute;

namespace Common.Operations.RequestAndResponse
{
    public class BuyItemRequest : BaseRequest
    {
        public BuyItemRequest()
        { }

        public BuyItemRequest(int typeId)
        {
            TypeId = typeId;
        }

        /// <summary>
        /// Идентификатор типа предмета
        /// </summary>
        [DataMember(Code = (byte)184, IsOptional = false)]
        public int TypeId { get; set; }
    }
}
