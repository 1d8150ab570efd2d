/*
 * Pairs the finish-raid request and response types with the FinishRaid operation code and
 * FinishRaidFailed error code, and overrides IsEncrypted to return true.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class FinishRaidOperation : CustomBaseOperation<FinishRaidRequest, FinishRaidResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishRaid; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.FinishRaidFailed; }
        }

        protected override bool IsEncrypted { get { return true; } }
    }
}
