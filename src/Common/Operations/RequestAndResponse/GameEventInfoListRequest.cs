/*
 * Asks for the info list of one game event, named by a required long id under code 132.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventInfoListRequest : BaseRequest
    {
        public GameEventInfoListRequest() {}

        public GameEventInfoListRequest(long gameEventId)
        {
            GameEventId = gameEventId;
        }

        [DataMember(Code = (byte)132, IsOptional = false)]
        public long GameEventId { get; set; }
    }
}
