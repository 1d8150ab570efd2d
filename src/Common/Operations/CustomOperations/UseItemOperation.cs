using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the item-use request and response to their operation and failure codes.
    /// </summary>
    public class UseItemOperation : CustomBaseOperation<UseItemRequest, UseItemResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UseItem; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UseItemFailed; }
        }
    }
}
