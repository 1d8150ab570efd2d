/*
 * Request message holding one optional string, RalratiaCsCode.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FyberRequest : BaseRequest
    {
        public FyberRequest() {}

        public FyberRequest(string ralratiaCsCode)
        {
            RalratiaCsCode = ralratiaCsCode;
        }

        /// <summary>
        /// Optional under code 86. The parameterless constructor leaves it null until the public
        /// setter is used.
        /// </summary>
        [DataMember(Code = (byte)86, IsOptional = true)]
        public string RalratiaCsCode { get; set; }
    }
}
