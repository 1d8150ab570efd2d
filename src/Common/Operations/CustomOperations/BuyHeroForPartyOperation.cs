/*
 * Pairs the buy-hero-for-party request and response types with the BuyHeroForParty operation code
 * and BuyHeroForPartyFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations; 
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class BuyHeroForPartyOperation : CustomBaseOperation<BuyHeroForPartyRequest, BuyHeroForPartyResponse>
    {
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.BuyHeroForParty; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.BuyHeroForPartyFailed; }
        }
    }
}
