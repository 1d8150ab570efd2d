/*
 * Response with the same shape as HeroResponse: required hero and inventory lists under codes 180
 * and 179.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UnlockHeroResponse : BaseResponse
    {
        public UnlockHeroResponse() {}

        public UnlockHeroResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Heroes comes first and inventory second. Both have the same list type, so swapped
        /// arguments compile and land under the wrong codes.
        /// </summary>
        public UnlockHeroResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Heroes = heroes;
            Inventory = inventory;
        }



        [DataMember(Code = (byte)180, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        [DataMember(Code = (byte)179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}
