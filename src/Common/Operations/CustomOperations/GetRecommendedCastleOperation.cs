/*
 * Binds GetRecommendedCastleRequest and GetRecommendedCastleResponce to the GetRecommendedCastle
 * operation code and GetRecommendedCastleFailed error code; both getters return constants, so
 * instances hold no state.
 */
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class GetRecommendedCastleOperation : CustomBaseOperation<GetRecommendedCastleRequest, GetRecommendedCastleResponce>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GetRecommendedCastle; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.GetRecommendedCastleFailed; }
        }
    }
}
