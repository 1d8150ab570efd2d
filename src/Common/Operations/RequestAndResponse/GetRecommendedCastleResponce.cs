/*
 * Response returning a single required floor number as a short, so it ranges from -32768 to 32767.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    ///     !!! last open floor
    ///     Ответ на запрос о последнем открытом этаже
    /// </summary>
    public class GetRecommendedCastleResponce : BaseResponse
    {
        public GetRecommendedCastleResponce() {}

        public GetRecommendedCastleResponce(short floor)
        {
            Floor = floor;
        }

        public GetRecommendedCastleResponce(Dictionary<byte, object> dictionary) : base(dictionary) {}



        /// <summary>
        /// Required under code 146. The parameterless constructor leaves Floor at 0 until the
        /// public setter assigns it.
        /// </summary>
        [DataMember(Code = (byte)146, IsOptional = false)]
        public short Floor { get; set; }
    }
}
