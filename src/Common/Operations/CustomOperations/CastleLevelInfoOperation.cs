/*
 * Pairs the castle-level-info request and response types with the CastleLevelInfo operation code
 * and CastleLevelInfoFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class CastleLevelInfoOperation : CustomBaseOperation<CastleLevelInfoRequest, CastleLevelInfoResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.CastleLevelInfo; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.CastleLevelInfoFailed; }
        }
    }
}
