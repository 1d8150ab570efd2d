/*
 * Pairs the disconnect request and response types with the DisConnectAuth operation code and
 * DisConnectFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class DisConnectOperation : CustomBaseOperation<DisConnectRequest, DisConnectResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.DisConnectAuth; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.DisConnectFailed; }
        }
    }
}
