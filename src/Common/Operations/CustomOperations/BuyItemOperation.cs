/*
 * Pairs the buy-item request and response types with the BuyItem operation code and BuyItemFailed
 * error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using UnityEngine;

namespace Common.Operations.CustomOperations
{
    public class BuyItemOperation : CustomBaseOperation<BuyItemRequest, BuyItemResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.BuyItem; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.BuyItemFailed; }
        }
    }
}
