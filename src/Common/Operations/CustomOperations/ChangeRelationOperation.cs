/*
 * Pairs the change-relation request and response types with the ChangeRelation operation code and
 * ChangeRelationFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ChangeRelationOperation : CustomBaseOperation<ChangeRelationRequest, ChangeRelationResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeRelation; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ChangeRelationFailed; }
        }
    }
}
