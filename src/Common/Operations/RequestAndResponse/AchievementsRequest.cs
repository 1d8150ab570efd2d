/*
 * Requests achievements for one rating flag, which is sent as a short under required code 152.
 */
using Common.Types;


using BaseRequest = Obravel.ClientServerAPI.Operations.RequestAndResponse.BaseRequest;
using DataMember = Obravel.ClientServerAPI.Operations.DataMemberAttribute;

namespace Common.Operations.RequestAndResponse
{
    public class AchievementsRequest : BaseRequest
    {
        public AchievementsRequest()
        {
        }

        /// <summary>
        /// The enum value is stored by its number cast to short; the parameterless constructor
        /// leaves Rating null, and the private setter lets only this class assign it.
        /// </summary>
        public AchievementsRequest(Common.Types.RatingFlagType rating)
        {
            Rating = (short)rating;
        }

        /// <summary>
        /// Запрос ачивок на рейтинги с определенным флагом.
        /// </summary>
        [DataMember(Code = (byte)152, IsOptional = false)]
        public short? Rating { get; private set; }
    }
}
