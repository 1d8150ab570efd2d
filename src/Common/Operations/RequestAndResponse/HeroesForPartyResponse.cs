/*
 * Response holding two separate hero lists: friends' heroes under code 142 and top heroes under
 * code 141. Each is a list of byte-keyed dictionaries.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroesForPartyResponse : BaseResponse
    {
        public HeroesForPartyResponse() {}

        public HeroesForPartyResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// The argument order is friends first, then top. Both have the same type, so swapped
        /// arguments compile but store each list under the other code.
        /// </summary>
        public HeroesForPartyResponse(List<Dictionary<byte, object>> friendsHeroes, List<Dictionary<byte, object>> topHeroes)
        {
            FriendsHeroes = friendsHeroes;
            TopHeroes = topHeroes;
        }



        [DataMember(Code = (byte)142, IsOptional = false)]
        public List<Dictionary<byte, object>> FriendsHeroes { get; private set; }

        [DataMember(Code = (byte)141, IsOptional = false)]
        public List<Dictionary<byte, object>> TopHeroes { get; private set; }
    }
}
