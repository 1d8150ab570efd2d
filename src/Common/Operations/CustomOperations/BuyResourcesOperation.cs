/*
 * Pairs the buy-resources request and response types with the BuyResources operation code and
 * BuyResourcesFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class BuyResourcesOperation : CustomBaseOperation<BuyResourcesRequest, BuyResourcesResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.BuyResources; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.BuyResourcesFailed; }
        }
    }
}
