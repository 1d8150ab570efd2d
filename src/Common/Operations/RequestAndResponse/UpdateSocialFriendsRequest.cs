/*
 * Request that sends the player's social-network friend identifiers. The Ids array is bound to the
 * ParameterCode.Ids key and marked as required.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateSocialFriendsRequest : BaseRequest
    {
        public UpdateSocialFriendsRequest() { }

        /// <summary>
        /// The array reference is stored as given. Neither null nor an empty array is rejected
        /// here.
        /// </summary>
        public UpdateSocialFriendsRequest(string[] ids)
        {
            Ids = ids;
        }

        /// <summary>
        /// Идентификаторы друзей из соцсети.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Ids, IsOptional = false)]
        public string[] Ids { get; set; }
    }
}
