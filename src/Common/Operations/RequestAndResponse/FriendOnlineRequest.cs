/*
 * Request about friends online that sends no parameters of its own.
 */
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FriendOnlineRequest : BaseRequest
    {
        public FriendOnlineRequest()
        {
        }
    }
}
