/*
 * Asks the server to cancel one quest. The quest is given as a long ID under the ID parameter
 * code, which is marked non-optional.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class CancelQuestRequest : BaseRequest
    {
        public CancelQuestRequest()
        {
        }

        public CancelQuestRequest(long questId)
        {
            QuestId = questId;
        }

        [DataMember(Code = (byte) ParameterCode.ID, IsOptional = false)]
        public long QuestId { get; set; }
    }
}
