/*
 * Asks to switch to another hero. The hero's long ID is sent under the Char parameter code and is
 * marked non-optional.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeHeroRequest : BaseRequest
    {
        public ChangeHeroRequest()
        {
        }

        public ChangeHeroRequest(long heroId)
        {
            HeroId = heroId;
        }

        [DataMember(Code = (byte) ParameterCode.Char, IsOptional = false)]
        public long HeroId { get; set; }
    }
}
