/*
 * Asks to accept one quest by its long id, sent under required code 170; the parameterless
 * constructor leaves QuestId at 0 until the setter assigns it.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class AcceptQuestRequest : BaseRequest
    {
        public AcceptQuestRequest()
        { }

        public AcceptQuestRequest(long questId)
        {
            QuestId = questId;
        }

        [DataMember(Code = (byte)170, IsOptional = false)]
        public long QuestId { get; set;}
    }
}
