/*
 * Response with optional news strings and an optional list of game event dictionaries. Both have
 * public setters, so a handler can fill them after construction.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventListResponse : BaseResponse
    {
        public GameEventListResponse() {}
        public GameEventListResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}

        [DataMember(Code = (byte)124, IsOptional = true)]
        public string[] News { get; set; }

        [DataMember(Code = (byte)175, IsOptional = true)]
        public List<Dictionary<byte, object>> GameEvents { get; set; }
    }
}
