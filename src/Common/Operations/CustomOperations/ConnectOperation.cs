/*
 * Pairs the connect request and response types with the ConnectAuth operation code and
 * ConnectFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ConnectOperation : CustomBaseOperation<ConnectRequest, ConnectResponse>
    {
        protected override CustomOperationCode CodeType { get { return CustomOperationCode.ConnectAuth;} }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ConnectFailed; }
        }
    }
}
