/*
 * Pairs the enter-the-tower request and response types with the EnterTheTower operation code and
 * EnterTheTowerFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class EnterTheTowerOperation : CustomBaseOperation<EnterTheTowerRequest, EnterTheTowerResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.EnterTheTower; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.EnterTheTowerFailed; }
        }
    }
}
