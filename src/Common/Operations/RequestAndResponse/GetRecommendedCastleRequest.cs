/*
 * Request whose only payload is an optional hero level.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    ///     Запрос последнего открытого этажа в подземелье
    ///     В ответ --> GetRecommendedCastleResponce
    /// </summary>
    public class GetRecommendedCastleRequest : BaseRequest
    {
        public GetRecommendedCastleRequest() {}

        /// <summary>
        /// A null level is stored as null, which the optional flag on code 182 allows. Set values
        /// range from 0 to 255.
        /// </summary>
        public GetRecommendedCastleRequest(byte? currentHeroLevel)
        {
            CurrentHeroLevel = currentHeroLevel;
        }


        [DataMember(Code = (byte)182, IsOptional = true)]
        public byte? CurrentHeroLevel { get; set; }
    }
}
