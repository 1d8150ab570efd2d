/*
 * Pairs the change-hero request and response types with the ChangeHero operation code and
 * ChangeHeroFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class ChangeHeroOperation : CustomBaseOperation<ChangeHeroRequest, ChangeHeroResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeHero; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ChangeHeroFailed; }
        }
    }
}
