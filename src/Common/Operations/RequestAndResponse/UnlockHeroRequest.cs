/*
 * Request to unlock one hero type, sent as a required byte under code 188. HeroProfileResponse and
 * UpdateInventoryRequest use the same code for HeroType.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UnlockHeroRequest : BaseRequest
    {
        public UnlockHeroRequest() {}

        public UnlockHeroRequest(byte heroType)
        {
            HeroType = heroType;
        }



        /// <summary>
        ///     id from table HeroType
        /// </summary>
        [DataMember(Code = (byte)188, IsOptional = false)]
        public byte HeroType { get; set; }
    }
}
