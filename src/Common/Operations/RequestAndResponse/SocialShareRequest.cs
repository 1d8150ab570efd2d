/*
 * Request that adds no fields to BaseRequest.
 */
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SocialShareRequest : BaseRequest
    {
        public SocialShareRequest() {}
    }
}
