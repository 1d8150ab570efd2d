/*
 * Reply to a local quest change. It carries LocalQuests as one long, marked required, and an
 * optional list of items as byte-keyed dictionaries, or it is rebuilt from a received dictionary
 * via BaseResponse.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary> 
    public class ChangeLocalQuestResponse : BaseResponse
    {
        public ChangeLocalQuestResponse()
        {
        }

        public ChangeLocalQuestResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Both setters are private, so within this class only this constructor assigns them.
        /// </summary>
        public ChangeLocalQuestResponse(long localQuests, List<Dictionary<byte, object>> items)
        {
            LocalQuests = localQuests;
            Items = items;
        }

        [DataMember(Code = (byte)ParameterCode.LocalQuests, IsOptional = false)]
        public long LocalQuests { get; private set; }

        [DataMember(Code = (byte)ParameterCode.Item, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }
    }
}
