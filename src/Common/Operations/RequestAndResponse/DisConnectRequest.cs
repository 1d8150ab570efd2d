/*
 * Ends a session by sending a required raw byte under LoginInfoKind; this class does not define
 * what its values mean.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class DisConnectRequest : BaseRequest
    {
        public DisConnectRequest()
        {
        }

        public DisConnectRequest(byte loginInfoKind)
        {
            LoginInfoKind = loginInfoKind;
        }

        [DataMember(Code = (byte)ParameterCode.LoginInfoKind, IsOptional = false)]
        public byte LoginInfoKind { get; set; }
    }
}
