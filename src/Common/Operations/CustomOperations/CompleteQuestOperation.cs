/*
 * Pairs the complete-quest request and response types with the CompleteQuest operation code and
 * CompleteQuesFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class CompleteQuestOperation : CustomBaseOperation<CompleteQuestRequest, CompleteQuestResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.CompleteQuest; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.CompleteQuesFailed; }
        }
    }
}
