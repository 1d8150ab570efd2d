/*
 * Ties HeroProfileRequest and HeroProfileResponse to fixed operation and error codes by overriding
 * the two code properties CustomBaseOperation declares.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Hero-profile request; a failed call reports HeroProfileFailed.
    /// </summary>
    public class HeroProfileOperation : CustomBaseOperation<HeroProfileRequest, RequestAndResponse.HeroProfileResponse>
    {
        /// <summary>
        /// Each read returns the same constant, so every instance carries the HeroProfile code.
        /// </summary>
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.HeroProfile; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.HeroProfileFailed; }
        }
    }
}
