/*
 * Pairs the heroes-for-party request and response types with the HeroesForParty operation code and
 * HeroesForPartyFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations; 
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class HeroesForPartyOperation : CustomBaseOperation<HeroesForPartyRequest, HeroesForPartyResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.HeroesForParty; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.HeroesForPartyFailed; }
        }
    }
}
