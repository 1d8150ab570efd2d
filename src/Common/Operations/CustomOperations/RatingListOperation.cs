/*
 * Pairs the rating-list request and response types with the RatingList operation code and
 * RatingListFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class RatingListOperation : CustomBaseOperation<RatingListRequest, RatingListResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.RatingList; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.RatingListFailed; }
        }
    }
}
