/*
 * Binds FyberRequest and FyberResponse to the Fyber operation code and the FyberFailed error code,
 * overriding nothing else of CustomBaseOperation.
 */
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class FyberOperation : CustomBaseOperation<FyberRequest,FyberResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Fyber; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.FyberFailed; }
        }
    }
}
