/*
 * Response returning the hero list and the inventory together. Both are lists of byte-keyed
 * dictionaries, required under codes 180 and 179.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroResponse : BaseResponse
    {
        public HeroResponse() {}

        /// <summary>
        /// Both lists are stored by reference as passed, with no null check.
        /// </summary>
        public HeroResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Heroes = heroes;
            Inventory = inventory;
        }

        public HeroResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }



        [DataMember(Code = (byte)180, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        [DataMember(Code = (byte)179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}
