/*
 * Pairs the change-local-quest request and response types with the ChangeLocalQuest operation code
 * and ChangeLocalQuestFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ChangeLocalQuestOperation : CustomBaseOperation<ChangeLocalQuestRequest, ChangeLocalQuestResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeLocalQuest; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ChangeLocalQuestFailed; }
        }
    }
}
