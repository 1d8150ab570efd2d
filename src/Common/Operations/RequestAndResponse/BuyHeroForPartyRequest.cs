/*
 * Describes buying a hero for the party: two required hero ids under codes 193 and 134, plus
 * optional gold and crystal amounts that the Funds property combines on demand.
 */
using Obravel.ClientServerAPI.Operations.RequestAndResponse;
using DataMember = Obravel.ClientServerAPI.Operations.DataMemberAttribute;

using Common.Types;
using Epic.DataCommon.Types;

namespace Common.Operations.RequestAndResponse
{
    public class BuyHeroForPartyRequest : BaseRequest
    {
        public BuyHeroForPartyRequest()
        {

        }

        /// <summary>
        /// Argument order is heroId then newHeroId; passing them the other way round would swap the
        /// two ids without any error.
        /// </summary>
        public BuyHeroForPartyRequest(long heroId, long newHeroId, int gold, int crystal)
        {
            HeroId = heroId;
            NewHeroId = newHeroId;
            Gold = gold;
            Crystal = crystal;
        }

        /// <summary>
        /// Идентификатор купленного гирея
        /// </summary>
        [DataMember(Code = (byte)193, IsOptional = false)]
        public long HeroId { get; set; }
        /// <summary>
        /// Идентификатор гирея который меняем
        /// </summary>
        [DataMember(Code = (byte)134, IsOptional = false)]
        public long NewHeroId { get; set; }

        /// <summary>
        /// Полученное кол-во денег.
        /// </summary>
        [DataMember(Code = (byte)192, IsOptional = true)]
        public int Gold { get; set; }
        /// <summary>
        /// Полученное кол-во кристаллов.
        /// </summary>
        [DataMember(Code = (byte)191, IsOptional = true)]
        public int Crystal { get; set; }

         /// <summary>
         /// Carries no DataMember code of its own, so it is derived rather than stored: each read
         /// builds a new Funds from Gold, Crystal and 0, e.g. Gold 150 and Crystal 3 give new
         /// Funds(150, 3, 0).
         /// </summary>
         public Funds Funds
        {
            get { return new Funds(Gold, Crystal, 0); }
        }   
    }
}
