using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the relation-list request and response to their operation and failure codes.
    /// </summary>
    public class RelationListOperation : CustomBaseOperation<RelationListRequest, RelationListResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.RelationList; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.RelationListFailed; }
        }
    }
}
