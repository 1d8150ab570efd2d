/*
 * Pairs the revive request and response types with the Revive operation code and ReviveFailed
 * error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ReviveOperation : CustomBaseOperation<ReviveRequest, ReviveResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Revive; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ReviveFailed; }
        }
    }
}
