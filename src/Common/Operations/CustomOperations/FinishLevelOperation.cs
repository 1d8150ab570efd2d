/*
 * Pairs the finish-level request and response types with the FinishLevel operation code and
 * FinishLevelFailed error code, and overrides IsEncrypted to return true.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class FinishLevelOperation : CustomBaseOperation<FinishLevelRequest, FinishLevelResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishLevel; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.FinishLevelFailed; }
        }

        protected override bool IsEncrypted { get { return true; } }
    }
}
