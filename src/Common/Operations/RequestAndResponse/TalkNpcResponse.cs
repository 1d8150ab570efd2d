/*
 * Response returning a required list of item dictionaries under code 175.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class TalkNpcResponse : BaseResponse
    {
        public TalkNpcResponse() {}

        public TalkNpcResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}

        public TalkNpcResponse(List<Dictionary<byte, object>> items)
        {
            Items = items;
        }



        /// <summary>
        /// Unlike most list properties in these responses, Items has a public setter, so a handler
        /// can replace it after construction.
        /// </summary>
        [DataMember(Code = (byte)175, IsOptional = false)]
        public List<Dictionary<byte, object>> Items { get; set; }
    }
}
