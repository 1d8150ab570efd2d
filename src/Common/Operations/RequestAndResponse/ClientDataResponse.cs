/*
 * Returns stored client data and its hash to the client. It is built from those values, or from a
 * received dictionary passed to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ClientDataResponse : BaseResponse
    {
        public ClientDataResponse()
        {
        }

        public ClientDataResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        public ClientDataResponse(byte[] clientData, int clientDataHash)
        {
            // A null blob becomes an empty array, so a reply built here never has a null
            // ClientData, even when there is no stored data.
            ClientData = clientData ?? new byte[0];
            ClientDataHash = clientDataHash;
        }

        [DataMember(Code = (byte)ParameterCode.ClientData, IsOptional = true)]
        public byte[] ClientData { get; private set; }

        [DataMember(Code = (byte)ParameterCode.Hash, IsOptional = false)]
        public int ClientDataHash { get; private set; }
    }
}
