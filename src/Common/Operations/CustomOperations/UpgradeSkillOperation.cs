using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the skill-upgrade request and response to their operation and failure codes.
    /// </summary>
    public class UpgradeSkillOperation : CustomBaseOperation<UpgradeSkillRequest, UpgradeSkillResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpgradeSkill; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UpgradeSkillFailed; }
        }
    }
}
