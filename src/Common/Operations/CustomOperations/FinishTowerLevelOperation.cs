/*
 * Pairs the finish-tower-level request and response types with the FinishTowerLevel operation code
 * and FinishTowerLevelFailed error code, and overrides IsEncrypted to return true.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class FinishTowerLevelOperation : CustomBaseOperation<FinishTowerLevelRequest, FinishTowerLevelResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishTowerLevel; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.FinishTowerLevelFailed; }
        }
    	
        protected override bool IsEncrypted { get { return true; } }
    }
}
