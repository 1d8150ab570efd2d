/*
 * Pairs the unlock-hero request and response types with the UnlockHero operation code and
 * UnlockHeroFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class UnlockHeroOperation : CustomBaseOperation<UnlockHeroRequest, UnlockHeroResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UnlockHero; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UnlockHeroFailed; }
        }
    }
}
