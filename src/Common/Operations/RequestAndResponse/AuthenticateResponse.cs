/*
 * Holds the server's answer to authentication: a required queue position under code 223, plus an
 * optional secret, auth state, client time and castle flag.
 */
using System.Collections.Generic;

using Obravel.ClientServerAPI.Operations.RequestAndResponse;

using DataMember = Obravel.ClientServerAPI.Operations.DataMemberAttribute;

namespace Common.Operations.RequestAndResponse
{
    public class AuthenticateResponse : BaseResponse
    {
        public AuthenticateResponse()
        { }

        public AuthenticateResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        { }

        [DataMember(Code = (byte)223, IsOptional = false)]
        public int QueuePosition { get; set; }

        /// <summary>
        /// Информация, полученная при синхронизации. 
        /// В ответ на нее клиент должен передать вторичный ответ в команде синхронизации.
        /// </summary>
        [DataMember(Code = (byte)221, IsOptional = true)]
        public string Secret { get; set; }

        [DataMember(Code = (byte)122, IsOptional = true)]
        public byte AuthState { get; set; }

        [DataMember(Code = (byte)95, IsOptional = true)]
        public int ClientTime { get; set; }
        
        /// <summary>
        /// IsCastleOff is bool?, so null, meaning not sent, stays distinct from false, whereas
        /// AuthState and ClientTime are non-nullable and read as 0 when never set.
        /// </summary>
        [DataMember(Code = (byte)75, IsOptional = true)]
        public bool? IsCastleOff { get; set; }
    }
}
