/*
 * Ties AchievementsRequest and AchievementsResponce to the Achievements operation code and the
 * AchievementsFailed error code, and adds no other members to CustomBaseOperation.
 */
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class AchievementsOperation : CustomBaseOperation<AchievementsRequest, AchievementsResponce>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Achievements; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.AchievementsFailed; }
        }
    }
}
