/*
 * Pairs the cancel-quest request and response types with the CancelQuest operation code and
 * CancelQuestFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class CancelQuestOperation : CustomBaseOperation<CancelQuestRequest, CancelQuestResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.CancelQuest; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.CancelQuestFailed; }
        }
    }
}
