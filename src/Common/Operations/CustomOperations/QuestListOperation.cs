using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the quest-list request and response to their operation and failure codes.
    /// </summary>
    public class QuestListOperation : CustomBaseOperation<QuestListRequest, QuestListResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.QuestList; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.QuestListFailed; }
        }   
    }
}
