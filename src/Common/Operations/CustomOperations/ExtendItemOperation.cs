/*
 * Pairs the extend-item request and response types with the ExtendItem operation code and
 * ExtendItemFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ExtendItemOperation : CustomBaseOperation<ExtendItemRequest, ExtendItemResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ExtendItem; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ExtendItemFailed; }
        }
    }
}
