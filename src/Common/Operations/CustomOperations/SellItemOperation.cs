/*
 * Pairs the sell-item request and response types with the SellItem operation code and
 * SellItemFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class SellItemOperation : CustomBaseOperation<SellItemRequest, SellItemResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SellItem; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.SellItemFailed; }
        }
    }
}
