/*
 * Response carrying the quest list as byte-keyed dictionaries under required code 163. It is built
 * from a list, or the dictionary form is handed to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class QuestListResponse : BaseResponse
    {
        public QuestListResponse() {}

        public QuestListResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Stores the list reference as passed.
        /// </summary>
        public QuestListResponse(List<Dictionary<byte, object>> quests)
        {
            Quests = quests;
        }



        [DataMember(Code = (byte)163, IsOptional = false)]
        public List<Dictionary<byte, object>> Quests { get; private set; }
    }
}
