/*
 * Pairs the accept-quest request and response types with the AcceptQuest operation code and
 * AcceptQuestFailed error code, inheriting CustomBaseOperation's post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class AcceptQuestOperation : CustomBaseOperation<AcceptQuestRequest, AcceptQuestResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.AcceptQuest; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.AcceptQuestFailed; }
        }
    }
}
