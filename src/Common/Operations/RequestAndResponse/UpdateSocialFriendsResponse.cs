/*
 * Response with no fields of its own. The dictionary constructor passes its byte-keyed map
 * unchanged to the BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateSocialFriendsResponse : BaseResponse
    {
        public UpdateSocialFriendsResponse() { }

        public UpdateSocialFriendsResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }
    }
}
