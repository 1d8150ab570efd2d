/*
 * Asks to enter the tower, with IsNew sent under the generic Boolean parameter code and marked
 * non-optional.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class EnterTheTowerRequest : BaseRequest
    {
        public EnterTheTowerRequest()
        {
        }

        public EnterTheTowerRequest(bool isNew)
        {
            IsNew = isNew;
        }

        [DataMember(Code = (byte)ParameterCode.Boolean, IsOptional = false)]
        public bool IsNew { get; set; }
    }
}
