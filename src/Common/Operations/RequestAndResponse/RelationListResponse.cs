/*
 * Response carrying relations as a required list of byte-keyed dictionaries under code 154.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RelationListResponse : BaseResponse
    {
        public RelationListResponse() {}

        public RelationListResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Stores the list reference as passed, with no null or length check.
        /// </summary>
        public RelationListResponse(List<Dictionary<byte, object>> relations)
        {
            Relations = relations;
        }



        [DataMember(Code = (byte)154, IsOptional = false)]
        public List<Dictionary<byte, object>> Relations { get; private set; }
    }
}
