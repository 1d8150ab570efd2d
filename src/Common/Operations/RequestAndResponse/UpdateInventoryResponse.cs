/*
 * Response that can return hero and inventory lists under codes 180 and 179, as HeroResponse does,
 * except that here both are optional.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateInventoryResponse : BaseResponse
    {
        public UpdateInventoryResponse() {}

        public UpdateInventoryResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Either argument may be null and is stored without a check. The optional flags allow a
        /// reply carrying only one of the lists.
        /// </summary>
        public UpdateInventoryResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Heroes = heroes;
            Inventory = inventory;
        }



        [DataMember(Code = (byte)180, IsOptional = true)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        [DataMember(Code = (byte)179, IsOptional = true)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}
