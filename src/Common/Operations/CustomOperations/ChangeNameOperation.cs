/*
 * Pairs the change-name request and response types with the ChangeName operation code and
 * ChangeNameFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ChangeNameOperation : CustomBaseOperation<ChangeNameRequest, ChangeNameResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeName; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ChangeNameFailed; }
        }
    }
}
