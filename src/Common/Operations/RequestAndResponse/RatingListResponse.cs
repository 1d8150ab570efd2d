/*
 * Response holding rating entries as a required list of byte-keyed dictionaries under code 151.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RatingListResponse : BaseResponse
    {
        public RatingListResponse() {}

        public RatingListResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Stores the list reference as passed, with no null or length check.
        /// </summary>
        public RatingListResponse(List<Dictionary<byte, object>> ratings)
        {
            Ratings = ratings;
        }



        [DataMember(Code = (byte)151, IsOptional = false)]
        public List<Dictionary<byte, object>> Ratings { get; private set; }
    }
}
