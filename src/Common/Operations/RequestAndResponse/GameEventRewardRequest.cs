/*
 * Requests the reward for one game event, named by a required long id under code 132, the same
 * code GameEventInfoListRequest uses.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventRewardRequest : BaseRequest
    {
        public GameEventRewardRequest() {}

        public GameEventRewardRequest(long gameEventId)
        {
            GameEventId = gameEventId;
        }

        [DataMember(Code = (byte)132, IsOptional = false)]
        public long GameEventId { get; set; }
    }
}
