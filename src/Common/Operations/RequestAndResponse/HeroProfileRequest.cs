/*
 * Asks for the hero profile of one user, given by a required long user id under code 225.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroProfileRequest : BaseRequest
    {
        public HeroProfileRequest() {}

        public HeroProfileRequest(long userId)
        {
            UserId = userId;
        }

        [DataMember(Code = (byte)225, IsOptional = false)]
        public long UserId { get; set; }
    }
}
