/*
 * Uploads an opaque client data blob with an int hash, both marked non-optional. The constructor
 * keeps the array reference and neither computes nor checks the hash.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ClientDataRequest : BaseRequest
    {
        public ClientDataRequest()
        {
        }

        public ClientDataRequest(byte[] clientData, int hash)
        {
            ClientData = clientData;
            Hash = hash;
        }

        [DataMember(Code = (byte)ParameterCode.ClientData, IsOptional = false)]
        public byte[] ClientData { get; set; }

        [DataMember(Code = (byte)ParameterCode.Hash, IsOptional = false)]
        public int Hash { get; set; }
    }
}
