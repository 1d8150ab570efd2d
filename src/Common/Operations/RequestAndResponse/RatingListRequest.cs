/*
 * Request for a page of a rating list, selected by rating type and period and bounded by Skip and
 * Take.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RatingListRequest : BaseRequest
    {
        public RatingListRequest() {}

        /// <summary>
        /// All four values are bytes, so each ranges from 0 to 255. For example, Skip 20 with Take
        /// 10 stores the values 20 and 10 under codes 149 and 148.
        /// </summary>
        public RatingListRequest(byte ratingType, byte ratingPeriod, byte skip, byte take)
        {
            RatingType = ratingType;
            RatingPeriod = ratingPeriod;
            Skip = skip;
            Take = take;
        }



        [DataMember(Code = (byte)152, IsOptional = false)]
        public byte RatingType { get; set; }

        [DataMember(Code = (byte)147, IsOptional = false)]
        public byte RatingPeriod { get; set; }

        [DataMember(Code = (byte)149, IsOptional = false)]
        public byte Skip { get; set; }

        [DataMember(Code = (byte)148, IsOptional = false)]
        public byte Take { get; set; }
    }
}
