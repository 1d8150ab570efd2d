using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the base-items update request and response to their operation and failure codes.
    /// </summary>
    public class UpdateBaseItemsOperation : CustomBaseOperation<UpdateBaseItemsRequest, UpdateBaseItemsResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpdateBaseItems; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UpdateBaseItemsFailed; }
        }
    }
}
