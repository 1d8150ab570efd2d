/*
 * Request with one optional flag, RandomOnly. It stays false when the parameterless constructor is
 * used and nothing sets it.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroesForPartyRequest : BaseRequest
    {
        public HeroesForPartyRequest() {}

        public HeroesForPartyRequest(bool randomOnly)
        {
            RandomOnly = randomOnly;
        }

        [DataMember(Code = (byte)136, IsOptional = true)]
        public bool RandomOnly { get; set; }
    }
}
